// Stand-in for the Unity engine's ParticleSystem (UnityEngine): emits nothing, but keeps its settings and play state.
namespace UnityEngine {
    public class ParticleSystem : Component {
        bool m_Playing;
        bool m_Paused;

        public Color startColor { get; set; } = Color.white;
        public float duration { get; set; } = 5f;
        public bool loop { get; set; } = true;
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }

        public bool isPlaying { get { return m_Playing && !m_Paused; } }
        public bool isPaused { get { return m_Paused; } }

        // As in the engine, these act on the systems of the child objects too unless told otherwise.
        public void Play() { Play(true); }
        public void Play(bool withChildren) { ForAll(withChildren, ps => { ps.m_Playing = true; ps.m_Paused = false; }); }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { ForAll(withChildren, ps => { ps.m_Playing = false; ps.m_Paused = false; }); }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { ForAll(withChildren, ps => { if (ps.m_Playing) ps.m_Paused = true; }); }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { ForAll(withChildren, ps => { ps.time = 0f; }); }

        void ForAll(bool withChildren, System.Action<ParticleSystem> act) {
            if (!withChildren) {
                act(this);
                return;
            }
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>()) act(ps);
        }
    }
}
