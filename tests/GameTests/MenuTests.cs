/*
 * Tests the title, present, map-selection and option scenes, most of them registered as scene
 * builders with EngineHost and entered through LoadScene. Button makes a clickable object with one
 * audio clip, so a press shows up in the clip played. Each test follows one path: title to
 * present, the Activate count choosing StartButton's target, BGMSource living only in its
 * territory, the first present clearing data, stage marks and selection on the map, and option
 * toggles that mute sound or music and survive a staff roll.
 */
using UnityEngine;
using Xunit;
using CalreDor.Common;
using CalreDor.MapSelection;
using CalreDor.Opening;

public class MenuTests : GameTest
{
	static GameObject Button (string name, float x, float y, GameObject parent = null)
	{
		GameObject go = Make(name, x, y, parent);
		go.AddComponent<BoxCollider2D>();
		AddAudio(go, 1);
		return go;
	}

	[Fact]
	public void TitleSendsAFirstPlayToThePresentAfterTheClick ()
	{
		EngineHost.RegisterScene("00_Title", () => {
			MakeDataCarrier();
			GameObject start = Button("StartButton", 0, -2);
			// The start button starts inactive, and both MainCamera and BackGround are given it to
			// show.
			start.SetActive(false);
			start.AddComponent<StartButton>();
			Camera cam = MakeCamera();
			cam.gameObject.AddComponent<Animator>();
			cam.gameObject.AddComponent<MainCamera>().gObjs = new[] { start };
			GameObject bg = Make("BackGround");
			bg.transform.position = new Vector3(0, 0, 5);
			bg.AddComponent<BoxCollider2D>().size = new Vector2(20, 12);
			bg.AddComponent<BackGround>().gObjs = new[] { start };
		});
		EngineHost.RegisterScene("01_Present", () => MakeCamera());
		EngineHost.LoadScene("00_Title");
		EngineHost.Step();
		// GameObject.Find returns only active objects, so finding the button proves the finished
		// animation showed it.
		Camera.main.SendMessage("OnAnimationFinish");
		GameObject button = GameObject.Find("StartButton");
		Assert.NotNull(button);
		// A click on the background, away from the button, sets the camera animator's Finish flag.
		EngineHost.Click(new Vector3(100, 100, 0));
		Assert.True(Camera.main.GetComponent<Animator>().GetBool("Finish"));
		// The press plays the button's clip, and the scene changes between 0.4 and 0.6 seconds
		// later.
		EngineHost.ClickObject(button);
		Assert.Equal("clip", button.audio.lastPlayed.name);
		EngineHost.Run(0.4f);
		Assert.Equal("00_Title", Application.loadedLevelName);
		EngineHost.Run(0.2f);
		Assert.Equal("01_Present", Application.loadedLevelName);
		// With no Activate key beforehand, the first start goes to the present and saves the count
		// as 0.
		Assert.Equal(0, PlayerPrefs.GetInt("Activate"));
		AssertNoErrors();
	}

	[Fact]
	public void StartButtonCountsLaterPlays ()
	{
		// From a count of 1, StartButton targets map selection and raises the count to 2.
		PlayerPrefs.SetInt("Activate", 1);
		Assert.Equal("02_MapSelection", Make("Start").AddComponent<StartButton>().nextSceneName);
		Assert.Equal(2, PlayerPrefs.GetInt("Activate"));
		AssertNoErrors();
	}

	[Fact]
	public void BGMSourceKeepsOneMusicObjectInItsScenes ()
	{
		// Scenes A and B share a territory; C has no music and D has its own.
		string[] territory = { "A", "B" };
		System.Action music = () => Make("BGM").AddComponent<BGMSource>().territory = territory;
		EngineHost.RegisterScene("A", music);
		EngineHost.RegisterScene("B", music);
		EngineHost.RegisterScene("C", () => { });
		EngineHost.RegisterScene("D", () => Make("BGM").AddComponent<BGMSource>().territory = new[] { "D" });
		EngineHost.LoadScene("A");
		BGMSource first = Object.FindObjectOfType<BGMSource>();
		// Loading B builds a second BGMSource, but after a Step only the first remains.
		EngineHost.LoadScene("B");
		EngineHost.Step();
		Assert.Same(first, Object.FindObjectOfType<BGMSource>());
		Assert.Single(Object.FindObjectsOfType<BGMSource>());
		// D is outside the first source's territory, so only D's own source is left.
		EngineHost.LoadScene("D");
		EngineHost.Step();
		Assert.Equal("D", Object.FindObjectOfType<BGMSource>().territory[0]);
		// C builds no source and lies in no territory, so none remains.
		EngineHost.LoadScene("C");
		EngineHost.Step();
		Assert.Null(Object.FindObjectOfType<BGMSource>());
		AssertNoErrors();
	}

