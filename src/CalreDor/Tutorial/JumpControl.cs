/*
 * When a Player-layer object enters this trigger, copies jumpEnable into
 * playerControl.inputEnable, switching that input on or off.
 */
using UnityEngine;

namespace CalreDor.Tutorial {
	public class JumpControl : MonoBehaviour {
		public PlayerControl playerControl;
		public bool jumpEnable;
		
		private void OnTriggerEnter2D(Collider2D other) {
			string layerName = LayerMask.LayerToName(other.gameObject.layer);
			if(layerName == "Player") {
				playerControl.inputEnable = jumpEnable;
			}
		}
	}
}
