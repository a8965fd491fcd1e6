/*
 * Lasts as long as its audio clip: one second before the end it fades the animObjs animators and
 * the matObjs materials, and at the end it destroys itself, which sends WarningFinished to the
 * StageController object.
 */
using UnityEngine;
using System.Collections;

public class Warning : MonoBehaviour {
		public GameObject[] animObjs;
		public GameObject[] matObjs;

		// Use this for initialization
		void Start () {
				AudioSource audioSource = this.gameObject.GetComponent< AudioSource > ();

				Invoke ("FadeOut", audioSource.clip.length - 1.0f);
				Destroy (this.gameObject, audioSource.clip.length);
		}
	
		// Update is called once per frame
		void Update () {
		
		}

		void OnDestroy()
		{
				Debug.Log("Warning Destoryed.");
				GameObject.Find ("StageController").SendMessage ("WarningFinished");
		}

		private void FadeOut()
		{
				foreach(GameObject animObj in animObjs) {
						Animator animator = animObj.GetComponent< Animator>();
						animator.SetBool ("FadeOut", true);
				}
				foreach(GameObject matObj in matObjs) {
						StartCoroutine("FadeOutMaterial", matObj.renderer.material);
				}
		}

		private IEnumerator FadeOutMaterial(Material mat)
		{
				// Ten steps 0.05 seconds apart each subtract a tenth of the starting alpha,
				// reaching zero in about half a second.
				float reduce = mat.color.a / 10.0f;
				for(int i = 0; i < 10; ++i) {
						Color color = mat.color;
						mat.color = new Color(color.r, color.g, color.b, color.a - reduce);
						yield return new WaitForSeconds(0.05f);
				}
		}
}
