/*
 * Calls EnforceJump on the PlayerControl of any Player-layer object that enters this trigger.
 */
using UnityEngine;

public class EnforceJump : MonoBehaviour
{
	
	void Start ()
	{
	}
	
	void Update ()
	{

	}

	void OnTriggerEnter2D (Collider2D c)
	{
		string layerName = LayerMask.LayerToName (c.gameObject.layer);
		if (layerName == "Player") {
			PlayerControl playercontrol = c.gameObject.GetComponent<PlayerControl> ();
			playercontrol.EnforceJump ();
		}
	}
}
