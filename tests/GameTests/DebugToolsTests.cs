/*
 * Tests debug tools inside a stage and in the menu scenes. The stage test adds a Warning trigger,
 * coins and a Debug object through StageTest's extra hook. It then uses GUI clicks to read the
 * status, jump toward the boss, defeat it, and resume, restart or leave the stage. The menu test
 * taps debug buttons three times to grant every skill and open every stage, then times the notice
 * window.
 */
using CalreDor.Common;
using CalreDor.MapSelection;
using UnityEngine;
using Xunit;

public class DebugToolsTests : StageTest
{
	static GameObject Tapped (string name)
	{
		GameObject go = Make(name, -5, 4);
		go.AddComponent<BoxCollider2D>();
		return go;
	}

	static void Tap (string name)
	{
		for (int i = 0; i < 3; i++)
			EngineHost.ClickObject(GameObject.Find(name));
	}

	[Fact]
	public void StageDebugShowsStatusJumpsToTheBossDefeatsItAndGoesBack ()
	{
		EngineHost.RegisterScene("02_MapSelection", () => MakeCamera());
		extra = () => {
			Trigger(Make("Warning", 40), 1, 20);
			Item("Coin", 3, ItemControl.Type.Coin, 2);
			GameObject d = Make("Debug");
			d.AddComponent<DebugStatus>();
			d.AddComponent<DebugJumpToBoss>();
			d.AddComponent<DebugBackTo>();
		};
		Load();
		EngineHost.Run(1);
		DebugStatus status = Find<DebugStatus>();
		Assert.Equal(new[] { "10 / 10", "2／2" }, new[] { status.strHp, status.strStageCoin });
		GameObject player = GameObject.Find("Player");
		// The jump puts the player just short of the warning trigger at x 40, up in the air.
		Gui(850, 40);
		Assert.InRange(player.transform.position.x, 37, 37.5f);
		Assert.True(player.transform.position.y > 4);
		Until(() => Find<Warning>() != null, 2);
		Gui(850, 40);
		GameObject t = Make("Tengu", 45, 1);
		Chara(t);
		t.AddComponent<Animator>();
		TenguBoss boss = t.AddComponent<TenguBoss>();
		boss.hp = 50;
		// Once a TenguBoss exists, the same button sets its hp to 0.
		Gui(850, 40);
		Assert.Equal(0, boss.hp);
		Until(() => Find<Warning>() == null);
		// This menu pauses time. The choice at (480, 330) resumes without a reload, so the same
		// Player remains.
		Gui(850, 110);
		Assert.Equal(0f, Time.timeScale);
		Gui(480, 330);
		Assert.Equal(1f, Time.timeScale);
		Assert.Same(player, GameObject.Find("Player"));
		Gui(850, 110);
		// This choice reloads the stage: the old player is destroyed and a new one starts near x
		// 0.
		Gui(480, 280);
		Assert.True(player == null);
		Assert.InRange(GameObject.Find("Player").transform.position.x, 0, 0.5f);
		Gui(850, 110);
		// Leaving for map selection also restores a time scale of 1.
		Gui(480, 220);
		Assert.Equal("02_MapSelection", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
		AssertNoErrors();
	}

	[Fact]
	public void ThreeTapsGiveEverySkillOrOpenEveryStageAndANoticeLastsThreeSeconds ()
	{
		EngineHost.RegisterScene("03_Character", () => {
			MakeCamera();
			Tapped("SkillDebug").AddComponent<DebugSkillSlot>();
		});
		EngineHost.RegisterScene("02_MapSelection", () => {
			MenuExtrasTests.Map();
			Tapped("MapDebug").AddComponent<DebugMapSelection>();
			DebugNoticeWindow notice = Make("Notice").AddComponent<DebugNoticeWindow>();
			notice.messageFlag = true;
		});
		EngineHost.LoadScene("03_Character");
		GameObject button = GameObject.Find("SkillDebug");
		Tap("SkillDebug");
		// The button removes itself after the third tap, while the scene stays loaded.
		Assert.True(button == null);
		Assert.Equal("03_Character", Application.loadedLevelName);
		Assert.Equal((int)Skill.Type.ThreeWayShot, PlayerPrefs.GetInt("SkillSlot_3"));
		Assert.Equal((int)Skill.Type.SpeedUp, PlayerPrefs.GetInt("SkillCollection_7"));
		EngineHost.LoadScene("02_MapSelection");
		Tap("MapDebug");
		Assert.True(GameObject.Find("Stage_10/map_select_mark_Target").renderer.enabled);
		Assert.True(GameObject.Find("Stage_9/map_select_mark_Clear").renderer.enabled);
		Assert.True(GameObject.Find("BonusStage_1").collider.enabled);
		Assert.True(data.bonusStageData[0].canSelect);
		DebugNoticeWindow window = Find<DebugNoticeWindow>();
		// The notice is still up at 2.8 seconds and gone by 3.
		EngineHost.Run(2.8f);
		Assert.True(window.messageFlag);
		EngineHost.Run(0.2f);
		Assert.False(window.messageFlag);
		AssertNoErrors();
	}
}
