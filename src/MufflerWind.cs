/*
 * Pushes any rigidbody inside the trigger toward the wind velocity, with a force of coefficient
 * times the difference between that velocity and the body's own.
 */
using UnityEngine;

public class MufflerWind : MonoBehaviour
{
	public float coefficient;
	public Vector3 velocity;

	void OnTriggerStay (Collider col)
	{
		if(col.rigidbody == null)
			return;
		Vector3 relativeV = velocity - col.rigidbody.velocity;
		col.rigidbody.AddForce (this.coefficient * relativeV);
	}
}
