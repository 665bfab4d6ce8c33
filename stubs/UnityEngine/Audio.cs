// Stand-in of the Unity engine: audio. Nothing is heard; an AudioSource keeps its play state and
// remembers the clips played with PlayOneShot, for the host to read.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A sound asset.</summary>
    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Plays sound. Play makes isPlaying true until Pause or until the source is disabled; a
    /// one-shot has no length here and does not change isPlaying. A disabled source plays nothing.
    /// </summary>
    public class AudioSource : Behaviour
    {
        [SerializeField]
        bool m_Mute;
        [SerializeField]
        float m_Pitch = 1f;

        bool m_Playing;
        readonly List<AudioClip> m_OneShots = new List<AudioClip>();

        public bool isPlaying
        {
            get { return m_Playing; }
        }

        public bool mute
        {
            get { return m_Mute; }
            set { m_Mute = value; }
        }

        public float pitch
        {
            get { return m_Pitch; }
            set { m_Pitch = value; }
        }

        /// <summary>Host side: the clips played with PlayOneShot, oldest first.</summary>
        public List<AudioClip> PlayedOneShots
        {
            get { return m_OneShots; }
        }

        public void Play()
        {
            if (isActiveAndEnabled)
            {
                m_Playing = true;
            }
        }

        public void Pause()
        {
            m_Playing = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (isActiveAndEnabled)
            {
                m_OneShots.Add(clip);
            }
        }

        void OnDisable()
        {
            m_Playing = false;
        }
    }
}