	[Fact]
	public void FirstPresentClearsDataGrantsACoinAndMovesOnAfterItsWait ()
	{
		// Saved data that the first present must clear.
		PlayerPrefs.SetInt("Money", 500);
		PlayerPrefs.SetInt("ItemSlot_0", 3);
		EngineHost.RegisterScene("01_Present", () => {
			MakeCamera();
			MakeDataCarrier();
			Make("FirstBonus").AddComponent<CalreDor.Present.FirstBonus>();
			PresentNextScene next = Make("Next").AddComponent<PresentNextScene>();
			next.waitSeconds = 3;
			next.sceneName = "02_MapSelection";
		});
		EngineHost.RegisterScene("02_MapSelection", () => { });
		EngineHost.LoadScene("01_Present");
		EngineHost.Step();
		// By the first Step, the data has been cleared and one lucky coin granted and saved.
		Assert.Equal(1, PlayerPrefs.GetInt("LuckyCoin"));
		Assert.Equal(0, PlayerPrefs.GetInt("Money"));
		Assert.False(PlayerPrefs.HasKey("ItemSlot_0"));
		// A click before the 3-second wait ends changes nothing.
		EngineHost.Click(Vector3.zero);
		Assert.Equal("01_Present", Application.loadedLevelName);
		EngineHost.Run(3f);
		// Once the wait is over, pressing space moves on.
		EngineHost.KeyDown("space");
		EngineHost.Step();
		Assert.Equal("02_MapSelection", Application.loadedLevelName);
		AssertNoErrors();
	}

