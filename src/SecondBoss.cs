/*
 * A boss that slides in from the right until it is 10.5 units ahead of the player, then loops.
 * Every shotInterval it takes a hard barrel from ObjectPool at BarrelPoint and starts its attack
 * animation, and on the second and fourth attacks it also emits a flying enemy. Attack kicks the
 * current barrel as a lob or a grounder. Player shuriken reduce hp; at zero the boss explodes,
 * spawns emitterPrefab and blows up every Enemy.
 */
using UnityEngine;
using System.Collections;

public class SecondBoss : BossParent {

	public GameObject hardBarrelPrefab;
    public GameObject softBarrelPrefab;
	private AnimatorStateInfo currentStateInfo;
	private AnimatorStateInfo nextStateInfo;
	private GameObject player;
    private GameObject barrelObject;
	private Character character;
	private Animator animator;
	private Vector2 kickPosition;
    public Vector2[] forceLobbing;
    public Vector2[] forceGrounder;
	private int attackCount;
	private int zakoCount;
	public ZakoEmitter zakoEmitter;
	public float[] zakoDistance;


	IEnumerator Start() {
		character = GetComponent<Character>();
		animator = GetComponent<Animator>();
        player = GameObject.Find("Player");
		// Half speed for the slide-in; Update restores 1 once the ready state is reached.
		animator.speed = 0.5f;
		GameObject candle = GameObject.Find ("Candle");
		candle.GetComponent<CandleControl>().Show(true);
		candle.GetComponent<CandleControl>().bossComp = this;
		yield return new WaitForSeconds(character.shotDelay);
		// The boss only joins the Enemies layer after shotDelay.
		gameObject.layer = LayerMask.NameToLayer("Enemies");
		attackCount = zakoCount = 0;
		while(character.shotEnable){
			// attackCount 1 and 3 are the second and fourth barrels, so zakoDistance needs at
			// least two entries.
			if (attackCount == 1 || attackCount == 3) {
				GameObject zakoObj = zakoEmitter.Emit(zakoCount);
				zakoObj.GetComponent<FlyingEnemy>().distance = zakoDistance[zakoCount];
				zakoCount ++;
			}
			Vector2 barrelPosition = transform.FindChild("BarrelPoint").position;
            barrelObject = ObjectPool.instance.GetGameObject(hardBarrelPrefab, barrelPosition, Quaternion.identity);
            // PlayerHp matches this name to explode and pool the barrel on a hit.
            barrelObject.name = "Taru_EnemyBullet";
            animator.SetBool("Attack", true);
            attackCount++;
            yield return new WaitForSeconds(character.shotInterval);
        }
    }

    void Update() {
        currentStateInfo = animator.GetCurrentAnimatorStateInfo(0);
		nextStateInfo = animator.GetNextAnimatorStateInfo(0);
		if(currentStateInfo.IsName("ready") && !animator.IsInTransition(0)){
			animator.speed = 1f;			
		}else if(currentStateInfo.IsName("attack") && !animator.IsInTransition(0)){
            // Clears the flag once the attack state is entered, so the next loop turn can set it
            // again.
            animator.SetBool("Attack", false);
        }
    }

    void FixedUpdate() {
		float diff = transform.position.x - player.transform.position.x;
		if(diff > 10.5f) {
            rigidbody2D.velocity = new Vector2(-7.5f, 0);
        } else {
			animator.SetBool ("Ready", true);
        }       
    }

    public void Attack() {
		Vector2 kickPosition = transform.FindChild("KickPoint").position;
		character.Smoke(kickPosition, Quaternion.identity);
		// Int ranges exclude the top value. The direction is 0 (a lob, one chance in three) or 1
		// to 2 (a grounder), and the power is 0 or 1 as the index into the force arrays.
		int attackDir = Random.Range(0, 3);
		int attackPower = Random.Range(0, 2);
		if(attackDir == 0) {//ロビングの場合
            Vector2 p = barrelObject.transform.position;
            ObjectPool.instance.ReleaseGameObject(barrelObject);
            // A lob swaps the hard barrel for a soft one at the same spot, under the same name.
            barrelObject = ObjectPool.instance.GetGameObject(softBarrelPrefab, p, Quaternion.identity);
            barrelObject.name = "Taru_EnemyBullet";
            barrelObject.GetComponent<Barrel>().grounded = true;
            barrelObject.rigidbody2D.AddForceAtPosition(forceLobbing[attackPower], kickPosition);
        } else {//グラウンダーの場合
            barrelObject.rigidbody2D.AddForce(forceGrounder[attackPower]);
		}
	}

    void OnTriggerEnter2D(Collider2D c) {
        LayerMask layer = c.gameObject.layer;
        if (LayerMask.LayerToName(layer) == "Bullet(Player)") {
            Shuriken tmp = c.transform.GetComponent<Shuriken>();
            hp -= tmp.power;
            ObjectPool.instance.ReleaseGameObject(c.gameObject);
            if (hp <= 0) {
				GameObject explode = character.Explode(transform, new Vector3(0, 1, 0), 0);
				ParticleParentControl particleParent = explode.GetComponent<ParticleParentControl>();
				particleParent.endHandler += EndExplode;
                gameObject.SetActive(false);
				Instantiate(emitterPrefab, transform.position, Quaternion.identity);
				// Every Enemy object is exploded with its audio silenced and then destroyed.
				Enemy[] enemies = GameObject.FindObjectsOfType<Enemy>();
				foreach(Enemy enemy in enemies){
					GameObject obj = enemy.gameObject;
					GameObject explodePrefab = obj.GetComponent<Character>().Explode(obj.transform, Vector3.zero, 0);
					explodePrefab.GetComponent<AudioSource>().volume = 0f;
					Destroy(obj);
				}
            } else {
                StartCoroutine(ChangeMaterial());
                character.Spark(c.transform.position);
            }
        }
    }

	/// <summary>
	/// Clearing shotEnable ends the barrel loop, which checks it on each turn. Win then plays after
	/// 1 s, and the game-over window shows after another 1 s.
	/// </summary>
	public override void Win(){
		character.shotEnable = false;
		StartCoroutine(WinCoroutine());
	}

	private IEnumerator WinCoroutine(){
		yield return new WaitForSeconds(1f);
		animator.SetBool ("Win", true);
		yield return new WaitForSeconds(1f);
		FindObjectOfType<StageControl>().ShowGameOverWindow();
	}

	private void SlidingSmoke(){
		// Smoke appears at a fixed ground height only while the boss is in or entering the ready
		// state.
		if (currentStateInfo.IsName("ready") || nextStateInfo.IsName("ready")) {
			Vector3 fixedVec = new Vector3(transform.position.x, -1.5f, -0.3f);
			character.Smoke(fixedVec, Quaternion.AngleAxis(270f, Vector3.right));
		}
	}
}
