using UnityEngine;

public class HeadButt : MonoBehaviour {
	public float speed;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Velocity is overwritten every frame, so outside forces never change the steady leftward
		// speed.
		rigidbody2D.velocity = -Vector2.right * speed;
	}
}
