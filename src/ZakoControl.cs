/*
 * Each physics step gives the animator the vertical distance from the groundCheck child down to
 * the nearest collider on the Ground, Enemies, Player or PlayerAttack layers, or infinity when the
 * ray hits nothing. It also passes the body's vertical velocity.
 */
using UnityEngine;

public class ZakoControl : MonoBehaviour {
	private Transform groundCheck;
	private Animator anim;
	
	void Awake () {
		// Found in Awake, so it is set before the first FixedUpdate uses it.
		groundCheck = transform.Find( "groundCheck" );
	}

	void Start () {
		anim = GetComponent<Animator>();
	}
	
	void FixedUpdate () {
		RaycastHit2D hit = Physics2D.Raycast( groundCheck.position, -Vector2.up, Mathf.Infinity, 1<<LayerMask.NameToLayer( "Ground" )|1<<LayerMask.NameToLayer( "Enemies" )|1<<LayerMask.NameToLayer( "Player" )|1<<LayerMask.NameToLayer( "PlayerAttack" ) );
		float height = ( hit.collider == null ) ? Mathf.Infinity : Mathf.Abs( hit.point.y - groundCheck.position.y );
		anim.SetFloat( "Height", height );
		anim.SetFloat( "VelocityY", rigidbody2D.velocity.y );
	}
}
