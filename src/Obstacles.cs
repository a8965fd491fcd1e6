/*
 * Passes its motion number to the Animator's "Motion" integer when it starts.
 */
using UnityEngine;

public class Obstacles : MonoBehaviour
{
	public int motion;
	public int power = 1;

	void Start ()
	{
		GetComponent<Animator> ().SetInteger ("Motion", motion);
	}
}
