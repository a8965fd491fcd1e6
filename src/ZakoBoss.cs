/*
 * Boss that requests the attack animation every shotInterval while shotEnable holds. Attack acts
 * only during the attack state and throws one randomly chosen pattern, with one enemy shuriken per
 * direction in it. Player shuriken lower hp with a short material flash. At zero or below, the
 * boss explodes, hides and spawns an emitter. Win stops the loop, plays the win animation after
 * one second and shows game over one second later.
 */
using UnityEngine;
using System.Collections;

public class ZakoBoss : BossParent {
	[System.Serializable]
	public class ShurikenPattern {
		public Vector2[] direction;
	}

	public ShurikenPattern[] shurikenPattern;

	private Character character;
	private Animator anim;
	public Renderer[] bodyRenderers;

	private IEnumerator Start () {
		character = GetComponent<Character>();
		anim = GetComponent<Animator>();

		Random.seed = ( int )System.DateTime.Now.Ticks;
		
		yield return new WaitForSeconds( character.shotDelay );
		while( character.shotEnable ) {
			// This is only a request; Update resets it once the attack state is fully entered, so
			// each interval starts one attack.
			anim.SetBool( "Attack", true );
			yield return new WaitForSeconds( character.shotInterval );
		}
	}

	void Update () {
		if( anim.GetCurrentAnimatorStateInfo( 0 ).IsName ( "attack" ) && !anim.IsInTransition( 0 ) ) {
			anim.SetBool( "Attack", false );
		}
	}

	public void Attack () {
		AnimatorStateInfo info = anim.GetCurrentAnimatorStateInfo( 0 );
		if( info.IsName( "attack" ) ) {
			Transform point = transform.Find( "PointShuriken" );
			// The int overload of Random.Range excludes the upper bound, so indices 0 to Length -
			// 1 can be picked.
			ShurikenPattern pattern = shurikenPattern[ Random.Range( 0, shurikenPattern.Length ) ];
			for( int i = 0; i < pattern.direction.Length; i++ ) {
				GameObject shot = character.Shot( point, Vector3.zero );
				shot.GetComponent<EnemyShuriken>().SetVelocity( pattern.direction[i] );
			}
		}
	}

	public override void Win () {
		character.shotEnable = false;
		StartCoroutine( WinCoroutine() );
	}
	
	private IEnumerator WinCoroutine () {
		yield return new WaitForSeconds( 1 );
		anim.SetBool( "Win", true );
		yield return new WaitForSeconds( 1 );
		FindObjectOfType<StageControl>().ShowGameOverWindow();
	}

	void OnTriggerEnter2D (Collider2D c) {
		string layer = LayerMask.LayerToName( c.gameObject.layer );
		switch( layer ) {
		case "Bullet(Player)":
			hp -= c.transform.GetComponent<Shuriken>().power;
			ObjectPool.instance.ReleaseGameObject( c.gameObject );
			if( hp <= 0 ) {
				Transform tra = transform;
				// tra is the same Transform as transform, so this lifts the boss itself 1.3 units;
				// the explosion and the emitter both appear at the raised point.
				tra.position = new Vector3( transform.position.x, transform.position.y + 1.3f, transform.position.z );
				GameObject obj = character.Explode( tra, Vector3.zero, 0 );
				ParticleParentControl exp = obj.GetComponent<ParticleParentControl>();
				exp.endHandler += EndExplode;
				gameObject.SetActive( false );
				Instantiate( emitterPrefab, transform.position, Quaternion.identity );
			} else {
				StartCoroutine( ChangeMaterial() );
				character.Spark( c.transform.position );
			}
			break;
		}
	}

	/// <summary>
	/// Swaps in materials 1 and 3 for 0.05 seconds, then restores 0 and 2. This needs at least four
	/// materials and two body renderers.
	/// </summary>
	private IEnumerator ChangeMaterial () {
		bodyRenderers[0].material = materials[1];
		bodyRenderers[1].material = materials[3];
		yield return new WaitForSeconds( 0.05f );
		bodyRenderers[0].material = materials[0];
		bodyRenderers[1].material = materials[2];
		yield return new WaitForSeconds( 0.05f );
	}
}
