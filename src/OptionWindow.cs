/*
 * Option window that mirrors the saved sound and BGM flags into two Toggle controls and writes
 * them back whenever either changes. Update compares each toggle with its value from the previous
 * frame. On a change, it stores the audio data and tells every AudioControl to refresh. Opening
 * this window closes the skill collection window, which does the same in return.
 */
using UnityEngine;

public class OptionWindow : MonoBehaviour {
	private DataCarrier dataCarrier;

	public Toggle sound;
	public Toggle bgm;

	private bool prevSoundToggle;
	private bool prevBGMToggle;
	
	void Start () {
		dataCarrier = FindObjectOfType<DataCarrier>();
		sound.toggle = dataCarrier.playSound;
		bgm.toggle = dataCarrier.playBGM;
		prevSoundToggle = sound.toggle;
		prevBGMToggle = bgm.toggle;
		
		// Stays open only when the previous scene is 08_Staff. The marker is then cleared, so
		// later loads start with the window hidden.
		if( dataCarrier.prevSceneName == "08_Staff" ) {
			dataCarrier.prevSceneName = "Other";
		} else {
			gameObject.SetActive( false );
		}
	}

	void Update () {
		if( sound.toggle != prevSoundToggle ||
			bgm.toggle != prevBGMToggle ) {
			ChangeAudioSetting();
			prevSoundToggle = sound.toggle;
			prevBGMToggle = bgm.toggle;
		}
	}

	void OnEnable () {
		SkillCollectionWindow window = FindObjectOfType<SkillCollectionWindow>();
		if( window != null ) {
			window.CloseWindow();
		}
	}
	
	void OnMouseDown () {
		AudioControl audio = GetComponent<AudioControl>();
		audio.PlayClip( 0, false );
		Invoke( "CloseWindow", audio.clips[0].length );
	}

	public void CloseWindow () {
		gameObject.SetActive( false );
	}
	
	public void ChangeAudioSetting () {
		dataCarrier.playSound = sound.toggle;
		dataCarrier.playBGM = bgm.toggle;
		dataCarrier.StoreData( DataCarrier.Category.AudioData );
		AudioControl[] audioControls = FindObjectsOfType<AudioControl>();
		foreach( AudioControl control in audioControls ) {
			control.SetStatus();
		}
	}
}
