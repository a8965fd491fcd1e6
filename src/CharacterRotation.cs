using UnityEngine;

public class CharacterRotation : MonoBehaviour {
	public float initialAngle;
	public float angularVelocity;

	private float passedTime;

	// Use this for initialization
	void Start () {
		passedTime = 0.0f;
	}
	
	// Update is called once per frame
	void Update () {
		// Angle is computed from elapsed time rather than added each frame, so it starts exactly
		// at initialAngle.
		this.transform.rotation = Quaternion.Euler( 0.0f, initialAngle + passedTime * angularVelocity, 0.0f );
		passedTime += Time.deltaTime;
	}
}
