/*
 * Integration tests for whole stage runs, built on the StageTest fixture. Each test first sets
 * fixture fields such as data, goalX, groundEnd, stageNumber or the extra scene-building callback,
 * and only then calls Load. It then advances simulated time with EngineHost.Run, Step or Until,
 * and asserts on the components that are found. Tests that check stored progress call Restart and
 * then MakeDataCarrier, so they read back what the run saved rather than live objects. Every test
 * ends with AssertNoErrors.
 */
using System.Linq;
using CalreDor.Common;
using UnityEngine;
using Xunit;

public class StageTests : StageTest
{
	[Fact]
	public void RunReachesGoalAndSavesResult ()
	{
		// Starting money is 5. The asserts below expect it unchanged in both the result window and
		// the saved carrier, while luckyCoin ends at 2.
		data.money = 5;
		goalX = 36;
		extra = () => {
			Item("Coin", 10, ItemControl.Type.Coin, 20);
			Item("Coin", 20, ItemControl.Type.Coin, 20);
			Box(30, 7);
		};
		Load();
		EngineHost.Run(12);
		Congratulation window = Find<Congratulation>();
		// Three star clones under the Congratulation window means all three stars were earned.
		Assert.Equal(3, window.GetComponentsInChildren<Transform>().Count(t => t.name == "Star(Clone)"));
		Assert.Equal(new[] { 5, 2 }, new[] { window.money, window.luckyCoin });
		// Clearing this stage points the next-stage button at Stage_2, and the GUI object is
		// expected to be gone once the result window is up.
		Assert.Equal("Stage_2", GameObject.Find("nextstage_botton").GetComponent<NextScene>().sceneName);
		Assert.Null(GameObject.Find("GUI"));
		// Values after this point come from a fresh carrier built after Restart, so they show what
		// the run stored.
		Restart();
		DataCarrier saved = MakeDataCarrier();
		// In order: money 5, luckyCoin 2, next stage 2, stage 1 cleared once, and item slot 6
		// holding 1.
		Assert.Equal(new[] { 5, 2, 2, 1, 1 }, new[] { saved.money, saved.luckyCoin, saved.nextStageNumber, saved.stageData[0].clearCount, saved.itemSlot[6] });
		Assert.True(saved.stageData[1].canSelect);
		Assert.All(saved.stageData[0].star, Assert.True);
		AssertNoErrors();
	}

	[Fact]
	public void FallEndsRunAndGameOverRetries ()
	{
		stageNumber = 2;
		// With the ground ending at x 20, the player falls off within the 9 seconds run below.
		groundEnd = 20;
		Load("Stage_2");
		GameObject player = GameObject.Find("Player");
		EngineHost.Run(9);
		Assert.False(player.activeSelf);
		GameOver window = Find<GameOver>();
		// Progress is the player's x divided by goalX, and NinjaMark sits at 10 times that. For
		// example, a stop at x 12 with goalX 36 gives progress 0.3333 and the mark at 3.333.
		Assert.Equal(player.transform.position.x / goalX, window.progress, 4);
		Assert.Equal(10 * window.progress, GameObject.Find("NinjaMark").transform.position.x, 4);
		// Failing stage 2 leaves the stored NextStageNumber at 2.
		Assert.Equal(2, PlayerPrefs.GetInt("NextStageNumber"));
		EngineHost.ClickObject(window.retryButtonObject);
		Assert.Equal("Stage_2", Application.loadedLevelName);
		Assert.Null(Find<GameOver>());
		Assert.NotNull(GameObject.Find("Player"));
		AssertNoErrors();
	}

	[Fact]
	public void RetryTappedWhereTheGuiCameraShowsItReloadsTheStage ()
	{
		groundEnd = 20;
		// The GameOver window is moved to y 50, where the GUI camera looks with depth 1. The click
		// is computed through that camera's projection, so the retry button must be hit through
		// the GUI camera, not the main one.
		gameOver.transform.position = new Vector3(0, 50, 0);
		extra = () => Make("GUICamera", 0, 50).AddComponent<Camera>().depth = 1;
		Load();
		EngineHost.Run(9);
		Camera gui = GameObject.Find("GUICamera").GetComponent<Camera>();
		EngineHost.Click(gui.WorldToScreenPoint(Find<GameOver>().retryButtonObject.transform.position));
		Assert.Null(Find<GameOver>());
		Assert.NotNull(GameObject.Find("Player"));
		AssertNoErrors();
	}

