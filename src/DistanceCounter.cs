/*
 * Shows the player's x distance from the start point on a NumberControl every frame, truncated to
 * whole units and capped at 999999, and turns on a comma sprite once the distance passes 999.
 */
using UnityEngine;

[RequireComponent (typeof(NumberControl))]
public class DistanceCounter : MonoBehaviour
{
	public Transform playerTransform;
	public Transform startTransform;
	public SpriteRenderer commaRenderer;
	private NumberControl numberControl;

	void Start ()
	{
		numberControl = GetComponent<NumberControl> ();
		numberControl.ShowNumber (0);
		commaRenderer.enabled = false;
	}

	void Update ()
	{
		int distance = (int)(playerTransform.position.x - startTransform.position.x);

		// The comma is only ever switched on, so a later drop below 1000 leaves it visible.
		if (!commaRenderer.enabled && distance > 999) {
			commaRenderer.enabled = true;
		}
		if (distance > 999999) {
			distance = 999999;
		}
		numberControl.ShowNumber (distance);
	}
}
