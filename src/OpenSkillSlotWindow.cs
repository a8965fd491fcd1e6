/*
 * On click, disables its 2D collider so it cannot be clicked twice and plays clip 1. After that
 * clip's length, it sends the configured message to the receiver and destroys itself.
 */
using UnityEngine;

public class OpenSkillSlotWindow : MonoBehaviour {
	public GameObject messageReceiver;
	public string messageName;

	void OnMouseDown () { 
		collider2D.enabled = false;
		AudioControl audio = GetComponent<AudioControl>();
		audio.PlayClip( 1, true );
		Invoke( "CloseWindow", audio.clips[1].length );
	}

	private void CloseWindow () {
		if( messageReceiver != null && !string.IsNullOrEmpty( messageName ) ) {
			messageReceiver.SendMessage( messageName );
		}
		Destroy( gameObject );
	}
}