	[Fact]
	public void HitUnderMutekiLeavesLaterHitsToHurt ()
	{
		extra = () => {
			// Two spikes on layer 13: the first is passed while muteki is on, so hp stays 10; the
			// second is met with muteki off and takes hp to 9.
			foreach (float x in new[] { 6f, 16f }) {
				GameObject toge = Make("Toge", x);
				toge.layer = 13;
				Trigger(toge, 1, 1);
				toge.AddComponent<Animator>();
				toge.AddComponent<Obstacles>();
			}
		};
		Load();
		PlayerHp hp = Find<PlayerHp>();
		hp.muteki = true;
		Until(() => hp.transform.position.x > 8);
		Assert.Equal(10, hp.hp);
		hp.muteki = false;
		Until(() => hp.transform.position.x > 18);
		Assert.Equal(9, hp.hp);
		AssertNoErrors();
	}

	[Fact]
	public void ScoreCountsStarsAndExchangesMoney ()
	{
		extra = () => {
			Item("Coin", 30, ItemControl.Type.Coin, 4);
			Item("Coin", 40, ItemControl.Type.Coin, 1);
			Item("Sushi_1", 50, ItemControl.Type.Sushi, 3);
			Box(60, 7);
			Box(70, 8);
		};
		Load();
		EngineHost.Step();
		Score score = Find<Score>();
		PlayerHp hp = Find<PlayerHp>();
		bool[] star;
		// Points 4, items 3 and hp 8 give the first two stars. After setting stageMoney 3, adding
		// 5 items and dropping hp to 7, only the third star is expected.
		score.AddPoint(4);
		score.AddItem(3);
		hp.hp = 8;
		score.GetStar(out star);
		Assert.Equal(new[] { true, true, false }, star);
		score.stageMoney = 3;
		score.AddItem(5);
		hp.hp = 7;
		score.GetStar(out star);
		Assert.Equal(new[] { false, false, true }, star);
		// Exchange at rate 500: 1234 holds two whole 500s, so money keeps the remainder 234 and
		// coins go from 1 to 3.
		int money = 1234, coins = 1;
		score.exchangeRate = 500;
		score.ExchangeMoney(ref money, ref coins);
		Assert.Equal(new[] { 234, 3 }, new[] { money, coins });
		AssertNoErrors();
	}

