/*
 * Exercises the skill screens: moving skill icons between a window and slots by mouse drags,
 * crafting skills from held items, and drawing prizes from the lucky slot. Each test seeds a
 * DataCarrier, builds the scene with a local builder, steps once so components start, then drives
 * input and checks the carrier, the object hierarchy and the PlayerPrefs keys written. In the
 * craft tests, item number n is held in itemSlot[n - 1].
 */
using UnityEngine;
using Xunit;
using CalreDor.LuckySlot;
using CalreDor.SkillProcess;
using T = CalreDor.Common.Skill.Type;

public class SkillTests : GameTest
{
	/// <summary>
	/// Mouse input is in screen coordinates, so object positions go through the main camera.
	/// </summary>
	static Vector3 At (GameObject go)
	{
		return Camera.main.WorldToScreenPoint(go.transform.position);
	}

	/// <summary>
	/// Each mouse event gets its own frame, so the components see press, move and release
	/// separately.
	/// </summary>
	static void Drag (GameObject icon, GameObject to)
	{
		EngineHost.MouseDown(At(icon));
		EngineHost.Step();
		EngineHost.MouseMove(At(to));
		EngineHost.Step();
		EngineHost.MouseUp();
		EngineHost.Step();
	}

	static GameObject Button (string name, float x, float y)
	{
		GameObject go = Make(name, x, y);
		go.AddComponent<BoxCollider2D>();
		AddAudio(go, 2);
		return go;
	}

