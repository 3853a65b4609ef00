using UnityEngine;

namespace Bribedex
{
	/// <summary>
	/// Instance returns _instance, which this class never assigns.
	/// </summary>
	public class Singleton<T> : MonoBehaviour where T : Behaviour {
		private static T _instance = null;
	
		public static T Instance {
			get {
				return _instance;
			}
		}
	}
    
}
