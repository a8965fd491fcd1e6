/*
 * Loads sceneName on a click or space press, but only after waitSeconds have passed since the
 * scene loaded.
 */
using UnityEngine;

public class PresentNextScene : MonoBehaviour
{
	public float waitSeconds;
	public string sceneName;

	void Update ()
	{
		if (Time.timeSinceLevelLoad >= waitSeconds) {
			if (Input.GetMouseButtonDown (0) || Input.GetKeyDown ("space")) {
				Application.LoadLevel (sceneName);
			}
		}
	}
}
