/*
 * A follower of the player that repeats the player's animator changes and position after delayTime
 * seconds. It also fires its own shuriken volley on its Character's interval. PlayerControl drives
 * it by starting the Set coroutines.
 */
using UnityEngine;
using System.Collections;

public class OptionControl : MonoBehaviour {
	public float delayTime;
	private float distance;
	private Animator animator;
	private Character character;
	public int shurikenNumber = 1;
    public Vector2[] shurikenDirection;


	void Start () {
		distance = 0;
		character = GetComponent<Character>();
		animator = GetComponent<Animator>();
		StartCoroutine(Shoot()); 
	}

	IEnumerator Shoot(){
		while(true) {
			yield return new WaitForSeconds(character.shotInterval);
			if(character.shotEnable){
                for (int i = 0; i < shurikenNumber; i++) {
                    // shurikenDirection needs at least shurikenNumber entries.
                    GameObject gObj = character.Shot(transform, new Vector3(0.5f, 0, 0));
                    gObj.GetComponent<Shuriken>().SetVelocity(shurikenDirection[i]);
                }
			}
		}
	}

	void Update(){
	}

	public IEnumerator SetPosition(Vector3 position){
		yield return new WaitForSeconds(delayTime);
		// While "Boss" is set, the follower keeps its own x and stores its gap to the player.
		// Otherwise it sits that gap behind the player: player 10 and follower 8 give a gap of 2,
		// so a later player x of 30 puts it at 28. Before any boss the gap is 0.
		if(animator.GetBool("Boss")){
			transform.position = 
				new Vector3(transform.position.x, position.y, position.z);
			distance = position.x - transform.position.x;
		}else{
			transform.position = 
				new Vector3(position.x - distance, position.y, position.z);
		}
	}

	public IEnumerator SetAnimatorBool(string name, bool value){
		yield return new WaitForSeconds(delayTime);
		animator.SetBool(name, value); 
	}

	public IEnumerator SetAnimatorFloat(string name, float value){
		yield return new WaitForSeconds(delayTime);
		animator.SetFloat(name, value);
	}

	public IEnumerator SetAnimatorSpeed(float speed){
		yield return new WaitForSeconds(delayTime);
		animator.speed = speed;		
	}
}
