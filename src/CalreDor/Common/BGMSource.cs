using UnityEngine;

namespace CalreDor.Common {
public class BGMSource : MonoBehaviour {
	public string[] territory;
	
	private static bool created = false;
	
	/// <summary>
	/// Only the first instance survives scene loads; later ones destroy themselves.
	/// </summary>
	void Awake () {
		if (!created) {
			DontDestroyOnLoad( this.gameObject );
			created = true;
		} else {
			Destroy( this.gameObject );
		}
	}

	/// <summary>
	/// Outside the listed scenes the music object is destroyed and the flag reset so a new one can
	/// take over.
	/// </summary>
	void OnLevelWasLoaded () {
		string nowSceneName = Application.loadedLevelName;
		foreach( string name in territory ) {
			if( nowSceneName == name ) {
				return;
			}
		}
		created = false;
		Destroy( this.gameObject );
	}
}

}
