/*
 * On Awake, turns each object tagged Debug on or off to match the DataCarrier's debugMode.
 */
using UnityEngine;
using CalreDor.Common;

public class DebugController : MonoBehaviour {
	
	// Use this for initialization
	void Awake () {
		
		foreach(GameObject obj in GameObject.FindGameObjectsWithTag("Debug")) {
			obj.SetActive(FindObjectOfType<DataCarrier>().debugMode);
		}
	}
}
