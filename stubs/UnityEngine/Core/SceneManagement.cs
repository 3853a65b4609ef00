// Stand-in for the Unity engine's scene management (UnityEngine.SceneManagement): the player builds the named scene.
namespace UnityEngine.SceneManagement {
	public struct Scene {
		readonly string m_Name;
		internal Scene(string name) { m_Name = name; }
		public string name { get { return m_Name ?? ""; } }
		public bool isLoaded { get { return m_Name != null; } }
	}

	public static class SceneManager {
		public static Scene GetActiveScene() { return new Scene(Engine.s_ActiveScene); }
		/// <summary>Loads at the end of the next frame: scene objects (but DontDestroyOnLoad ones) go, then the player builds it.</summary>
		public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.QueueSceneLoad(sceneName); }
	}
}