	// The character selection scene: icons of skills 1, 2, 5 in the window, four slots.
	static CharacterSelection BuildSelection ()
	{
		MakeCamera();
		Make("Message").AddComponent<MeshRenderer>().gameObject.AddComponent<TextMesh>();
		GameObject window = Make("SkillCollection");
		AddAudio(window, 1);
		window.AddComponent<SkillCollectionWindow>();
		CharacterSelection cs = Make("CharacterSelection").AddComponent<CharacterSelection>();
		cs.skillWindow = window;
		cs.defaultMaterial = new Material();
		T[] types = { T.TwoStepJump, T.Musasabi, T.Magnet };
		cs.skillIcons = new SkillIcon[3];
		for (int i = 0; i < 3; i++) {
			// Icons sit at x = -2, 0, 2 for TwoStepJump, Musasabi and Magnet; an icon sent back to
			// the window returns to that x.
			GameObject go = Make("Icon_" + types[i], i * 2 - 2, 2, window);
			go.layer = LayerMask.NameToLayer("SkillIcon");
			go.AddComponent<SpriteRenderer>();
			// Colliders start off; after the first frame only icons of skills held in the
			// collection are enabled.
			go.AddComponent<BoxCollider>().enabled = false;
			SkillIcon icon = cs.skillIcons[i] = go.AddComponent<SkillIcon>();
			icon.type = types[i];
			icon.skillWindow = window;
		}
		cs.skillSlots = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			// Slots sit at x = -3, -1, 1, 3, each starting as locked with its collider off.
			GameObject slot = cs.skillSlots[i] = Make("Slot_" + i, i * 2 - 3, -2);
			slot.AddComponent<Animator>().SetBool("Locking", true);
			slot.AddComponent<BoxCollider>().enabled = false;
		}
		return cs;
	}

	[Fact]
	public void CharacterSelectionSetsASkillIntoASlotSavedAndMovesOn ()
	{
		DataCarrier d = MakeDataCarrier();
		// The player holds only Magnet, and slot 1 alone is open.
		d.skillCollection[0] = T.Magnet;
		d.skillSlots[1] = T.None;
		EngineHost.RegisterScene("02_MapSelection", () => { });
		CharacterSelection cs = BuildSelection();
		Button("SlotButton", 6, -3).AddComponent<SkillSlotButton>().skillCollection = cs.skillWindow;
		Button("Next", 6, 3).AddComponent<ChangeDataNextScene>().sceneName = "02_MapSelection";
		EngineHost.Step();
		// After start the window is hidden, only the held skill's icon and the open slot take
		// drags, and slot 2 stays locked.
		Assert.False(cs.skillWindow.activeSelf);
		Assert.True(cs.skillIcons[2].collider.enabled);
		Assert.False(cs.skillIcons[0].collider.enabled);
		Assert.True(cs.skillSlots[1].collider.enabled);
		Assert.False(cs.skillSlots[2].collider.enabled);
		EngineHost.ClickObject(GameObject.Find("SlotButton"));
		EngineHost.Run(0.5f);
		Assert.True(cs.skillWindow.activeSelf);
		// Dropping an icon on a slot reparents it there, writes the carrier and saves the slots,
		// locked slot 2 included.
		Drag(cs.skillIcons[2].gameObject, cs.skillSlots[1]);
		Assert.Same(cs.skillSlots[1].transform, cs.skillIcons[2].transform.parent);
		Assert.Equal(T.Magnet, d.skillSlots[1]);
		Assert.Equal((int)T.Magnet, PlayerPrefs.GetInt("SkillSlot_1"));
		Assert.Equal((int)T.Locking, PlayerPrefs.GetInt("SkillSlot_2"));
		EngineHost.ClickObject(GameObject.Find("Next"));
		Assert.Equal("02_MapSelection", Application.loadedLevelName);
		AssertNoErrors();
	}

	[Fact]
	public void SkillWindowSwapsAndReturnsIconsSaved ()
	{
		DataCarrier d = MakeDataCarrier();
		d.skillCollection[0] = T.TwoStepJump;
		d.skillCollection[1] = T.Magnet;
		d.skillSlots[0] = T.TwoStepJump;
		CharacterSelection cs = BuildSelection();
		EngineHost.Step();
		GameObject jump = cs.skillIcons[0].gameObject, magnet = cs.skillIcons[2].gameObject;
		Assert.Same(cs.skillSlots[0].transform, jump.transform.parent);
		cs.skillWindow.SetActive(true);
		// Dropping Magnet on the slot holding TwoStepJump swaps them, and the displaced icon
		// returns to the window at its own x of -2.
		Drag(magnet, cs.skillSlots[0]);
		Assert.Same(cs.skillWindow.transform, jump.transform.parent);
		Assert.Equal(-2f, jump.transform.position.x);
		Assert.Equal((int)T.Magnet, PlayerPrefs.GetInt("SkillSlot_0"));
		// Dropping onto something that is not a slot sends the icon home to x = 2 and empties the
		// slot, saved as 0; the -1 default shows the key was written.
		Drag(magnet, GameObject.Find("Message"));
		Assert.Same(cs.skillWindow.transform, magnet.transform.parent);
		Assert.Equal(2f, magnet.transform.position.x);
		Assert.Equal(T.None, d.skillSlots[0]);
		Assert.Equal(0, PlayerPrefs.GetInt("SkillSlot_0", -1));
		AssertNoErrors();
	}

	static ItemIcon MakeIcon ()
	{
		ItemIcon icon = Make("ItemIcon").AddComponent<ItemIcon>();
		icon.countTextMesh = Make("Count", parent: icon.gameObject).AddComponent<TextMesh>();
		icon.countRenderer = icon.countTextMesh.gameObject.AddComponent<MeshRenderer>();
		icon.itemImageRenderer = Make("Image", parent: icon.gameObject).AddComponent<SpriteRenderer>();
		icon.yellowBoardRenderer = Make("Yellow", parent: icon.gameObject).AddComponent<SpriteRenderer>();
		icon.blackBoardRenderer = Make("Black", parent: icon.gameObject).AddComponent<SpriteRenderer>();
		icon.materials = new[] { new Material(), new Material() };
		return icon;
	}

	// A craft button for the skill needing item numbers and counts in pairs.
	static CraftButton MakeCraft (T skill, float x, params int[] items)
	{
		GameObject go = Make("Craft_" + skill, x, 0);
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<BoxCollider>();
		AddAudio(go, 1);
		CraftButton b = go.AddComponent<CraftButton>();
		b.skill = skill;
		b.materials = new[] { new Material(), new Material() };
		b.skillNameRenderer = Make("Name", parent: go).AddComponent<SpriteRenderer>();
		b.skillIconRenderer = Make("Skill", parent: go).AddComponent<SpriteRenderer>();
		b.skillIconTransfrom = go.transform;
		b.effectPrefab = EngineHost.Prefab("Effect");
		// Arguments 1, 2, 2, 1 build two requirements, item 1 twice and item 2 once; an odd
		// trailing number is dropped by the integer division.
		b.requiredItems = new RequiredItem[items.Length / 2];
		for (int i = 0; i < b.requiredItems.Length; i++)
			b.requiredItems[i] = new RequiredItem { number = items[2 * i], count = items[2 * i + 1], icon = MakeIcon() };
		return b;
	}

	[Fact]
	public void CraftButtonCraftsASkillFromHeldItemsSaved ()
	{
		DataCarrier d = MakeDataCarrier();
		d.itemSlot[0] = 3;
		d.itemSlot[1] = 1;
		MakeCamera();
		// Held are 3 of item 1 and 1 of item 2, enough for the requirements; the icon shows the
		// required count 2, not the held 3.
		CraftButton b = MakeCraft(T.Magnet, 0, 1, 2, 2, 1);
		EngineHost.Step();
		Assert.Equal("2", b.requiredItems[0].icon.countTextMesh.text);
		Assert.Equal("skill_05", b.skillIconRenderer.sprite.name);
		// Crafting subtracts the requirements, item 1 going 3 - 2 = 1 and item 2 going 1 - 1 = 0,
		// and puts Magnet in the first collection entry, all saved.
		EngineHost.ClickObject(b.gameObject);
		Assert.True(b.crafted);
		// A crafted button hides and disables itself and leaves an instance of its effect prefab.
		Assert.False(b.renderer.enabled || b.collider.enabled);
		Assert.NotNull(GameObject.Find("Effect(Clone)"));
		Assert.Equal(T.Magnet, d.skillCollection[0]);
		Assert.Equal(1, PlayerPrefs.GetInt("ItemSlot_0"));
		Assert.Equal(0, PlayerPrefs.GetInt("ItemSlot_1", -1));
		Assert.Equal((int)T.Magnet, PlayerPrefs.GetInt("SkillCollection_0"));
		AssertNoErrors();
	}

	[Fact]
	public void CraftButtonsNeedEnoughItemsAndReCheckAfterACraft ()
	{
		DataCarrier d = MakeDataCarrier();
		// Held are 2 of item 1 and 1 of item 3, and TwoStepJump is already owned.
		d.itemSlot[0] = 2;
		d.itemSlot[2] = 1;
		d.skillCollection[0] = T.TwoStepJump;
		MakeCamera();
		CraftButton a = MakeCraft(T.Magnet, -3, 1, 2);
		CraftButton b = MakeCraft(T.SpeedUp, 0, 1, 1, 3, 1);
		CraftButton owned = MakeCraft(T.TwoStepJump, 3, 1, 1);
		CraftButton lacking = MakeCraft(T.Bunshin, 5, 3, 2);
		EngineHost.Step();
		// a needs 2 of item 1 and b one each of items 1 and 3, so both start enabled; owned is
		// marked crafted and hidden; lacking needs 2 of item 3 with 1 held, so it is disabled with
		// its second material.
		Assert.True(a.collider.enabled && b.collider.enabled);
		Assert.True(owned.crafted);
		Assert.False(owned.renderer.enabled || owned.collider.enabled);
		Assert.False(lacking.collider.enabled);
		Assert.Same(lacking.materials[1], lacking.renderer.sharedMaterial);
		// Crafting a spends both of item 1, so b re-checks and fails: disabled, second material,
		// the item 1 board off and the item 3 board still on.
		EngineHost.ClickObject(a.gameObject);
		Assert.False(b.collider.enabled);
		Assert.Same(b.materials[1], b.renderer.sharedMaterial);
		Assert.False(b.requiredItems[0].icon.yellowBoardRenderer.enabled);
		Assert.True(b.requiredItems[1].icon.yellowBoardRenderer.enabled);
		AssertNoErrors();
	}

	// The lucky slot scene with a blue kama for 1 coin and a red one for 3.
	static void BuildLuckySlot (int[] blue, int[] red)
	{
		// The camera carries an Animator because the bell press sets its ZoomIn flag.
		MakeCamera().gameObject.AddComponent<Animator>().gameObject.AddComponent<MainCamera>();
		LuckySlot slot = Make("LuckySlot").AddComponent<LuckySlot>();
		slot.bluePrizes = blue;
		slot.redPrizes = red;
		GameObject bell = Button("RopeBell", 0, 3);
		bell.AddComponent<Animator>();
		RopeBell rope = bell.AddComponent<RopeBell>();
		// The bell starts inactive, and GameObject.Find cannot see it until a kama is chosen.
		bell.SetActive(false);
		GameObject coins = rope.throwCoinsPrefab = EngineHost.Prefab("ThrowCoins");
		coins.AddComponent<ParticleSystem>();
		AddAudio(coins, 1);
		ThrowCoins throwCoins = coins.AddComponent<ThrowCoins>();
		throwCoins.sprayPrefab = EngineHost.Prefab("Spray");
		GameObject icon = throwCoins.iconPrefab = EngineHost.Prefab("PrizeIcon");
		icon.AddComponent<SpriteRenderer>();
		AddAudio(icon, 1);
		PrizeIcon prize = icon.AddComponent<PrizeIcon>();
		prize.lightPrefab = EngineHost.Prefab("Light");
		prize.disappearPrefab = EngineHost.Prefab("Disappear");
		prize.disappearPrefab.AddComponent<PrizeIcon>().prevSceneName = "02_MapSelection";
		prize.windowPrefab = EngineHost.Prefab("Window");
		prize.windowPrefab.AddComponent<BoxCollider2D>();
		AddAudio(prize.windowPrefab, 2);
		prize.windowPrefab.AddComponent<OpenSkillSlotWindow>();
		int n = 0;
		foreach (Kama.KamaColor color in new[] { Kama.KamaColor.Blue, Kama.KamaColor.Red }) {
			KamaSelectButton kama = Button("Kama_" + color, n * 4 - 2, -2).AddComponent<KamaSelectButton>();
			kama.kamaColor = color;
			// Blue at x = -2 costs 1 + 2·0 = 1 coin; red at x = 2 costs 1 + 2·1 = 3.
			kama.requiredCoins = 1 + 2 * n++;
			kama.ropeBell = bell;
		}
	}

	[Fact]
	public void LuckySlotDrawsASkillFromTheChosenKamaSavedAndGoesBack ()
	{
		DataCarrier d = MakeDataCarrier();
		d.luckyCoin = 3;
		EngineHost.RegisterScene("02_MapSelection", () => { });
		BuildLuckySlot(new[] { 3 }, new[] { 104 });
		EngineHost.Step();
		// With 3 coins the red kama is affordable, and choosing it removes the other kama.
		EngineHost.ClickObject(GameObject.Find("Kama_Red"));
		Assert.Null(GameObject.Find("Kama_Blue"));
		EngineHost.ClickObject(GameObject.Find("RopeBell"));
		Assert.True(Camera.main.GetComponent<Animator>().GetBool("ZoomIn"));
		// Coins are spent over time: 1 left after 0.5 s and 0 after another second, with 3 thrown
		// by the particle system.
		EngineHost.Run(0.5f);
		Assert.Equal(1, d.luckyCoin);
		EngineHost.Run(1f);
		Assert.Equal(0, d.luckyCoin);
		Assert.Equal(3, GameObject.Find("Throw_Coins").particleSystem.emitted);
		Assert.Equal(T.Migawari, d.skillCollection[0]);
		Assert.Equal(0, PlayerPrefs.GetInt("LuckyCoin", -1));
		Assert.Equal((int)T.Migawari, PlayerPrefs.GetInt("SkillCollection_0"));
		GameObject icon = GameObject.Find("PrizeIcon_Appear");
		Assert.Equal("skill_04", ((SpriteRenderer)icon.renderer).sprite.name);
		// The icon's animation events are sent by hand in their order: begin, play clip, finish.
		icon.SendMessage("OnAppearBegin");
		icon.SendMessage("OnPlayClip");
		icon.SendMessage("OnAppearFinish");
		EngineHost.Step();
		Assert.Null(GameObject.Find("Kama_Red"));
		// Once the appear animation is done, a click anywhere removes the icon and its light and
		// leaves the disappear object, whose finish event returns to map selection.
		EngineHost.Click(Vector3.zero);
		Assert.Null(GameObject.Find("PrizeIcon_Appear"));
		Assert.Null(GameObject.Find("Light"));
		GameObject.Find("PrizeIcon_Disappear").SendMessage("OnDisappearFinish");
		EngineHost.Step();
		Assert.Equal("02_MapSelection", Application.loadedLevelName);
		AssertNoErrors();
	}

	[Fact]
	public void KamaRefusedWithTooFewCoinsAndAnItemThatOpensASlotShowsItsWindow ()
	{
		DataCarrier d = MakeDataCarrier();
		d.luckyCoin = 2;
		d.itemSlot[2] = 9;
		BuildLuckySlot(new[] { 3 }, new[] { 104 });
		EngineHost.Step();
		// Red costs 3 with 2 held, so the click is refused: both kamas stay, the bell stays hidden
		// and no coin is spent.
		EngineHost.ClickObject(GameObject.Find("Kama_Red"));
		Assert.Equal(2, Object.FindObjectsOfType<KamaSelectButton>().Length);
		Assert.Null(GameObject.Find("RopeBell"));
		Assert.Equal(2, d.luckyCoin);
		EngineHost.ClickObject(GameObject.Find("Kama_Blue"));
		EngineHost.ClickObject(GameObject.Find("RopeBell"));
		// Blue costs 1, leaving 1 saved; after the draw slot 1 holds None, saved, and the prize
		// icon shows item_03.
		EngineHost.Run(1.5f);
		Assert.Equal(1, PlayerPrefs.GetInt("LuckyCoin"));
		Assert.Equal(T.None, d.skillSlots[1]);
		Assert.Equal((int)T.None, PlayerPrefs.GetInt("SkillSlot_1", -1));
		GameObject icon = GameObject.Find("PrizeIcon_Appear");
		Assert.Equal("item_03", ((SpriteRenderer)icon.renderer).sprite.name);
		icon.SendMessage("OnAppearFinish");
		// While the item's window is open a click does not dismiss the icon; once the window is
		// clicked away, the next click does.
		EngineHost.Click(Vector3.zero);
		Assert.NotNull(GameObject.Find("PrizeIcon_Appear"));
		EngineHost.ClickObject(GameObject.Find("Window(Clone)"));
		EngineHost.Run(0.6f);
		Assert.Null(GameObject.Find("Window(Clone)"));
		EngineHost.Click(Vector3.zero);
		Assert.Null(GameObject.Find("PrizeIcon_Appear"));
		AssertNoErrors();
	}
}
