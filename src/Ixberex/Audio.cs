using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Plays sounds by name. There is no audio output here: a played sound is logged as
    /// "sound: NAME".
    /// </summary>
    [TMonoSingleton("[App]/AudioMgr")]
    public class AudioMgr : TMonoSingleton<AudioMgr>
    {
        private class SoundUnit
        {
            public string name;
            public bool loop;
            public float volume = 1f;
        }

        private readonly Dictionary<int, SoundUnit> m_Playing = new Dictionary<int, SoundUnit>();
        private int m_NextId;
        private bool m_IsSoundEnable = true;

        public bool isSoundEnable
        {
            get { return m_IsSoundEnable; }
            set { m_IsSoundEnable = value; }
        }

        /// <summary>
        /// Returns a handle for SetVolume, or -1 when sound is off.
        /// </summary>
        public int PlaySound(string name, bool loop = false)
        {
            if (!m_IsSoundEnable)
            {
                return -1;
            }
            Debug.Log("sound: " + name);
            m_Playing.Add(++m_NextId, new SoundUnit { name = name, loop = loop });
            return m_NextId;
        }

        public void SetVolume(int handle, float volume)
        {
            SoundUnit unit;
            if (m_Playing.TryGetValue(handle, out unit))
            {
                unit.volume = Mathf.Clamp01(volume);
            }
        }

        /// <summary>
        /// A one-shot sound is over at the end of its frame; looping ones go on.
        /// </summary>
        private void LateUpdate()
        {
            List<int> ended = new List<int>();
            foreach (KeyValuePair<int, SoundUnit> pair in m_Playing)
            {
                if (!pair.Value.loop)
                {
                    ended.Add(pair.Key);
                }
            }
            ended.ForEach(id => m_Playing.Remove(id));
        }
    }

    /// <summary>
    /// Button click sound.
    /// </summary>
    public static class SoundButton
    {
        public const string defaultClickSound = "sound_click";
    }
}
