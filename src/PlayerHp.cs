/*
 * Holds the player's hp and reacts to hostile triggers. Enemy bullets, missiles and obstacles cost
 * their power unless muteki, followed by a blinking material run that blocks further hits until it
 * ends. Update publishes hp to DebugStatus and ends the game at 0. PlayerControl also calls
 * DecreaseHp and ChangeMaterial for falls.
 */
using UnityEngine;
using System.Collections;

public class PlayerHp : MonoBehaviour {

	public GameObject explode;//自分が死ぬときに出るエフェクト
	public Material[] materials;//アニメーション（点滅）が入ってるMaterial
	public int damageLength;//点滅の長さ
    public GameObject playerModel;
    private Renderer[] renderers;
	private bool isDamaging;
    private StageControl stageControl;//ステージコントロールで使われる
    private Character character;//クラスCharacterで使われる
	private AudioControl audioControl;//クラスAudioControlで使われる
	private SushiControl sushiControl;
	private DebugStatus debugStatus;
	public int hp = 10;
	public int maxHp = 10;//最大HP
	public bool muteki;//自分が無敵モードかどうかの状態


    void Start() {
        renderers = playerModel.GetComponentsInChildren<Renderer>();
		stageControl = FindObjectOfType<StageControl>();
		character = GetComponent<Character>();
		audioControl = GetComponent<AudioControl>();
		sushiControl = FindObjectOfType<SushiControl>();
		debugStatus = FindObjectOfType<DebugStatus>();
	}

	void Update(){
		if (debugStatus) {
			debugStatus.strHp = hp.ToString() + " / " + maxHp.ToString();
		}
        // Deactivating the object also stops its Update, so the game-over steps run once.
        if (hp <= 0) {
			GetComponent<PlayerControl>().maxWalkSpeed = 0;
           	stageControl.maxMoveSpeed = 0;
            character.Explode (transform, Vector3.zero, 0);
			gameObject.SetActive(false);
			//  ゲームオーバーのテキストと画像を表示
            stageControl.ShowGameOver(transform.position);
		}
	}

    void OnTriggerEnter2D(Collider2D c) {
        LayerMask layer = c.gameObject.layer;
		if(!isDamaging){
			//敵の弾に当たったら
	        if (LayerMask.LayerToName(layer) == "Bullet(Enemy)" || LayerMask.LayerToName(layer) == "Missile") {
	            // In muteki, isDamaging stays false, so nothing blinks and every hit is still
	            // handled.
	            isDamaging = !muteki;
                Bullet tmp = c.transform.GetComponent<Bullet>();
				if(!muteki) {
	                StartCoroutine(ChangeMaterial());
	                DecreaseHp(tmp.power);
				}
				// Effects depend on the projectile's name. Some projectiles explode at their own
				// spot, the headbutt and the missile explode at the player, the upper attack uses
				// the player's explosion variant 1, and the rest only spark.
				if (c.gameObject.name == "Taru_EnemyBullet" || c.gameObject.name == "Zako_A_HeadButt(Clone)") {
	                c.gameObject.GetComponent<Character>().Explode(c.gameObject.transform, Vector3.zero, 0);
                } else if (c.gameObject.name == "Boss_HeadButt(Clone)" || c.gameObject.name == "Missile(Clone)") {
					character.Spark(transform.position);
					c.gameObject.GetComponent<Character>().Explode(transform, Vector3.zero, 0);
				} else if (c.gameObject.name == "Boss_Attack_Upper(Clone)") {
					character.Explode(c.transform, Vector3.zero, 1);
                } else if (c.gameObject.name == "Boss_Attack_Under(Clone)" || c.gameObject.name == "EnemyShuriken(Clone)") {
					character.Spark(transform.position);
				} else {
	                character.Spark(transform.position);
	                c.gameObject.GetComponent<Character>().Explode(c.transform, Vector3.zero, 0);
	            }
                
                // Pooled projectile names are returned to ObjectPool rather than destroyed.
                if (c.gameObject.name == "EnemyBullet(Clone)" || c.gameObject.name == "Taru_EnemyBullet" || c.gameObject.name == "EnemyShuriken(Clone)") {
                    ObjectPool.instance.ReleaseGameObject(c.gameObject);
                } else if(c.gameObject.name != "Boss_HeadButt(Clone)" || c.gameObject.name == "Missile(Clone)"){
                    Destroy(c.gameObject);
                }
				if(!muteki) {
					audioControl.PlayClip(2, false);
				}else{
					audioControl.PlayClip(3, false);
				}
			}else if (!isDamaging && LayerMask.LayerToName(layer) == "Obstacles") {
				isDamaging = !muteki;
	            Obstacles tmp = c.transform.GetComponent<Obstacles>();
				if(!muteki) {
		            StartCoroutine(ChangeMaterial());
		            DecreaseHp(tmp.power);
				}
				character.Spark(transform.position);
				if(!muteki) {
					audioControl.PlayClip(2, false);
				}else{
					audioControl.PlayClip(3, false);
				}
			}
		}
    }
	
	    /// <summary>
	    /// Each of the damageLength cycles shows materials[1] and then materials[0] for 0.05 s
	    /// each, so 10 cycles blink for 1 s. Only afterwards can OnTriggerEnter2D take another hit.
	    /// </summary>
	    public IEnumerator ChangeMaterial() {
        for (int i = 0; i < damageLength; i++) {
            foreach (Renderer rend in renderers) {
                rend.material = materials[1];
            }
			yield return new WaitForSeconds(0.05f);
            foreach (Renderer rend in renderers) {
                rend.material = materials[0];
            }
			yield return new WaitForSeconds(0.05f);
        }
		isDamaging = false;
    }
	

    public void RecoverHp(int point) {
        // Clamped to maxHp: hp 9 plus 3 with maxHp 10 gives 10.
        hp = (hp + point) > maxHp ? maxHp : (hp + point);
    }

    public void DecreaseHp(int point) {
        // Clamped at 0. Every call also removes a sushi, even when hp was already 0.
        hp -= point;
        if (hp < 0) {
            hp = 0;
        }
        sushiControl.RemoveSushi();
    }
}
