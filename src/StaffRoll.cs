/*
 * On a space press, or while the mouse button is held, loads the scene stored in
 * DataCarrier.prevSceneName and records the staff roll scene as the new previous scene.
 */
using UnityEngine;

public class StaffRoll : MonoBehaviour
{
	void Start ()
	{
	
	}

	void Update ()
	{
		if (Input.GetKeyDown ("space") || Input.GetMouseButton (0)) {
			DataCarrier dataCarrier = FindObjectOfType<DataCarrier> ();
			string nextSceneName = dataCarrier.prevSceneName;
			dataCarrier.prevSceneName = Application.loadedLevelName;
			Application.LoadLevel (nextSceneName);
		}
	}
}
