using UnityEngine;
using System;

public class sc_camera : MonoBehaviour {
	string format;

	// Use this for initialization
	void Start () {
		format = "yyyy-MM-dd-HH-mm-ss";
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown("s"))//sで
		{
			// The file is named by local time to the second and goes under the data folder.
			Application.CaptureScreenshot(Application.dataPath + "/Screenshots/" + System.DateTime.Now.ToString(format) + ".png");
		}
	}
}
