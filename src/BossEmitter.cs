/*
 * A one-shot boss spawner: the first time an object named "Player" enters, it waits half a second,
 * instantiates the boss named "Boss_3D", copies the shot interval to its Character and the HP and
 * attack switches to its Boss, then disables its own trigger. Because OnTriggerEnter2D is a
 * coroutine, the wait does not hold up the physics callback.
 */
using UnityEngine;
using System.Collections;

public class BossEmitter : MonoBehaviour
{
	public GameObject bossPrefab;
	public float shotInterval = 1.5f;

	public int hp = 300;
	public int maxHp = 300;

	public bool attackEnable = true;
	public bool attack3Way = true;
	public bool attackUpper = true;
	public bool attackUnder = true;
	public bool attackUnderTwice = true;
	public bool attackHeadButt1 = true;
	public bool attackHeadButt2 = true;

	private bool emitted;

	private IEnumerator OnTriggerEnter2D (Collider2D col)
	{
		if (col.gameObject.name == "Player" && !emitted) {
			emitted = true;
			yield return new WaitForSeconds (0.5f);
			GameObject obj = (GameObject)Instantiate (bossPrefab, transform.position, Quaternion.identity);
			obj.name = "Boss_3D";
			Character character = obj.GetComponent<Character> ();
			character.shotInterval = shotInterval;

			Boss boss = obj.GetComponent<Boss> ();
			// These values are set after Instantiate has already run the boss's Awake, so only the
			// boss's later callbacks such as Start see them.
			boss.hp = hp;
			boss.maxHp = maxHp;
			boss.attack3Way = attack3Way;
			boss.attackUpper = attackUpper;
			boss.attackUnder = attackUnder;
			boss.attackUnderTwice = attackUnderTwice;
			boss.attackHeadButt1 = attackHeadButt1;
			boss.attackHeadButt2 = attackHeadButt2;

			// The trigger stays enabled through the wait; emitted stops later entries from spawning
			// another boss.
			collider2D.enabled = false;
		}
	}
}
