/*
 * Sets the animator's Awake flag when an object on the Player layer enters this trigger.
 */
using UnityEngine;

public class TogeTrigger : MonoBehaviour {
		public Animator animator;

		private void OnTriggerEnter2D(Collider2D other)
		{
				string layerName = LayerMask.LayerToName(other.gameObject.layer);
				if(layerName == "Player") {
						animator.SetBool("Awake", true);
				}
		}
}
