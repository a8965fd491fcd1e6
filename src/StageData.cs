using UnityEngine;

/// <summary>
/// Progress of one stage: whether it can be selected, how often it was cleared and its three
/// stars.
/// </summary>
[System.Serializable]
public class StageData {
	public bool canSelect;
	public int clearCount;
	public bool[] star = new bool[3];
}
