using UnityEngine;

/// <summary>
/// Best distances of one challenge run, highest first.
/// </summary>
[System.Serializable]
public class ChallengeRunData {
	public int[] bestRecord = new int[3];
}
