/*
 * Stores the current scene name in DataCarrier as the previous scene. It then loads the named
 * staff roll scene once clip 0 has played its full length.
 */
using UnityEngine;

public class StaffButton : MonoBehaviour {
	public string staffRollSceneName;

	void OnMouseDown () {
		FindObjectOfType<DataCarrier>().prevSceneName = Application.loadedLevelName;
		AudioControl audio = GetComponent<AudioControl>();
		audio.PlayClip( 0, false );
		Invoke( "ChangeScene", audio.clips[0].length );
	}

	private void ChangeScene () {
		Application.LoadLevel( staffRollSceneName );
	}
}