	[Fact]
	public void MapMarksStagesSelectsOneAndMovesOnSaved ()
	{
		// These are set before the scene loads, so MapControl reads stage 2 as selectable and
		// stage 1 as cleared with one star.
		DataCarrier d = MakeDataCarrier();
		d.stageData[1].canSelect = true;
		d.stageData[0].star[0] = true;
		d.stageData[0].clearCount = 1;
		d.luckyCoin = 7;
		Animator[] digits = null;
		EngineHost.RegisterScene("02_MapSelection", () => {
			MakeCamera();
			GameObject coins = Make("LuckyCoinDisplay");
			digits = new[] { Make("D0", parent: coins).AddComponent<Animator>(), Make("D1", parent: coins).AddComponent<Animator>() };
			coins.AddComponent<NumberControl>().anim = digits;
			coins.AddComponent<LuckyCoinDisplay>();
			Make("BottomLeft", -7, -5);
			Make("TopRight", 7, 5);
			GameObject map = Make("Map");
			map.AddComponent<Rigidbody2D>().gravityScale = 0;
			map.AddComponent<ScrollControl>();
			MapControl control = map.AddComponent<MapControl>();
			control.stagePosition = new GameObject[10];
			for (int i = 0; i < 10; i++) {
				GameObject stage = control.stagePosition[i] = Make("Stage_" + (i + 1), i * 1.5f - 6, 0);
				stage.AddComponent<BoxCollider>().enabled = false;
				foreach (string mark in new[] { "Target", "Clear" })
					Make("map_select_mark_" + mark, parent: stage).AddComponent<SpriteRenderer>().enabled = false;
				StageButton button = stage.AddComponent<StageButton>();
				button.prefix = "Stage_";
				button.stageNumber = i + 1;
			}
			GameObject bonus = Make("BonusStage_1", 0, 3);
			bonus.AddComponent<BoxCollider>();
			bonus.AddComponent<SpriteRenderer>();
			control.bonusStagePosition = new[] { bonus };
			control.bonusMaterials = new[] { new Material(), new Material() };
			control.shurikenPrefab = EngineHost.Prefab("Star");
			control.ninjaPrefab = EngineHost.Prefab("Ninja");
			control.ninjaPrefab.tag = "Player";
			BossImageControl boss = Make("Boss").AddComponent<BossImageControl>();
			boss.stageNumber = 1;
			boss.bossRenderer = boss.gameObject.AddComponent<SpriteRenderer>();
			boss.batsuRenderer = Make("Batsu", parent: boss.gameObject).AddComponent<SpriteRenderer>();
			boss.batsuRenderer.enabled = false;
			boss.grayMaterial = new Material();
			GameObject next = Button("Next", 0, -3);
			next.AddComponent<NextScene>().sceneName = "03_Character";
			next.GetComponent<NextScene>().storeCategories[0] = DataCarrier.Category.PlayerData;
		});
		EngineHost.RegisterScene("03_Character", () => { });
		EngineHost.LoadScene("02_MapSelection");
		EngineHost.Step();
		// Stage 2, the furthest selectable stage, gets Target; the cleared stage 1 gets Clear;
		// stage 3 gets neither.
		Assert.True(GameObject.Find("Stage_2/map_select_mark_Target").renderer.enabled);
		Assert.True(GameObject.Find("Stage_1/map_select_mark_Clear").renderer.enabled);
		Assert.False(GameObject.Find("Stage_3/map_select_mark_Target").renderer.enabled);
		// A star copy sits under stage 1 for its earned star, and none sits under stage 2.
		Assert.NotNull(GameObject.Find("Stage_1/Star(Clone)"));
		Assert.Null(GameObject.Find("Stage_2/Star(Clone)"));
		Assert.False(GameObject.Find("BonusStage_1").renderer.enabled);
		Assert.True(GameObject.Find("Batsu").renderer.enabled);
		// With 7 coins, the leading digit is hidden and the last digit shows 7.
		Assert.False(digits[0].GetBool("Visible"));
		Assert.Equal(7, digits[1].GetInteger("Number"));
		GameObject ninja = GameObject.FindWithTag("Player");
		Assert.Equal(0.2f, ninja.transform.position.y, 3);
		// Stage 3 is not selectable, so nextStageNumber stays 1. Stage 2 sets it to 2 and moves
		// the ninja to that stage's x, 1 * 1.5 - 6 = -4.5.
		EngineHost.ClickObject(GameObject.Find("Stage_3"));
		Assert.Equal(1, d.nextStageNumber);
		EngineHost.ClickObject(GameObject.Find("Stage_2"));
		Assert.Equal(2, d.nextStageNumber);
		Assert.Equal(-4.5f, ninja.transform.position.x, 3);
		// Next stores PlayerData before loading, so NextStageNumber reaches PlayerPrefs.
		EngineHost.ClickObject(GameObject.Find("Next"));
		EngineHost.Run(0.5f);
		Assert.Equal("03_Character", Application.loadedLevelName);
		Assert.Equal(2, PlayerPrefs.GetInt("NextStageNumber"));
		AssertNoErrors();
	}

	static Toggle MakeToggle (string name, float x, GameObject window)
	{
		// The On and Off child renderers show the toggle's state.
		Toggle t = Button(name, x, 0, window).AddComponent<Toggle>();
		t.onRenderer = Make("On", parent: t.gameObject).AddComponent<SpriteRenderer>();
		t.offRenderer = Make("Off", parent: t.gameObject).AddComponent<SpriteRenderer>();
		return t;
	}

	static OptionWindow MakeOptions ()
	{
		OptionWindow window = Make("OptionWindow").AddComponent<OptionWindow>();
		window.sound = MakeToggle("SoundToggle", -2, window.gameObject);
		window.bgm = MakeToggle("MusicToggle", 2, window.gameObject);
		return window;
	}

