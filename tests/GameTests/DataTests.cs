/*
 * Checks how DataCarrier saves, clears and fills its slots. Mark changes one field in each of six
 * categories, and Marked reports which of those changes a carrier still holds. Comparing the two
 * after Restart therefore shows exactly what StoreData or ClearData wrote. Other tests cover item
 * counts capped at nine, skills that are added only once, and a later carrier giving way to the
 * first.
 */
using UnityEngine;
using Xunit;
using CalreDor.Common;
using Cat = DataCarrier.Category;

public class DataTests : GameTest
{
	// One change in every category.
	static void Mark (DataCarrier d)
	{
		d.luckyCoin = 7;
		d.stageData[3].star[2] = true;
		d.skillSlots[1] = Skill.Type.Magnet;
		d.itemSlot[98] = 4;
		d.playBGM = false;
		d.challengeRunData[0].bestRecord[2] = 50;
	}

	// The categories whose change a carrier holds.
	static Cat Marked (DataCarrier d)
	{
		Cat c = Cat.None;
		if (d.luckyCoin == 7) c |= Cat.PlayerData;
		if (d.stageData[3].star[2]) c |= Cat.StageData;
		if (d.skillSlots[1] == Skill.Type.Magnet) c |= Cat.SkillData;
		if (d.itemSlot[98] == 4) c |= Cat.ItemData;
		if (!d.playBGM) c |= Cat.AudioData;
		if (d.challengeRunData[0].bestRecord[2] == 50) c |= Cat.ChallengeRun;
		return c;
	}

	[Theory]
	[InlineData(Cat.PlayerData)]
	[InlineData(Cat.StageData)]
	[InlineData(Cat.SkillData)]
	[InlineData(Cat.ItemData)]
	[InlineData(Cat.AudioData)]
	[InlineData(Cat.ChallengeRun)]
	public void StoreDataSavesOnlyItsCategory (Cat category)
	{
		DataCarrier d = MakeDataCarrier();
		Mark(d);
		d.StoreData(category);
		// Restart drops whatever was not saved, so only the mark of the stored category survives.
		Restart();
		Assert.Equal(category, Marked(MakeDataCarrier()));
		AssertNoErrors();
	}

	[Fact]
	public void ClearDataWipesEverythingAndActivate ()
	{
		DataCarrier d = MakeDataCarrier();
		Mark(d);
		d.StoreData((Cat)63);
		PlayerPrefs.SetInt("Activate", 3);
		// ClearData resets memory at once as well as every saved key, Activate included.
		d.ClearData();
		Assert.Equal(Cat.None, Marked(d));
		Restart();
		d = MakeDataCarrier();
		Assert.Equal(Cat.None, Marked(d));
		Assert.False(PlayerPrefs.HasKey("Activate"));
		// Cleared data opens only the first stage and the first skill slot, with sound on.
		Assert.True(d.stageData[0].canSelect && !d.stageData[1].canSelect && d.playSound);
		Assert.Equal(new[] { Skill.Type.None, Skill.Type.Locking, Skill.Type.Locking, Skill.Type.Locking }, d.skillSlots);
		AssertNoErrors();
	}

	[Fact]
	public void AddItemCountsToNineThenOpensLockedSlots ()
	{
		DataCarrier d = MakeDataCarrier();
		// Item 4 counts in itemSlot[3], and each of the first nine additions returns false.
		for (int i = 0; i < 9; i++)
			Assert.False(d.AddItem(4));
		Assert.Equal(9, d.itemSlot[3]);
		// Past nine, each addition opens the next locked skill slot and returns true. Once all are
		// open it returns false and the count stays at 9.
		for (int slot = 1; slot < 4; slot++) {
			Assert.True(d.AddItem(4));
			Assert.Equal(Skill.Type.None, d.skillSlots[slot]);
		}
		Assert.False(d.AddItem(4));
		Assert.Equal(9, d.itemSlot[3]);
		AssertNoErrors();
	}

	[Fact]
	public void AddSkillPutsASkillInOnce ()
	{
		DataCarrier d = MakeDataCarrier();
		d.AddSkill(Skill.Type.Bunshin);
		d.AddSkill(Skill.Type.Magnet);
		// A repeated skill is not added twice, so the third entry stays None.
		d.AddSkill(Skill.Type.Bunshin);
		Assert.Equal(new[] { Skill.Type.Bunshin, Skill.Type.Magnet, Skill.Type.None }, d.skillCollection[0..3]);
		Assert.Equal((1 << 9) | (1 << 5), d.GetSkillCollectionFlag());
		AssertNoErrors();
	}

	[Fact]
	public void ASecondDataCarrierGoes ()
	{
		EngineHost.RegisterScene("A", () => MakeDataCarrier());
		EngineHost.RegisterScene("B", () => MakeDataCarrier());
		EngineHost.LoadScene("A");
		DataCarrier first = Object.FindObjectOfType<DataCarrier>();
		EngineHost.LoadScene("B");
		// After one Step only the first carrier is left.
		EngineHost.Step();
		Assert.Single(Object.FindObjectsOfType<DataCarrier>());
		Assert.Same(first, Object.FindObjectOfType<DataCarrier>());
		AssertNoErrors();
	}
}
