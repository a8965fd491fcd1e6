using UnityEngine;
using System.Collections;

/// <summary>
/// Plays an object's clips on its AudioSource. A music source (isBGM) follows the music option,
/// any other the sound option.
/// </summary>
public class AudioControl : MonoBehaviour {
	public enum Clip {
		ClickStart = 0,	// クリック音
	}

	public AudioClip[] clips;
	public bool isBGM;	// シーンで音楽のソースに付ける

	private bool started;

	void Start() {
		// A new source starts with the saved settings.
		SetStatus();
		started = true;
	}

	void OnEnable() {
		// A source shown again follows the options changed while it was hidden.
		if(started) {
			SetStatus();
		}
	}

	/// <summary>
	/// A one-shot plays over whatever is playing; otherwise the clip replaces it.
	/// </summary>
	public void PlayClip(int index, bool oneShot = true) {
		if(oneShot) {
			audio.PlayOneShot(clips[index]);
		} else {
			audio.clip = clips[index];
			audio.Play();
		}
	}

	/// <summary>
	/// Lowers the volume to nothing over the given seconds, then stops the source.
	/// </summary>
	public IEnumerator FadeOut(float seconds) {
		float firstVolume = audio.volume;
		float time = 0;
		while(time < seconds) {
			time += Time.deltaTime;
			audio.volume = Mathf.Lerp(firstVolume, 0f, time / seconds);
			yield return null;
		}
		audio.Stop();
	}

	/// <summary>
	/// Mutes or unmutes the source from the options in DataCarrier.
	/// </summary>
	public void SetStatus() {
		DataCarrier dataCarrier = FindObjectOfType<DataCarrier>();
		audio.mute = isBGM ? !dataCarrier.playBGM : !dataCarrier.playSound;
	}

	public void PauseBGM() {
		audio.Pause();
	}

	public void ChangeBGM(int index) {
		PlayClip(index, false);
	}
}
