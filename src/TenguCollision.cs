/*
 * Hitbox for the Tengu boss. It moves its hierarchy between the Enemies and Enemies(Damaged)
 * layers as the animator settles in or leaves Idling. Each player shuriken hit flashes the boss,
 * subtracts the shuriken's power from the boss hp and returns the shuriken to the pool.
 */
using UnityEngine;

public class TenguCollision : MonoBehaviour {
	public TenguBoss boss;
	public Character character;
	public Animator animator;
	public int damagePoint;
	
	void Update () {
		AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo( 0 );
		if( info.IsName ( "Idling" ) && !animator.IsInTransition( 0 ) ) {
			ChangeLayer( transform, LayerMask.NameToLayer( "Enemies" ) );
		} else if( info.IsName ( "Idling" ) && animator.IsInTransition( 0 ) ) {
			ChangeLayer( transform, LayerMask.NameToLayer( "Enemies(Damaged)" ) );
		} else if( info.IsName ( "Damage" ) ) {
			// The Damage flag is cleared once the state is entered, so one request plays it once.
			animator.SetBool( "Damage", false );
		}
	}

	void OnTriggerEnter2D (Collider2D c) {
		string layer = LayerMask.LayerToName( c.gameObject.layer );
		switch( layer ) {
		case "Bullet(Player)":
			StartCoroutine( boss.ChangeMaterial() );	
			boss.hp -= c.transform.GetComponent<Shuriken>().power;
			ObjectPool.instance.ReleaseGameObject( c.gameObject );
			// Plays the damage animation only when hp lands exactly on a multiple of damagePoint:
			// with 10, hp 20 triggers it but 19 does not. damagePoint must not be zero.
			if( boss.hp % damagePoint == 0 ) {
				animator.SetBool( "Damage", true );
			}
			if( boss.hp <= 0 ) {
				Vector3 pTemp = new Vector3( 3, -0.5f, 0 );
				GameObject obj = character.Explode( transform, pTemp, 0 );
				ParticleParentControl exp = obj.GetComponent<ParticleParentControl>();
				exp.endHandler += boss.EndExplode;
				gameObject.SetActive( false );
			} else {
				character.Spark( c.transform.position );
			}
			break;
		}
	}

	/// <summary>
	/// Recurses through every descendant so all child colliders share the layer.
	/// </summary>
	private void ChangeLayer ( Transform tra, int layer ) {
		tra.gameObject.layer = layer;
		for( int i = 0; i < tra.childCount; i++ ) {
			ChangeLayer( tra.GetChild( i ), layer );
		}
	}
}
