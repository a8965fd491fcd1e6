/*
 * Three clicks flip the DataCarrier's debugMode, log the new state and set each listed debug
 * object active to match; Start applies the current mode once.
 */
using UnityEngine;
using CalreDor.Common;

public class DebugSwitch : MonoBehaviour {
	
	public GameObject[] debugObjects;
	int count;
	DataCarrier dc;
	
	// Use this for initialization
	void Start () {
		
		count = 0;
		dc = FindObjectOfType<DataCarrier>();
		
		foreach(GameObject obj in debugObjects) {
			obj.SetActive(dc.debugMode);
		}
	}
	
	void OnMouseDown () {
		
		if (++count >= 3) {
			
			count = 0;
			dc.debugMode = !dc.debugMode;
			Debug.Log("Debug Mode : " + (dc.debugMode ? "ON" : "OFF"));
			
			foreach(GameObject obj in debugObjects) {
				obj.SetActive(dc.debugMode);
			}
		}
	}
}
