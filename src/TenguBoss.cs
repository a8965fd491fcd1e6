/*
 * Boss whose Start coroutine wires up the player, aim dummy, candle and components, then fires on
 * a fixed interval while shotEnable stays true. Each volley launches one missile, given the player
 * and dummy transforms, and a three-way bullet spread. Volleys fire only when the animator is
 * settled in Idling. Bullets come from the object pool through delayed coroutines, so each stream
 * leaves over time. Win stops the loop and shows the game over window two seconds later.
 */
using UnityEngine;
using System;
using System.Collections;

public class TenguBoss : BossParent {
	private CandleControl candleControl;

	public GameObject missilePrefab;
	public GameObject bulletPrefab;

	private Transform player;
	private Transform dummy;
	private Character character;
	private Animator anim;
	
	private IEnumerator Start () {
		player = GameObject.Find( "Player" ).transform;
		dummy = transform.Find( "PointDummy" );
		character = GetComponent<Character>();
		anim = GetComponent<Animator>();

		UnityEngine.Random.seed = ( int )DateTime.Now.Ticks;

		GameObject candleObj = GameObject.Find( "Candle" );
		candleControl = candleObj.GetComponent<CandleControl>();
		candleControl.bossComp = this;
		candleControl.Show( true );

		yield return new WaitForSeconds( character.shotDelay );
		// The flag is checked after each interval wait, so Win stops firing at the next check.
		while( character.shotEnable ) {
			AnimatorStateInfo info = anim.GetCurrentAnimatorStateInfo( 0 );
			// Skips the volley while another state plays or a transition is in progress.
			if( info.IsName ( "Idling" ) && !anim.IsInTransition( 0 ) ) {
				AttackMissile();
				Attack3Way();
			}
			yield return new WaitForSeconds( character.shotInterval );
		}
	}

	public void AttackMissile () {
		Transform pointMissile = transform.Find( "PointMissile" );
		GameObject missile = ( GameObject ) Instantiate( missilePrefab, pointMissile.position, Quaternion.AngleAxis( 180, Vector3.forward ) );
		missile.GetComponent<Missile>().player = player;
		missile.GetComponent<Missile>().dummy = dummy;
		character.Smoke( pointMissile.position, Quaternion.AngleAxis( 90, Vector3.right ) );
	}

	private IEnumerator DoBullet ( GameObject gObj, Vector3 position, float dir, float speed, float msWait = 0.0f ) {
		// msWait is in milliseconds: 300 waits 0.3 seconds, and zero or less spawns at once.
		if( msWait > 0.0f ) yield return new WaitForSeconds( msWait * 0.001f );
		GameObject shot = ObjectPool.instance.GetGameObject( gObj, position, Quaternion.identity );
		shot.GetComponent<Bullet>().SetVelocity( dir, speed, Vector2.zero );
	}

	public void Attack3Way () {
		for( int j = 0; j < 3; j++ ) {
			Transform pointBullet = transform.Find( "PointBullet" );
			// The three streams aim at -22, 0 and +22 degrees around the angle toward the player,
			// for j = 0, 1 and 2.
			float angle = character.GetAim( pointBullet.position, player.position ) - 22 + j * 22;
			for( int i = 0; i < 8; i++ ) {
				// Each stream fires eight bullets, the i-th 100·i ms after the first and faster.
				// Speeds run from 6.0 at i = 0 to 6 + 7·0.9 = 12.3 at i = 7.
				float speed = 6 + i * 0.9f;
				float wait = 0 + i * 100;
				StartCoroutine( DoBullet( bulletPrefab, pointBullet.position, angle, speed, wait ) );
			}
		}
	}

	public override void Win () {
		character.shotEnable = false;
		StartCoroutine( WinCoroutine() );
	}
	
	private IEnumerator WinCoroutine () {
		yield return new WaitForSeconds( 2.0f );
		FindObjectOfType<StageControl>().ShowGameOverWindow();
	}
}
