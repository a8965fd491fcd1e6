using UnityEngine;

namespace CalreDor.Common {
public class BGMSource : MonoBehaviour {
	public string[] territory;
	
	private static BGMSource created;
	
	/// <summary>
	/// Only the first instance survives scene loads; later ones destroy themselves, unless the
	/// scene lies outside the first one's territory.
	/// </summary>
	void Awake () {
		if (!created || System.Array.IndexOf( created.territory, Application.loadedLevelName ) < 0) {
			DontDestroyOnLoad( this.gameObject );
			created = this;
		} else {
			Destroy( this.gameObject );
		}
	}

	/// <summary>
	/// Outside the listed scenes the music object is destroyed and the flag reset so a new one can
	/// take over, unless the new scene's own music object already has.
	/// </summary>
	void OnLevelWasLoaded () {
		string nowSceneName = Application.loadedLevelName;
		foreach( string name in territory ) {
			if( nowSceneName == name ) {
				return;
			}
		}
		if (created == this) {
			created = null;
		}
		Destroy( this.gameObject );
	}
}

}
