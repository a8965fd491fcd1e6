using UnityEngine;

public class Kama {
	/// <summary>
	/// Each colour of kama draws from its own prize table in LuckySlot.
	/// </summary>
	public enum KamaColor {
		Blue,
		Red,
		Gold,
	}
}
