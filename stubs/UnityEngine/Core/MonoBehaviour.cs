// Stand-in for the Unity engine's MonoBehaviour (UnityEngine): script component with messages and coroutines.
using System.Collections;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		internal bool m_Awoken;
		internal bool m_EnableCalled;	// OnEnable was called and OnDisable not yet
		internal bool m_Started;
		internal bool m_StartQueued;

		/// <summary>Runs the routine up to its first yield now, then resumes it each frame after Update.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) {
			if (routine == null) return null;
			if (m_GameObject == null || !m_GameObject.activeInHierarchy) {
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			return Engine.StartCoroutine(this, routine);
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutine(this, routine); }
	}
}
