using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Shared "needs saving" flag of a save and its parts.
    /// </summary>
    public class DataDirtyRecorder
    {
        public bool isDirty { get; private set; }

        public void SetDirty()
        {
            isDirty = true;
        }

        public void ClearDirty()
        {
            isDirty = false;
        }
    }

    /// <summary>
    /// Save data that marks its recorder dirty on change; a mark before a recorder is set is dropped.
    /// </summary>
    public class DataDirtyHandler
    {
        private DataDirtyRecorder m_Recorder;

        internal DataDirtyRecorder dirtyRecorder
        {
            get { return m_Recorder; }
        }

        public void SetDirtyRecorder(DataDirtyRecorder recorder)
        {
            m_Recorder = recorder;
        }

        protected void SetDataDirty()
        {
            if (m_Recorder != null)
            {
                m_Recorder.SetDirty();
            }
        }
    }

    /// <summary>
    /// Root or part of a save file.
    /// </summary>
    public abstract class IDataClass : DataDirtyHandler
    {
        /// <summary>
        /// Fills a new save (no file yet).
        /// </summary>
        public virtual void InitWithEmptyData()
        {
        }

        /// <summary>
        /// After every load, of a file or of a new save.
        /// </summary>
        public virtual void OnDataLoadFinish()
        {
        }
    }

    /// <summary>
    /// Keeps one save of type T in Application.persistentDataPath/T.json. Fields are saved as Unity
    /// serializes them: public or [SerializeField], of plain types, [Serializable] classes, save
    /// parts (DataDirtyHandler), and lists or arrays of those.
    /// </summary>
    public class DataClassHandler<T> where T : IDataClass, new()
    {
        protected static T m_Data;

        private static readonly JsonSerializerSettings m_Settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            Formatting = Formatting.Indented,
        };

        static DataClassHandler()
        {
            PlayerLoop.onReset += () => m_Data = null;
        }

        public static T data
        {
            get { return m_Data; }
        }

        private static string filePath
        {
            get { return Path.Combine(Application.persistentDataPath, typeof(T).Name + ".json"); }
        }

        /// <summary>
        /// Reads the save file, or makes a new save when there is none (or it cannot be read);
        /// then OnDataLoadFinish.
        /// </summary>
        public static void Load()
        {
            m_Data = null;
            if (File.Exists(filePath))
            {
                try
                {
                    m_Data = JsonConvert.DeserializeObject<T>(File.ReadAllText(filePath), m_Settings);
                }
                catch (Exception e)
                {
                    Log.e("Save {0} cannot be read, starting anew: {1}", filePath, e.Message);
                }
            }
            if (m_Data == null)
            {
                m_Data = new T();
                m_Data.InitWithEmptyData();
            }
            if (m_Data.dirtyRecorder == null)
            {
                m_Data.SetDirtyRecorder(new DataDirtyRecorder());
            }
            m_Data.OnDataLoadFinish();
        }

        public static void Save()
        {
            if (m_Data == null)
            {
                return;
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(filePath, JsonConvert.SerializeObject(m_Data, m_Settings));
            m_Data.dirtyRecorder.ClearDirty();
        }

        /// <summary>
        /// From now on the save is written when dirty every few seconds of real time, and always
        /// on quit or pause.
        /// </summary>
        public void EnableAutoSave()
        {
            DataAutoSaver.S.Add(AutoSave);
        }

        private static void AutoSave(bool force)
        {
            if (m_Data != null && (force || m_Data.dirtyRecorder.isDirty))
            {
                Save();
            }
        }
    }

    [TMonoSingleton("[App]/DataAutoSaver")]
    internal class DataAutoSaver : TMonoSingleton<DataAutoSaver>
    {
        private const float SAVE_INTERVAL = 2f;
        private readonly List<Action<bool>> m_Savers = new List<Action<bool>>();
        private float m_LastSaveTime;

        public void Add(Action<bool> saver)
        {
            if (!m_Savers.Contains(saver))
            {
                m_Savers.Add(saver);
            }
        }

        private void SaveAll(bool force)
        {
            m_LastSaveTime = Time.unscaledTime;
            foreach (Action<bool> saver in m_Savers)
            {
                saver(force);
            }
        }

        private void Update()
        {
            if (Time.unscaledTime - m_LastSaveTime >= SAVE_INTERVAL)
            {
                SaveAll(false);
            }
        }

        private void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                SaveAll(true);
            }
        }

        private void OnApplicationQuit()
        {
            SaveAll(true);
        }
    }

    /// <summary>
    /// Picks the fields Unity's serializer would save.
    /// </summary>
    internal class UnityFieldResolver : DefaultContractResolver
    {
        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            List<MemberInfo> fields = new List<MemberInfo>();
            for (Type type = objectType; type != null && type != typeof(object); type = type.BaseType)
            {
                BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                    | BindingFlags.DeclaredOnly;
                foreach (FieldInfo field in type.GetFields(flags))
                {
                    bool isSerialized = field.IsPublic || field.IsDefined(typeof(SerializeField), true);
                    if (!field.IsNotSerialized && isSerialized && IsSavedType(field.FieldType))
                    {
                        fields.Add(field);
                    }
                }
            }
            return fields;
        }

        protected override JsonProperty CreateProperty(MemberInfo member,
            MemberSerialization serialization)
        {
            JsonProperty property = base.CreateProperty(member, serialization);
            property.Readable = true;
            property.Writable = true;
            return property;
        }

        private static bool IsSavedType(Type type)
        {
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && IsSavedElement(type.GetElementType());
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSavedElement(type.GetGenericArguments()[0]);
            }
            return IsSavedElement(type);
        }

        private static bool IsSavedElement(Type type)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string)
                || typeof(DataDirtyHandler).IsAssignableFrom(type)
                || (type.IsSerializable && !type.IsGenericType && !type.FullName.StartsWith("System."));
        }
    }
}