	/// <summary>
	/// Row 1: a first clear of stage 5 opens stage 6 and the first bonus stage. Row 2: with stage 6
	/// already open, the bonus stays closed. Row 3: stage 10 leads to 02_MapSelection with next
	/// number 1 and shows FinalImage. Row 4: bonus stage 1 offers Stage_6 and leaves the bonus flag
	/// false.
	/// </summary>
	[Theory]
	[InlineData("Stage_", 5, false, "Stage_6", 6, true)]
	[InlineData("Stage_", 5, true, "Stage_6", 6, false)]
	[InlineData("Stage_", 10, false, "02_MapSelection", 1, false)]
	[InlineData("BonusStage_", 1, false, "Stage_6", 6, false)]
	public void ClearUnlocksTheNextStage (string prefix, int number, bool sixOpen, string next, int nextNumber, bool bonusOpen)
	{
		data.stageNamePrefix = prefix;
		data.stageData[5].canSelect = sixOpen;
		data.bonusStageData[0].canSelect = prefix == "BonusStage_";
		stageNumber = number;
		// A goal at x 2 is reached well inside the 6 seconds run.
		goalX = 2;
		Load(prefix + number);
		EngineHost.Run(6);
		Assert.Equal(next, GameObject.Find("nextstage_botton").GetComponent<NextScene>().sceneName);
		Assert.Equal(number == 10, GameObject.Find("FinalImage(Clone)") != null);
		Restart();
		DataCarrier saved = MakeDataCarrier();
		// The saved prefix is back to Stage_ in every row, even after a bonus stage.
		Assert.Equal("Stage_", saved.stageNamePrefix);
		Assert.Equal(nextNumber, saved.nextStageNumber);
		Assert.Equal(bonusOpen, saved.bonusStageData[0].canSelect);
		Assert.Equal(number == 5 || sixOpen, saved.stageData[5].canSelect);
		// The clear count is read from the array matching the played prefix, at index number minus
		// 1.
		Assert.Equal(1, (prefix == "Stage_" ? saved.stageData : saved.bonusStageData)[number - 1].clearCount);
		AssertNoErrors();
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void SkillSlotsSetThePlayerUp (bool all)
	{
		if (all)
			data.skillSlots = Enumerable.Range(1, 9).Select(i => (Skill.Type)i).ToArray();
		Load();
		// GameObject.Find skips inactive objects, so Magnet is fetched before the Step that may
		// deactivate it.
		GameObject magnet = GameObject.Find("Magnet");
		EngineHost.Step();
		PlayerControl p = Find<PlayerControl>();
		GameObject option = p.transform.Find("Option").gameObject;
		object[] got = { p.maxJumps, p.musasabiEnable, p.GetComponent<Character>().shotInterval, p.migawari, magnet.activeSelf, p.shurikenNumber,
			p.maxWalkSpeed, Find<StageControl>().maxMoveSpeed, p.trailRenderer.enabled, p.transform.Find("SlashingAttack").gameObject.activeSelf, option.activeSelf };
		// Without skills: one jump, shot interval 0.2, one shuriken and speed 8. With all skills:
		// two jumps, 0.1, three shurikens and speed 12 for both player and stage, with the trail,
		// slash and option on.
		Assert.Equal(all ? new object[] { 2, true, 0.1f, true, true, 3, 12f, 12f, true, true, true }
			: new object[] { 1, false, 0.2f, false, false, 1, 8f, 8f, false, false, false }, got);
		if (all)
			Assert.Equal(new object[] { 0.1f, 3 }, new object[] { option.GetComponent<Character>().shotInterval, option.GetComponent<OptionControl>().shurikenNumber });
		AssertNoErrors();
	}

	[Fact]
	public void JumpsStopAtTheLimitAndMusasabiGlides ()
	{
		data.skillSlots[0] = Skill.Type.TwoStepJump;
		data.skillSlots[1] = Skill.Type.Musasabi;
		extra = () => Trigger(Make("EnforceJump", 20), 1, 40).gameObject.AddComponent<EnforceJump>();
		Load();
		EngineHost.Run(0.5f);
		GameObject player = GameObject.Find("Player");
		Animator anim = GameObject.Find("Model").GetComponent<Animator>();
		// Three presses, where the second is held 2.5 s so that Jump2 and Musasabi are both set
		// and the player is above y 2.
		for (int i = 0; i < 3; i++) {
			EngineHost.KeyDown("space");
			EngineHost.Run(i == 1 ? 2.5f : 0.1f);
			if (i == 1) {
				Assert.True(anim.GetBool("Jump2") && anim.GetBool("Musasabi"));
				Assert.True(player.transform.position.y > 2);
			}
			EngineHost.KeyUp("space");
			EngineHost.Step();
		}
		// After the last release the glide is off, and the player's audio is expected to have
		// played three times.
		Assert.False(anim.GetBool("Musasabi"));
		Assert.Equal(3, player.audio.playCount);
		AssertNoErrors();
	}

	[Fact]
	public void LeftEdgeEndsRunOfBlockedPlayer ()
	{
		extra = () => {
			// The wall at x 10 blocks the player, so the run ends while hp is still 10; being
			// blocked, not damage, ends it.
			GameObject wall = Make("Wall", 10);
			wall.layer = 13;
			wall.AddComponent<BoxCollider2D>().size = new Vector2(1, 4);
			wall.AddComponent<Animator>();
			wall.AddComponent<Obstacles>();
		};
		Load();
		PlayerHp hp = Find<PlayerHp>();
		EngineHost.Run(4);
		Assert.False(hp.gameObject.activeSelf);
		Assert.Equal(10, hp.hp);
		Assert.NotNull(Find<GameOver>());
		AssertNoErrors();
	}

	[Fact]
	public void ClearedStageEndsAtTheWarningWithoutBoss ()
	{
		// A clear count of 1 marks the stage as already cleared. The run is then expected to
		// finish at the Warning trigger, removing the boss emitter and showing Congratulation.
		data.stageData[0].clearCount = 1;
		extra = () => {
			StageControl stage = Find<StageControl>();
			stage.warningObject = Trigger(Make("Warning", 10), 1, 20).gameObject;
			stage.bossEmitterObject = Trigger(Make("BossEmitter", 20), 1, 20).gameObject;
			stage.goalObject = GameObject.Find("Goal");
		};
		Load();
		EngineHost.Run(3);
		Assert.Null(GameObject.Find("BossEmitter"));
		Assert.Null(Find<Warning>());
		Assert.NotNull(Find<Congratulation>());
		AssertNoErrors();
	}

	[Theory]
	[InlineData(false, 7)]
	[InlineData(true, 10)]
	public void MigawariOrMutekiRespawnsAfterAFall (bool muteki, int hp)
	{
		if (!muteki)
			data.skillSlots[0] = Skill.Type.Migawari;
		// The ground ends at x 10, and a second ground spans x 20 to 100 with its centre at y
		// -1.5. The player must land back on it near y -0.5 without a GameOver.
		groundEnd = 10;
		extra = () => {
			GameObject ground = Make("Ground", 60, -1.5f);
			ground.layer = 8;
			ground.AddComponent<BoxCollider2D>().size = new Vector2(80, 1);
		};
		Load();
		PlayerControl p = Find<PlayerControl>();
		p.muteki = muteki;
		EngineHost.Run(5);
		// Migawari costs hp, 10 down to 7, while muteki respawns with hp still at 10.
		Assert.Equal(hp, p.playerHp.hp);
		Assert.InRange(p.transform.position.y, -0.6f, -0.4f);
		Assert.Null(Find<GameOver>());
		AssertNoErrors();
	}

	[Fact]
	public void SushiFillsDisplayHitTakesOneItemsCountOnce ()
	{
		extra = () => {
			GameObject.Find("Player").AddComponent<CircleCollider2D>();	// each item meets both colliders
			Item("Coin", 5, ItemControl.Type.Coin, 3);
			Item("Sushi_2", 8, ItemControl.Type.Sushi, 1);
			Item("Sushi_3", 11, ItemControl.Type.Sushi, 1);
			GameObject toge = Make("Toge", 14);
			toge.layer = 13;
			Trigger(toge, 1, 1);
			toge.AddComponent<Animator>();
			toge.AddComponent<Obstacles>().power = 4;
		};
		Load();
		PlayerHp hp = Find<PlayerHp>();
		// One coin worth 3 and two sushi, then a spike of power 4. Hp falls only from 5 to 3, one
		// slot stays enabled, and the first two slots hold the sprites of sushi 2 and 3. The extra
		// collider checks that each item is counted once.
		hp.hp = 5;
		EngineHost.Run(2.5f);
		SushiControl sushi = Find<SushiControl>();
		Assert.Equal(3, Find<Score>().stageMoney);
		Assert.Equal(19, GameObject.Find("Coin").layer);
		Assert.Equal(3, hp.hp);
		Assert.Equal(new[] { true, false, false }, sushi.slots.Select(s => s.enabled));
		Assert.Equal(new[] { sushi.sushiSprites[2], sushi.sushiSprites[3] }, sushi.slots.Take(2).Select(s => s.sprite));
		AssertNoErrors();
	}

	[Fact]
	public void ZakoEmitterSendsEnemiesThatShurikensDestroy ()
	{
		extra = () => {
			GameObject zako = Body(EngineHost.Prefab("Zako"), 11, 1, true);
			zako.rigidbody2D.gravityScale = 0;
			Chara(zako);
			zako.AddComponent<Enemy>().hp = 2;
			GameObject e = Make("ZakoEmitter", 30);
			// The trigger is offset by -10, so it sits around x 20, ahead of the emitter at x 30.
			Trigger(e, 1, 20).center = new Vector2(-10, 0);
			ZakoEmitter z = e.AddComponent<ZakoEmitter>();
			z.zakoArray = new[] { zako, zako };
			z.interval = 0.5f;
			z.walkSpeed = -2;
			z.walkForce = -10;
			GameObject toge = Make("TogeTrigger", 5);
			Trigger(toge, 1, 20);
			toge.AddComponent<TogeTrigger>().animator = toge.AddComponent<Animator>();
		};
		Load();
		Until(() => Find<Enemy>() != null);
		Enemy first = Find<Enemy>();
		// After re-entering the trigger there is still only one enemy.
		ReEnter();
		Assert.Single(Object.FindObjectsOfType<Enemy>());
		Assert.True(GameObject.Find("TogeTrigger").GetComponent<Animator>().GetBool("Awake"));
		Assert.Equal(-2, first.walkSpeed);
		EngineHost.Run(0.1f);
		Assert.True(first.rigidbody2D.velocity.x < 0);
		EngineHost.Run(3);
		// Unity's overloaded == reports a destroyed object as null, which Assert.Null on the
		// reference would not see.
		Assert.True(first == null);
		Assert.Null(Find<Enemy>());
		Assert.Null(GameObject.Find("ZakoEmitter"));
		AssertNoErrors();
	}
}
