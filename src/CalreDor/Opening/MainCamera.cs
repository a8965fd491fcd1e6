/*
 * When the camera animation's finishing event fires, activates every object listed in gObjs.
 */
using UnityEngine;

namespace CalreDor.Opening
{
	public class MainCamera : MonoBehaviour
	{
	    public GameObject[] gObjs;

	    void OnAnimationFinish ()
		{
	        foreach (GameObject gObj in gObjs)
	            gObj.SetActive (true);
		}
	}
}
