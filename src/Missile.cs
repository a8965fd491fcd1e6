/*
 * A homing missile that flies along its local up axis. It steers first toward the object named
 * "PointDummy" and, once attackTime has passed, toward the player. Start copies one randomly
 * chosen pattern into its fields, Update turns and moves it each frame, and a coroutine leaves
 * smoke behind it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MissilePattern{
	public float attackTime;
	public float speed;
	public float dummyAccuracy;
	public float playerAccuracy;
}

public class Missile : MonoBehaviour {
	public Transform player;
	public Transform dummy;
	public GameObject smokePrefab;
	public float smokeInterval;
	private float attackTime;
	private float speed;
	private float playerAccuracy;
	private Transform target;
	private float timer;
	private float accuracy;
	private bool search;
	private bool lockOn;
	public MissilePattern[] pattern;
	
	void Start () {
		search = true;
		lockOn = false;
		dummy = GameObject.Find("PointDummy").transform;
		target = dummy;
		timer = 0;
		// Random.Range with ints excludes the upper bound, so any entry of pattern can be picked.
		int num = Random.Range(0, pattern.Length);
		attackTime = pattern[num].attackTime;
		speed = pattern[num].speed;
		accuracy = pattern[num].dummyAccuracy;
		playerAccuracy = pattern[num].playerAccuracy;

		StartCoroutine(Smoke());
	}
	
	void Update () {
		timer += Time.deltaTime;
		if(timer >= attackTime){
			target = player;
			accuracy = playerAccuracy;
		}
		
		if(search){
			Vector3 angle = target.position - transform.position;
			// With forward as the view axis, the up vector is aimed at the target, and Translate
			// below moves along that axis.
			Quaternion q = Quaternion.LookRotation(Vector3.forward, angle);
			transform.rotation = Quaternion.Slerp(transform.rotation, q,
				Time.deltaTime * accuracy);
			float diff = Quaternion.Angle(transform.rotation, q);
			// The missile locks on once it is within 20 degrees. After that, if its angle to the
			// target grows past 45 degrees, it stops steering and keeps its last heading.
			if(lockOn){
				if(diff > 45 && diff < 315){
					search = false;
				}
			}else{
				if(diff < 20 && diff < 340){
					lockOn = true;
				}
			}
		}
		transform.Translate(new Vector3(0.0f, speed*Time.deltaTime, 0.0f));
	}
	
	IEnumerator Smoke(){
		while(true){
			Instantiate(smokePrefab,transform.position, Quaternion.identity);
			yield return new WaitForSeconds(smokeInterval);
		}
	}
}
