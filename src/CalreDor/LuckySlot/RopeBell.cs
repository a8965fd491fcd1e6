/*
 * Handles a click on the rope bell. It plays and fades a sound, sets any tutorial's flag, zooms
 * the camera in, spawns the coin-throw object and starts the bell's exit animation, whose
 * finishing event destroys the bell.
 */
using UnityEngine;

namespace CalreDor.LuckySlot
{
	public class RopeBell : MonoBehaviour
	{
    
		public GameObject throwCoinsPrefab;
    
		private Animator anim;
    
		void Start ()
		{
			anim = GetComponent<Animator> ();
		}
    
		void OnMouseDown ()
		{
			AudioControl audioControl = GetComponent<AudioControl> ();
			audioControl.PlayClip (0, true);
			StartCoroutine (audioControl.FadeOut (1.75f));
        
			CalreDor.Tutorial.TutorialManager manager = FindObjectOfType<CalreDor.Tutorial.TutorialManager> ();
			if (manager)
				manager.SetFlag ();
        
			Camera.main.GetComponent<MainCamera> ().ZoomIn ();
			GameObject gObj = (GameObject)Instantiate (throwCoinsPrefab, new Vector3 (0, 1, -5), Quaternion.Euler (335, 0, 0));
			gObj.name = "Throw_Coins";
        
			DisappearRopeBell ();
		}
    
		public void DisappearRopeBell ()
		{
			// Turning the collider off stops further clicks from starting a second throw while the
			// exit animation plays.
			collider2D.enabled = false;
			anim.SetBool ("Click", true);
		}
    
		void OnAnimationFinish ()
		{
			Destroy (gameObject);
		}
	}
}
