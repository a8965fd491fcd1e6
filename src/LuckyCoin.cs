using UnityEngine;

public class LuckyCoin : MonoBehaviour {

	public Animator anim;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// The scale is reset during the GetCoin state so the coin appears at full size.
		if (anim.GetCurrentAnimatorStateInfo(0).IsName("GetCoin")) {
			this.transform.localScale = Vector3.one;
		}
	}
}
