/*
 * Destroys this group object once all of its children are gone, checking every frame.
 */
using UnityEngine;

public class EnemyBunch : MonoBehaviour {
	void Start () {
	}
	
	void Update () {
		if (transform.childCount == 0) {
			Destroy(gameObject);
		}
	}
}
