/*
 * Exercises the menus' debug tools through taps and GUI clicks. These include a switch that needs
 * three taps, a data-clear panel, a debug window for invincibility and collider views, buttons
 * that change money, coins and item counts, and an entrance that copies skill slots. Each test
 * builds its objects with Make, Button and Number, then steps once so the components start. It
 * then taps and checks DataCarrier, PlayerPrefs and the renderers.
 */
using CalreDor.Common;
using CalreDor.Opening;
using UnityEngine;
using Xunit;

public class DebugTests : GameTest
{
	static void Tap (GameObject go, int times)
	{
		for (int i = 0; i < times; i++)
			EngineHost.ClickObject(go);
	}

	static GameObject Button (string name, float x, float y)
	{
		GameObject go = Make(name, x, y);
		go.AddComponent<BoxCollider2D>();
		return go;
	}

	[Fact]
	public void ThirdTapShowsDebugToolsAndDataClearResetsTheStartButton ()
	{
		MakeCamera();
		DataCarrier data = MakeDataCarrier();
		// A saved play count makes StartButton target map selection. The clear must remove the
		// count and send the button back to the present.
		PlayerPrefs.SetInt("Activate", 3);
		data.luckyCoin = 5;
		data.StoreData(DataCarrier.Category.PlayerData);
		GameObject tagged = Make("BackTo");
		tagged.tag = "Debug";
		Make("Controller").AddComponent<DebugController>();
		StartButton start = Make("start_botton", 0, -3).AddComponent<StartButton>();
		GameObject panel = Make("DataClear");
		panel.AddComponent<DebugDataClear>();
		DebugSwitch sw = Button("Switch", 0, 0).AddComponent<DebugSwitch>();
		sw.debugObjects = new[] { panel };
		EngineHost.Step();
		// Objects tagged Debug and the switch's debug objects start hidden.
		Assert.False(tagged.activeSelf || panel.activeSelf);
		Assert.Equal("02_MapSelection", start.nextSceneName);
		// Two taps do nothing; the third turns debug mode on and shows the panel.
		Tap(sw.gameObject, 2);
		Assert.False(data.debugMode || panel.activeSelf);
		Tap(sw.gameObject, 1);
		Assert.True(data.debugMode && panel.activeSelf);
		// As the asserts below show, this click wipes both saved and in-memory data and resets
		// StartButton's target.
		Gui(800, 30);
		Assert.Equal(0, data.luckyCoin);
		Assert.False(PlayerPrefs.HasKey("LuckyCoin") || PlayerPrefs.HasKey("Activate"));
		Assert.Equal("01_Present", start.nextSceneName);
		AssertNoErrors();
	}

