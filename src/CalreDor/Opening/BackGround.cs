/*
 * A click on the background sets the camera Animator's "Finish" flag and activates every object in
 * gObjs.
 */
using UnityEngine;

namespace CalreDor.Opening
{
	public class BackGround : MonoBehaviour
	{
		public GameObject[] gObjs;

		void OnMouseDown ()
		{
			Camera.main.GetComponent<Animator> ().SetBool("Finish", true);
			foreach (GameObject gObj in gObjs)
				gObj.SetActive (true);
		}
	}
}
