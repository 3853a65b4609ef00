using UnityEngine;

namespace Bribedex
{
	/// <summary>
	/// Instance returns _instance, first finding the scene's T when none is assigned or it was destroyed.
	/// </summary>
	public class Singleton<T> : MonoBehaviour where T : Behaviour {
		private static T _instance = null;
	
		public static T Instance {
			get {
				if (_instance == null) {
					_instance = FindObjectOfType(typeof(T)) as T;
				}
				return _instance;
			}
		}
	}
    
}
