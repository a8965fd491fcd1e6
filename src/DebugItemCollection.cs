/*
 * Three clicks, each less than a second after the last, toggle the renderer and collider of every
 * ItemCountChangeButton; Update clears the count after a second without a click.
 */
using UnityEngine;
using CalreDor.Common;

public class DebugItemCollection : MonoBehaviour {

	bool debug;
	int counter;
	float timeCounter;

	void Start () {
		
		debug = false;
		counter = 0;
		timeCounter = 0;
	}
	
	void Update () {
		
		timeCounter += Time.deltaTime;
		if(timeCounter > 1) {
			counter = 0;
			timeCounter = 0;
		}
	}
	
	void OnMouseDown () {
		
		timeCounter = 0;
		
		if(++counter == 3) {			
			counter = 0;
			
			debug = !debug;
			foreach(ItemCountChangeButton obj in FindObjectsOfType<ItemCountChangeButton>()) {
				obj.SetActive(debug);
			}
		}
	}
}