	[Fact]
	public void DebugWindowSetsInvincibilityAndShowsTheColliders ()
	{
		MakeCamera();
		GameObject player = Make("Player", 3, 3);
		PlayerHp hp = player.AddComponent<PlayerHp>();
		PlayerControl pc = player.AddComponent<PlayerControl>();
		hp.enabled = pc.enabled = false;
		BoxCollider2D box = player.AddComponent<BoxCollider2D>();
		box.size = new Vector2(2, 1);
		box.center = new Vector2(0, 0.5f);
		GameObject enemy = Make("Enemy", -3, 3);
		enemy.transform.localScale = new Vector3(2, 1, 1);
		enemy.AddComponent<CircleCollider2D>();
		foreach (GameObject go in new[] { player, enemy }) {
			VisualCollider2D v = go.AddComponent<VisualCollider2D>();
			v.cubePrefab = EngineHost.Prefab("Cube");
			v.cylinderPrefab = EngineHost.Prefab("Cylinder");
		}
		GameObject cam = Make("VisualCollider Camera");
		Make("Debug").AddComponent<DebugWindow>();
		EngineHost.Step();
		// The collider camera stays hidden until the window's OK.
		Assert.False(cam.activeSelf);
		Transform cube = player.transform.Find("VisualBoxCollider2D");
		// The box view copies the collider's center and size, with a depth of 0.01.
		Assert.Equal(new Vector3(0, 0.5f, 0), cube.localPosition);
		Assert.Equal(new Vector3(2, 1, 0.01f), cube.localScale);
		Assert.Equal(new Vector3(1, 0.01f, 2), enemy.transform.Find("VisualCircleCollider2D").localScale);
		// Opening the window pauses time. The clicks below end with OK at (380, 285), which sets
		// both muteki flags, shows the camera and resumes time.
		Gui(850, 180);
		Assert.Equal(0f, Time.timeScale);
		Gui(380, 245);
		Gui(380, 265);
		Gui(380, 285);
		Assert.True(hp.muteki && pc.muteki && cam.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		// Cancel drops the unticked box, so the next OK keeps invincibility.
		Gui(850, 180);
		Gui(380, 245);
		Gui(580, 285);
		Assert.True(hp.muteki);
		Assert.Equal(1f, Time.timeScale);
		// Opening the window and pressing OK straight away keeps both flags set.
		Gui(850, 180);
		Gui(380, 285);
		Assert.True(hp.muteki && pc.muteki);
		AssertNoErrors();
	}

	static NumberControl Number (string name)
	{
		NumberControl n = Make(name).AddComponent<NumberControl>();
		// There are four digits. By the asserts below, index 1 shows the hundreds and index 3 the
		// ones.
		n.anim = new Animator[4];
		for (int i = 0; i < 4; i++)
			n.anim[i] = Make("Digit", 0, 0, n.gameObject).AddComponent<Animator>();
		return n;
	}

	[Fact]
	public void ChangeDataButtonsAddStepsAndResetZeroesInMemoryOnly ()
	{
		MakeCamera();
		DataCarrier data = MakeDataCarrier();
		NumberControl coins = Number("LuckyCoinNumber"), money = Number("MoneyNumber");
		Make("ChangeData").AddComponent<ChangeData>();
		ChangeDataButton hundred = Button("Hundred", -3, 0).AddComponent<ChangeDataButton>();
		hundred.type = ChangeDataButton.Type.Money;
		hundred.number = ChangeDataButton.Number.Hundred;
		ChangeDataButton one = Button("One", 3, 0).AddComponent<ChangeDataButton>();
		// Left at its default type, this button changes lucky coins.
		one.number = ChangeDataButton.Number.One;
		GameObject reset = Button("Reset", 0, 3);
		reset.AddComponent<ChangeDataReset>();
		Tap(hundred.gameObject, 2);
		Tap(one.gameObject, 1);
		Assert.Equal(200, data.money);
		Assert.Equal(1, data.luckyCoin);
		Assert.Equal(2, money.anim[1].GetInteger("Number"));
		Assert.Equal(1, coins.anim[3].GetInteger("Number"));
		// Reset zeroes money, coins and their digits in memory, but nothing is saved.
		Tap(reset, 1);
		Assert.Equal(0, data.money + data.luckyCoin);
		Assert.Equal(0, money.anim[1].GetInteger("Number"));
		Assert.False(PlayerPrefs.HasKey("Money"));
		AssertNoErrors();
	}

	[Fact]
	public void EntranceCopiesShownSlotsOnTheThirdTapAndMovesOn ()
	{
		MakeCamera();
		DataCarrier data = MakeDataCarrier();
		EngineHost.RegisterScene("Next", () => MakeCamera());
		CharacterSelection cs = Make("CharacterSelection").AddComponent<CharacterSelection>();
		cs.skillIcons = new SkillIcon[0];
		cs.skillWindow = Make("Window");
		cs.skillSlots = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			cs.skillSlots[i] = Make("Slot", i - 2, -3);
			cs.skillSlots[i].AddComponent<BoxCollider>();
			// All slots start Locking. The copy sets slot 0 to None and slot 1 to the Magnet icon
			// under it, and leaves slots 2 and 3 Locking.
			cs.skillSlots[i].AddComponent<Animator>().SetBool("Locking", true);
		}
		Make("Icon", 0, 0, cs.skillSlots[1]).AddComponent<SkillIcon>().type = Skill.Type.Magnet;
		ChangeDataEntrance entrance = Button("Entrance", 0, 3).AddComponent<ChangeDataEntrance>();
		entrance.nextSceneName = "Next";
		EngineHost.Step();
		Tap(entrance.gameObject, 2);
		// Nothing is copied before the third tap.
		Assert.Equal(Skill.Type.Locking, data.skillSlots[1]);
		Tap(entrance.gameObject, 1);
		Assert.Equal("Next", Application.loadedLevelName);
		Assert.Equal(new[] { Skill.Type.None, Skill.Type.Magnet, Skill.Type.Locking, Skill.Type.Locking }, data.skillSlots);
		AssertNoErrors();
	}

	[Fact]
	public void ItemButtonsShowOnThreeQuickTapsAndKeepTheCountWithin0To9 ()
	{
		MakeCamera();
		DataCarrier data = MakeDataCarrier();
		// Item_3 maps to itemSlot[2] and Item_4 to itemSlot[3]. Starting them at 8 and 0 puts both
		// right at the limits.
		data.itemSlot[2] = 8;
		data.itemSlot[3] = 0;
		GameObject collection = Button("Collection", 0, 3);
		collection.AddComponent<DebugItemCollection>();
		ItemCountChangeButton[] buttons = new ItemCountChangeButton[2];
		for (int i = 0; i < 2; i++) {
			GameObject b = Make(i == 0 ? "Increase" : "Decrease", 0, 0, Make("Item_" + (i + 3), i * 3 - 3, 0));
			b.AddComponent<MeshRenderer>();
			b.AddComponent<BoxCollider>();
			buttons[i] = b.AddComponent<ItemCountChangeButton>();
		}
		EngineHost.Step();
		Assert.False(buttons[0].renderer.enabled || buttons[0].collider.enabled);
		// The 1.1-second pause breaks the series of taps, so the buttons show only at the third
		// quick tap after it.
		Tap(collection, 2);
		EngineHost.Run(1.1f);
		Tap(collection, 2);
		Assert.False(buttons[1].renderer.enabled);
		Tap(collection, 1);
		Assert.True(buttons[1].renderer.enabled && buttons[1].collider.enabled);
		// Two increases from 8 stop at 9, and a decrease from 0 stays at 0.
		Tap(buttons[0].gameObject, 2);
		Tap(buttons[1].gameObject, 1);
		Assert.Equal(9, data.itemSlot[2]);
		Assert.Equal(0, data.itemSlot[3]);
		AssertNoErrors();
	}
}
