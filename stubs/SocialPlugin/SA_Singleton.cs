// Stand-in for the social sharing plugin's singleton base (see README): not the plugin.
using UnityEngine;

/// <summary>
/// One T for the whole run, made on first use on an object of its own that outlives scene loads.
/// </summary>
public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	private static T _instance;

	public static T instance {
		get {
			if(_instance == null) {
				GameObject obj = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(obj);
				_instance = obj.AddComponent<T>();
			}
			return _instance;
		}
	}
}
