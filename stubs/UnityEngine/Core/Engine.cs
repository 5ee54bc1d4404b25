// Stand-in for the Unity engine: Application, PlayerPrefs, Debug, Screen, ScriptableObject, TextAsset and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class Application
    {
        private static string s_PersistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "save");

        /// <summary>The save folder; the host and tests may point it elsewhere.</summary>
        public static string persistentDataPath
        {
            get { return s_PersistentDataPath; }
            // Unity's persistentDataPath is read-only. Here it can be set, and setting it drops
            // the loaded prefs, so the next read comes from the new folder.
            set
            {
                s_PersistentDataPath = value;
                PlayerPrefs.Reload();
            }
        }

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>The bundle identifier; no player settings set one here, so it is Unity's default.</summary>
        public static string identifier
        {
            get { return "com.DefaultCompany.Game"; }
        }

        public static void OpenURL(string url)
        {
            // This stub only logs the URL, unlike Unity, which hands it to the system to open.
            Debug.Log("OpenURL: " + url);
        }

        public static void Quit()
        {
            // The run does not end here, unlike Unity, whose built player shuts down. The scripts
            // get OnApplicationQuit and PlayerPrefs is written, but frames can still be run
            // afterwards.
            PlayerLoop.Quit();
        }
    }

    /// <summary>Kept as JSON in PlayerPrefs.json under Application.persistentDataPath, written on each change.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, int> s_Values;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        private static Dictionary<string, int> Values
        {
            get
            {
                if (s_Values == null)
                {
                    s_Values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, int>();
                }
                return s_Values;
            }
        }

        internal static void Reload()
        {
            s_Values = null;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out int v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void Save()
        {
            if (s_Values == null)
            {
                return;
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(s_Values));
        }
    }

    /// <summary>Log lines go to the host's output (PlayerLoop.TakeOutput); nothing is drawn.</summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            PlayerLoop.s_Output.Add(message == null ? "Null" : message.ToString());
        }

        public static void LogWarning(object message)
        {
            Log("[W] " + message);
        }

        public static void LogError(object message)
        {
            Log("[E] " + message);
        }

        public static void LogException(Exception exception)
        {
            string at = exception.StackTrace == null ? "" : " " + exception.StackTrace.Split('\n')[0].Trim();
            LogError(exception.GetType().Name + ": " + exception.Message + at);
        }

        /// <summary>
        /// This stub draws nothing, unlike Unity, which draws the ray as a line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
        {
        }
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            return (ScriptableObject)Activator.CreateInstance(type, true);
        }

    }

    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        public TextAsset() : this(new byte[0])
        {
        }

        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes;
        }

        public byte[] bytes
        {
            get { return m_Bytes; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF'); }
        }

        public override string ToString()
        {
            return text;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type0;
        internal readonly Type m_Type1;
        internal readonly Type m_Type2;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }

        public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent)
        {
            m_Type1 = requiredComponent2;
        }

        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2)
        {
            m_Type2 = requiredComponent3;
        }
    }
}
