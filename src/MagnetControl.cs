/*
 * Keeps this object at a fixed offset from the object tagged Player, repositioning it every frame.
 */
using UnityEngine;

public class MagnetControl : MonoBehaviour {
	public Vector3 offset;

	private GameObject player;

	void Awake () {
		player = GameObject.FindWithTag( "Player" );
	}

	void Update () {
		transform.position = player.transform.position + offset;
	}
}
