/*
 * Spawns smoke through the attached Character at the first contact point when a Ground-layer
 * collision begins with vertical speed above 7, then Update keeps further puffs off for just over
 * 0.2 seconds.
 */
using UnityEngine;

public class Barrel : MonoBehaviour
{
	private Character character;
	public bool grounded = false;
	private float timer = 0;

	void Start ()
	{
		character = GetComponent<Character> ();
	}

	void Update ()
	{
		if (grounded) {
			timer += Time.deltaTime;
			// The cooldown ends on the first frame past 0.2 s, so it lasts slightly longer than
			// 0.2 s.
			if (timer > 0.2) {
				grounded = false;
				timer = 0;
			}
		}
	}

	void OnCollisionEnter2D (Collision2D c)
	{
		string layerName = LayerMask.LayerToName (c.gameObject.layer);
		if (layerName == "Ground") {
			if (rigidbody2D.velocity.y > 7f && !grounded) {
				character.Smoke (c.contacts [0].point, Quaternion.AngleAxis (270, Vector3.right));
				grounded = true;
			}
		}
	}
}
