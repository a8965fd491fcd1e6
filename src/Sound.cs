/*
 * Replays its audio every interval seconds counted in FixedUpdate; when a 3D collider tagged
 * Player enters, it fades the volume in 0.2-second steps over fadeOutTime and then destroys its
 * object.
 */
using UnityEngine;
using System.Collections;

public class Sound : MonoBehaviour
{
	
	public float interval = 2.0f;
	public float fadeOutTime = 0.5f;
	private float counter = 0.0f;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	void FixedUpdate ()
	{
		
		// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the counter advances
		// in game seconds.
		Clock (Time.deltaTime);
	}
	
	void Clock (float t)
	{
		
		//運針にしたがってタイマーを加算
		counter += t;
		
		//タイマーが秒数を超えると、BGM再生
		if (counter > interval) {
			audio.Play ();
			//カウンターをリセット
			counter = 0.0f;
		}    
	}

	void OnTriggerEnter (Collider c)
	{
		if(c.tag == "Player"){
			StartCoroutine("FadeOut", fadeOutTime);
		}
	}

	IEnumerator FadeOut (float duration)
	{
		float time = 0;
		float wait = 0.2f;

		float firstVolume = audio.volume;
		// With the default 0.5 s, volume is set at times 0, 0.2 and 0.4, ending near 20% of the
		// start rather than zero before the object is destroyed.
		while(duration > time){
			audio.volume = Mathf.Lerp(firstVolume, 0f, time / duration);
			yield return new WaitForSeconds(wait);
			time += wait;
		}
		DestroyObject(gameObject);
	}
}
