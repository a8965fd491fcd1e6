/*
 * Spawns a copy of the prefab at this position, parented to this object, each time an object named
 * Player enters its trigger.
 */
using UnityEngine;

public class PrefabGenerator : MonoBehaviour {
	public GameObject prefab;

	void OnTriggerEnter2D (Collider2D c) {
		if( c.gameObject.name == "Player" ) {
			GameObject temp = Instantiate( prefab, transform.position, Quaternion.identity ) as GameObject;
			temp.transform.parent = transform;
		}
	}
}
