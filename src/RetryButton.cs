/*
 * Loads scene "Stage_1-1" on any touch, a space press or a click on this object.
 */
using UnityEngine;

public class RetryButton : MonoBehaviour
{
	void Start ()
	{
	}

	void Update ()
	{
		if (Input.touchCount > 0 || Input.GetKeyDown ("space")) {
			Application.LoadLevel ("Stage_1-1");
		}
	}
	void OnMouseDown ()
	{
		Application.LoadLevel ("Stage_1-1");
	}
}
