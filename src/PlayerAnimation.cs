/*
 * Clears one-shot animator flags once their layer-0 states are reached. When idle is reached
 * during a boss, it turns shooting back on, and input too if a PlayerControl is assigned.
 */
using UnityEngine;

public class PlayerAnimation : MonoBehaviour {
	public Animator anim;
	private AnimatorStateInfo currentBaseState;
	public PlayerControl playerControl;
	public Character character;

	void Update () {
		currentBaseState = anim.GetCurrentAnimatorStateInfo(0);
		if(currentBaseState.IsName("jumpA") && !anim.IsInTransition(0) || 
			currentBaseState.IsName("jumpB") && !anim.IsInTransition(0)){
			anim.SetBool("Jump", false);
		}else if(currentBaseState.IsName("jump2A") && !anim.IsInTransition(0) ||
			currentBaseState.IsName("jump2B") && !anim.IsInTransition(0)){
			anim.SetBool("Jump2", false);
			// Undoes the 1.6 speed set for a double jump that starts mid-transition.
			anim.speed = 1f;
		}else if(currentBaseState.IsName("idle") && !anim.IsInTransition(0) && anim.GetBool("Boss")){
			character.shotEnable = true;
			if(playerControl){
				playerControl.inputEnable = true;
			}
		}else if(currentBaseState.IsName("damage")){
			anim.SetBool("Damage", false);
		}
	}
}
