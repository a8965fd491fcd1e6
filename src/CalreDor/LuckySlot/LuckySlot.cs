using UnityEngine;

namespace CalreDor.LuckySlot
{
	public class LuckySlot : MonoBehaviour
	{
		// Prizes of each kama: an item number, or 100 + a Skill.Type number for a skill. A prize
		// listed twice is drawn twice as often.
		public int[] bluePrizes = { 1, 1, 2, 2, 3, 3, 4, 5 };
		public int[] redPrizes = { 3, 4, 5, 6, 7, 8, 101, 103 };
		public int[] goldPrizes = { 6, 7, 8, 9, 102, 104, 105, 106, 107, 108, 109 };

		/// <summary>
		/// Draws one prize at random from the table of the kama's colour.
		/// </summary>
		public int DrawLots (Kama.KamaColor kamaColor)
		{
			int[] prizes;
			switch (kamaColor) {
			case Kama.KamaColor.Red:
				prizes = redPrizes;
				break;
			case Kama.KamaColor.Gold:
				prizes = goldPrizes;
				break;
			default:
				prizes = bluePrizes;
				break;
			}
			return prizes [Random.Range (0, prizes.Length)];
		}
	}
}
