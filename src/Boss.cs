/*
 * Drives the stage boss. A coroutine started in Start keeps picking a random enabled attack and
 * hands it to the Animator. FixedUpdate reads the current animator state to move the boss, swap
 * its collider, physics and layer, and launch head-butt volleys once per visit. The attack methods
 * spawn bullets through delayed coroutines, pooling only the three-way shot. Player shurikens
 * drain the hp inherited from BossParent, and at zero the boss explodes. After its retreat it
 * sends up to ten minion waves and, if the player is still active, replaces itself with a ZakoBoss
 * that takes over the candle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ボスのコンポーネント
/// </summary>
public class Boss : BossParent {
	/// <summary>
	/// Candle display that is given this boss in Start, and later the ZakoBoss that replaces it.
	/// </summary>
	private CandleControl candleControl;
	[HideInInspector]
	public GameObject player;
	public GameObject bullet3Way;
	public GameObject bulletUpper;
	public GameObject bulletUnder;
	public GameObject headButtZako;
	public GameObject headButtBoss;
	private Character character;
	private AudioControl audioControl;
	private Animator anim;
	private CameraShake cameraShake;
	public Transform groundCheck;
	private bool grounded = false;
	private bool headButt = false;

	// 攻撃フラグ
	public bool attack3Way = true;
	public bool attackUpper = true;
	public bool attackUnder = true;
	public bool attackUnderTwice = true;
	public bool attackHeadButt1 = true;
	public bool attackHeadButt2 = true;

	public HeadButtData[] headButtPattern;
	public Transform[] zakoEmitters;
	public GameObject zakoBossPrefab;

	IEnumerator Start () {
		Random.seed = (int)System.DateTime.Now.Ticks;

		character = GetComponent<Character>();
		audioControl = GetComponent<AudioControl>();
		anim = GetComponent<Animator>();
		player = GameObject.Find("Player");
		cameraShake = Camera.main.GetComponent<CameraShake>();

		GameObject candleObj = GameObject.Find("Candle");
		candleControl = candleObj.GetComponent<CandleControl>();
		candleControl.bossComp = this;
		candleControl.Show(true);

		yield return new WaitForSeconds(character.shotDelay);
		while (true) {
			if (character.shotEnable) {
				// The pick loop below only ends on an enabled attack, so it runs only when at
				// least one flag is set; otherwise this cycle skips attacking.
				if (attack3Way || attackUpper || attackUnder || attackUnderTwice || attackHeadButt1 || attackHeadButt2)
				{
					int attack;
					do {
						// Int bounds exclude the upper one, giving 0 to 5, one value per flag in
						// the order tested below.
						attack = Random.Range(0, 6);
						if ((attack == 0 && attack3Way) || (attack == 1 && attackUpper) || (attack == 2 && attackUnder) || (attack == 3 && attackUnderTwice) || (attack == 4 && attackHeadButt1) || (attack == 5 && attackHeadButt2)) {
							break;
						}
					} while (true);
					anim.SetInteger("AttackType", attack);
					anim.SetBool("Attack", true);
				}
			}
			// Waits shotInterval seconds between checks, whether or not an attack was started.
			yield return new WaitForSeconds(character.shotInterval);
		}
	}

	/// <summary>
	/// 着地とアニメーションの状態に応じた処理を行う
	/// </summary>
	void FixedUpdate() {
		// 着地したか
		if (!grounded) {
			// 地面までの距離を測る
			RaycastHit2D hit = Physics2D.Raycast(groundCheck.position, -Vector2.up, Mathf.Infinity, 1 << LayerMask.NameToLayer("Ground"));
			// Stays infinite when the ray finds no Ground collider, so the landing check below
			// cannot pass.
			float dist = Mathf.Infinity;
			if (hit) {
				dist = groundCheck.position.y - hit.point.y;
			}

			if (rigidbody2D.velocity.y != 0) {
				// Distance divided by falling speed is the time left before contact: 1 unit at 5
				// units/s gives 0.2 s, under 0.25, so the landing animation starts just before
				// touchdown.
				if ((dist / -rigidbody2D.velocity.y) < 0.25) {
					anim.SetBool("Landing", true);
				}
			}
			// Within 0.1 units counts as landed: two smoke puffs, the landing sound and a camera
			// shake play, and grounded keeps them from repeating.
			if (dist < 0.1) {
				Vector3 pos = new Vector3(transform.position.x - 0.8f, -1.5f, -0.3f);
				Vector3 pos2 = new Vector3(transform.position.x + 1.0f, -1.5f, -1.5f);
				character.Smoke(pos, Quaternion.AngleAxis(270, Vector3.right));
				character.Smoke(pos2, Quaternion.AngleAxis(270, Vector3.right));
				audioControl.PlayClip(0, true);	// 着地音を鳴らす
				cameraShake.Shake(0.5f, 0.6f);	// 振動
				grounded = true;
			}
		}

		// Only the first state name that matches in the chain below is handled on each step.
		AnimatorStateInfo stateInfo = anim.GetCurrentAnimatorStateInfo(0);

		// 移動系の攻撃中に攻撃攻撃の重複をなくす
		if (anim.IsInTransition(0)) {
			anim.SetBool("Attack", false);
		}
		if (stateInfo.IsName("win") && !anim.IsInTransition(0)) {
			anim.SetBool("Win", false);
		}
		else if (stateInfo.IsName("idel") && !anim.IsInTransition(0)) {
			((CircleCollider2D)collider2D).center = Vector2.zero;
		} else if (stateInfo.IsName("walk_back 0") && !anim.IsInTransition(0)) {
			rigidbody2D.velocity = new Vector2(5, 0);
			candleControl.Show(false);
		}
		// 退場したらショットを開始
		else if (stateInfo.IsName("idle_headbutt 0") && !anim.IsInTransition(0)) {
			// While off screen, the headButt flag keeps the wave coroutine from being started
			// again on later frames in this state.
			gameObject.name = "Boss(Escaped)";
			if (!headButt) {
				StartCoroutine(HeadButtZako());
				headButt = true;
			}
		} else if (stateInfo.IsName("walk_back")) {
			// This state has no transition check, so the layer change and rightward push also
			// apply while the state is being left.
			gameObject.layer = LayerMask.NameToLayer("Enemies(Damaged)");
			rigidbody2D.velocity = new Vector2(5, 0);
		}
		// ショット時のアイドルポーズ
		else if (stateInfo.IsName("idle_headbutt")) {
			// Kinematic with its collider off, the boss holds still and cannot be hit while its
			// volley fires.
			rigidbody2D.isKinematic = true;
			collider2D.enabled = false;
			if (!headButt) {
				int rand = Random.Range(0, 2);
				if (rand == 0) {
					Transform bimEmitter = transform.FindChild("PointHeadButtBoss");
					StartCoroutine(HeadButt(headButtBoss, bimEmitter.position));
				} else {
					// Each pattern row needs one delay per zako emitter; with seconds {0, -1,
					// 0.5}, the first emitter fires at once, the second is skipped by HeadButt and
					// the third waits half a second.
					int randPat = Random.Range(0, headButtPattern.Length);
					for (int i = 0; i < zakoEmitters.Length; i++) {
						StartCoroutine(HeadButt(headButtZako, zakoEmitters[i].position, headButtPattern[randPat].seconds[i]));
					}
				}
				headButt = true;
			}
		}
		// 退場から戻ってきている
		else if (stateInfo.IsName("walk") && !anim.IsInTransition(0)) {
			rigidbody2D.isKinematic = false;
			rigidbody2D.velocity = new Vector2(-5, 0);
			collider2D.enabled = true;
			((CircleCollider2D)collider2D).center = new Vector2(0.6f, 0);
			// Clearing the flag lets the next idle_headbutt visit fire a new volley.
			headButt = false;
		} else if (stateInfo.IsName("walk") && anim.IsInTransition(0)) {
			gameObject.layer = LayerMask.NameToLayer("Enemies");
		}
	}

	void OnTriggerEnter2D(Collider2D c) {
		string layerName = LayerMask.LayerToName(c.gameObject.layer);
		if (layerName == "Bullet(Player)") {
			StartCoroutine(ChangeMaterial());
			Shuriken shuriken = c.transform.GetComponent<Shuriken>();
			hp -= shuriken.power;
			ObjectPool.instance.ReleaseGameObject(c.gameObject);

			// At zero or below, the boss spawns an explosion whose finish calls
			// BossParent.EndExplode, hides itself and spawns emitterPrefab in its place.
			if (hp <= 0) {
				GameObject explodeObj = character.Explode(transform, new Vector3(-0.4f, -0.7f, 0));
				ParticleParentControl pParent = explodeObj.GetComponent<ParticleParentControl>();
				pParent.endHandler += EndExplode;

				gameObject.SetActive(false);
				Instantiate(emitterPrefab, transform.position, Quaternion.identity);
			} else if (character != null) {
				character.Spark(c.transform.position);
			}
		}
	}

	/// <summary>
	/// 勝利した時の振りの設定
	/// </summary>
	public override void Win() {
		character.shotEnable = false;
		anim.SetBool("Win", true);
	}

	/// <summary>
	/// 勝利ポーズ中の着地演出
	/// </summary>
	public void WinStamp() {
		Vector3 pos = new Vector3(transform.position.x - 2.46f, -1.5f, -0.3f);
		character.Smoke(pos, Quaternion.AngleAxis(270, Vector3.right));
		audioControl.PlayClip(0, true);	// 着地音を鳴らす
		cameraShake.Shake(0.3f, 0.3f);	// 振動
	}

	/// <summary>
	/// ゲームオーバー画面を表示する
	/// </summary>
	public void WinEnd() {
		FindObjectOfType<StageControl>().ShowGameOverWindow();
	}

	/// <summary>
	/// ザコ敵の頭突きを一定間隔で生成する
	/// </summary>
	IEnumerator HeadButtZako() {
		int i = 0;
		// Up to 10 waves 1.1 s apart, about 11 s in all, stopping early if the player object is
		// deactivated.
		while (i < 10 && player.activeSelf) {
			int pattern = Random.Range(0, headButtPattern.Length);

			for (int j = 0; j < zakoEmitters.Length; j++) {
				StartCoroutine(HeadButt(headButtZako, zakoEmitters[j].position, headButtPattern[pattern].seconds[j]));
			}
			yield return new WaitForSeconds(1.1f);
			i++;
		}

		if (player.activeSelf) {
			Transform emitterTransform = GameObject.Find("BossEmitter").transform;
			GameObject zakoBossObj = Instantiate(zakoBossPrefab, emitterTransform.position, Quaternion.identity) as GameObject;
			candleControl.bossComp = zakoBossObj.GetComponent<ZakoBoss>();
			candleControl.Show(true);
			Destroy(gameObject);
		}
	}

	IEnumerator HeadButt(GameObject prefab, Vector3 position, float seconds = 0) {
		// A negative delay yields one frame and spawns nothing; otherwise the prefab spawns after
		// the delay and is sent at -180 with its own bulletSpeed.
		if (seconds < 0) {
			yield return null;
		} else {
			yield return new WaitForSeconds(seconds);
			GameObject gObj = Instantiate(prefab, position, transform.rotation) as GameObject;
			Bullet bullet = gObj.GetComponent<Bullet>();
			bullet.SetVelocity(-180, bullet.bulletSpeed, Vector2.zero);
		}
	}

	IEnumerator DoBullet(GameObject gObj, Vector3 position, float dir, float speed, float msWait = 0) {
		if (msWait > 0) {
			// msWait is in milliseconds, so 300 becomes a 0.3 s wait.
			yield return new WaitForSeconds(msWait * 0.001f);
		}

		GameObject shot = (gObj == bullet3Way) ?
			ObjectPool.instance.GetGameObject(gObj, position, transform.rotation) :
				Instantiate(gObj, position, transform.rotation) as GameObject;

		shot.GetComponent<Bullet>().SetVelocity(dir, speed, Vector2.zero);
	}

	/// <summary>
	/// ボスの3方向ショット
	/// </summary>
	public void Attack3Way() {
		for (int j = 0; j < 3; j++) {
			Transform pointTransform = transform.Find("Point3Way");

			// Three fans centred on the player's direction: aim minus 22, aim, and aim plus 22
			// degrees.
			float dir = character.GetAim(pointTransform.position, player.transform.position) - 22 + j * 22;
			for (int i = 0; i < 8; i++) {
				// Eight bullets per fan, with speeds from 6 to 12.3 launched 0 to 700 ms apart, so
				// each fan stretches into a line; 24 bullets per attack.
				float speed = 6 + i * 0.9f;
				float delay = 0 + i * 100;
				StartCoroutine(DoBullet(bullet3Way, pointTransform.position, dir, speed, delay));
			}
		}
	}

	/// <summary>
	/// ボスの上方向ショット
	/// </summary>
	public void AttackUpper() {
		Transform pointTransform = transform.Find("PointUpper");

		StartCoroutine(DoBullet(bulletUpper, pointTransform.position, 186, 9));
	}

	/// <summary>
	/// ボスの下方向ショット
	/// </summary>
	public void AttackUnder() {
		Vector3 pos = new Vector3(transform.position.x + 0.9f, -1.5f, -1.12f);
		character.Smoke(pos, Quaternion.AngleAxis(270, Vector3.right));
		audioControl.PlayClip(0, true);	// 着地音を鳴らす
		cameraShake.Shake(0.3f, 0.3f);	// 振動

		Transform pointTransform = transform.Find("PointUnder");

		// Three bullets at 180 degrees and speed 10, launched 0, 100 and 200 ms after the stomp.
		for (int i = 0; i < 3; i++) {
			StartCoroutine(DoBullet(bulletUnder, pointTransform.position, 180, 10, i * 100));
		}
	}

	/// <summary>
	/// 当たり判定の位置を変える
	/// </summary>
	public void WalkBack() {
		((CircleCollider2D)collider2D).center = new Vector2(0.8f, 0);
	}
}
