using UnityEngine;

namespace CalreDor.Common {
public class Skill {
	/// <summary>
	/// The numbers are the bits of the skill flags and the NN of the skill_NN sprites. None is an
	/// empty slot, Locking a slot not yet opened.
	/// </summary>
	public enum Type {
		None = 0,
		TwoStepJump = 1,
		Musasabi = 2,
		SpeedShot = 3,
		Migawari = 4,
		Magnet = 5,
		ThreeWayShot = 6,
		SpeedUp = 7,
		SlashingAttack = 8,
		Bunshin = 9,
		Locking = 10,
	}
}

}
