/*
 * Serializable row of per-emitter delays for one minion head-butt wave; a negative value makes
 * Boss skip that emitter.
 */
using UnityEngine;

[System.Serializable]
public class HeadButtData {
	public float[] seconds;
}