	[Fact]
	public void OptionsSetMusicOffAndComeBackFromTheStaffRollOpen ()
	{
		MakeDataCarrier();
		OptionWindow window = null;
		AudioControl music = null;
		GameObject button = null;
		EngineHost.RegisterScene("Menu", () => {
			MakeCamera();
			music = AddAudio(Make("Music"), 1);
			music.isBGM = true;
			window = MakeOptions();
			Button("Staff", 0, -2, window.gameObject).AddComponent<StaffButton>().staffRollSceneName = "08_Staff";
			button = Button("OptionButton", -5, 3);
			button.AddComponent<OptionButton>().optionWindow = window.gameObject;
		});
		EngineHost.RegisterScene("08_Staff", () => Make("Roll").AddComponent<StaffRoll>());
		EngineHost.LoadScene("Menu");
		EngineHost.Step();
		// The option window starts hidden until the button shows it.
		Assert.False(window.gameObject.activeSelf);
		EngineHost.ClickObject(button);
		EngineHost.Run(0.5f);
		Assert.True(window.gameObject.activeSelf);
		EngineHost.ClickObject(GameObject.Find("MusicToggle"));
		EngineHost.Run(0.5f);
		// The default of 1 would make a missing key fail this check, so it proves that 0 was
		// saved.
		Assert.Equal(0, PlayerPrefs.GetInt("PlayBGM", 1));
		Assert.True(music.audio.mute);
		Assert.True(window.bgm.offRenderer.enabled && !window.bgm.onRenderer.enabled);
		EngineHost.ClickObject(GameObject.Find("Staff"));
		EngineHost.Run(0.5f);
		Assert.Equal("08_Staff", Application.loadedLevelName);
		// A click leaves the staff roll and returns to Menu, where the window is open again and
		// the music is still muted.
		EngineHost.Click(Vector3.zero);
		EngineHost.Step();
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.True(window.gameObject.activeSelf);
		Assert.True(music.audio.mute);
		AssertNoErrors();
	}

	[Fact]
	public void OptionTogglesMuteAndUnmuteSoundAndMusicApart ()
	{
		// The previous scene is set to 08_Staff, the case that the test above shows opening the
		// window.
		MakeDataCarrier().prevSceneName = "08_Staff";
		MakeCamera();
		OptionWindow window = MakeOptions();
		AudioControl music = AddAudio(Make("Music"), 1);
		music.isBGM = true;
		AudioControl sound = AddAudio(Make("Sound"), 1);
		EngineHost.Step();
		// Toggles are set directly and take effect on the next Step. Turning sound off mutes the
		// sound source and the toggle's own source but not the music.
		window.sound.toggle = false;
		EngineHost.Step();
		Assert.True(sound.audio.mute && window.sound.audio.mute);
		Assert.False(music.audio.mute);
		window.sound.toggle = true;
		window.bgm.toggle = false;
		EngineHost.Step();
		Assert.False(sound.audio.mute || window.sound.audio.mute);
		Assert.True(music.audio.mute);
		// Turning sound back on is saved as PlaySound 1.
		Assert.Equal(1, PlayerPrefs.GetInt("PlaySound"));
		AssertNoErrors();
	}

	[Fact]
	public void HiddenWindowFollowsSoundTurnedOffWhenShownAgain ()
	{
		MakeDataCarrier().prevSceneName = "08_Staff";
		MakeCamera();
		OptionWindow options = MakeOptions();
		GameObject window = Make("Window");
		GameObject button = Button("Staff", 0, -2, window);
		button.AddComponent<StaffButton>();
		EngineHost.Step();
		// Sound is turned off while the window is hidden, and showing the window again must still
		// bring the mute.
		window.SetActive(false);
		options.sound.toggle = false;
		EngineHost.Step();
		window.SetActive(true);
		EngineHost.ClickObject(button);
		// The muted button still plays its clip once.
		Assert.True(button.audio.mute && button.audio.playCount == 1);
		AssertNoErrors();
	}

	[Fact]
	public void StageMusicChangesAtTheWarningAndItsEnd ()
	{
		MakeDataCarrier();
		GameObject stage = Make("StageController");
		stage.AddComponent<Rigidbody2D>().gravityScale = 0;
		AudioControl music = AddAudio(stage, 3);
		music.isBGM = true;
		StageControl control = stage.AddComponent<StageControl>();
		control.warning = EngineHost.Prefab("Warning");
		// This 1.5-second warning clip sets when the stage music changes again.
		control.warning.AddComponent<AudioSource>().clip = Clip(1.5f);
		Warning warning = control.warning.AddComponent<Warning>();
		warning.animObjs = warning.matObjs = new GameObject[0];
		EngineHost.Step();
		// StartWarning switches to music clip 1 and plays it.
		control.StartWarning();
		Assert.Same(music.clips[1], stage.audio.clip);
		Assert.True(stage.audio.isPlaying);
		EngineHost.Run(1.4f);
		Assert.Same(music.clips[1], stage.audio.clip);
		// The music is still clip 1 at 1.4 seconds and has become clip 2 by 1.6, after the warning
		// clip ends.
		EngineHost.Run(0.2f);
		Assert.Same(music.clips[2], stage.audio.clip);
		AssertNoErrors();
	}
}
