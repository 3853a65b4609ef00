// Stand-in for the Unity engine's AudioSource (UnityEngine): plays nothing, but keeps its settings and a consistent playing state.
namespace UnityEngine {
    public class AudioSource : Behaviour {
        bool m_Playing;
        float m_StartTime;
        float m_StartOffset;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        // The clip played last with PlayOneShot.
        public AudioClip lastOneShot { get; private set; }

        // Playing from Play until Stop; a clip of known length that does not loop ends after that length of
        // game time.
        public bool isPlaying {
            get {
                if (m_Playing && !loop && clip != null && clip.length > 0f && m_StartOffset + Time.time - m_StartTime >= clip.length) {
                    m_Playing = false;
                }
                return m_Playing;
            }
        }

        // Position in the clip in seconds.
        public float time {
            get {
                if (!isPlaying) return m_StartOffset;
                float t = m_StartOffset + Time.time - m_StartTime;
                return loop && clip != null && clip.length > 0f ? t % clip.length : t;
            }
            set {
                m_StartOffset = value;
                m_StartTime = Time.time;
            }
        }

        public void Play() {
            if (clip == null) {
                m_Playing = false;
                return;
            }
            m_Playing = true;
            m_StartTime = Time.time;
        }

        public void Stop() {
            m_Playing = false;
            m_StartOffset = 0f;
        }

        public void Pause() {
            m_StartOffset = time;
            m_Playing = false;
        }

        public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
        public void PlayOneShot(AudioClip clip, float volumeScale) { lastOneShot = clip; }
    }
}
