/*
 * Supplies the shared stage scene for derived tests: the constructor makes the prefabs a stage
 * uses, and Load registers Build so the scene is made when it loads. Build reads stageNumber,
 * groundEnd, goalX and extra at load time, so a test sets them before calling Load, and extra runs
 * last so it can find and change anything Build made. The static helpers add bodies, triggers,
 * items and boss parts the same way everywhere, while Until and ReEnter drive frames.
 */
using System;
using UnityEngine;

/// <summary>
/// Base of the stage, boss and challenge-run tests: a stage scene as the game's stage scenes
/// hold it (camera, controller, player, HUD, ground, Start and Goal) and its window prefabs.
/// </summary>
public abstract class StageTest : GameTest
{
	protected int stageNumber = 1;
	protected float groundEnd = 400, goalX = 60;
	protected Action extra;	// more of the scene, made by a test
	protected DataCarrier data;
	protected GameObject fx, smoke, shuriken, congratulation, gameOver, challengeRun, warning, finalImage;

	/// <summary>
	/// xUnit makes a new instance for each test, so the prefabs and the DataCarrier are fresh every
	/// time.
	/// </summary>
	protected StageTest ()
	{
		data = MakeDataCarrier();
		smoke = EngineHost.Prefab("Smoke");
		fx = EngineHost.Prefab("Fx");
		fx.AddComponent<ParticleParentControl>();
		fx.AddComponent<AudioSource>();
		// Shuriken on layer 14 with a 0.2 trigger and no gravity, given the shared effects by
		// Chara with no bullet.
		shuriken = Body(EngineHost.Prefab("Shuriken"), 14, 0.2f, true);
		shuriken.rigidbody2D.gravityScale = 0;
		Chara(shuriken);
		shuriken.AddComponent<Shuriken>();

		GameObject c = congratulation = EngineHost.Prefab("Congratulation");
		AddAudio(c);
		Number(Make("StageNumber", 0, 0, c));
		Make("BonusStage", 0, 0, c);
		Make("nextstage_botton", 0, 0, c).AddComponent<NextScene>();
		Make("Closing button", 0, 0, c).AddComponent<NextScene>();
		Number(Make("MoneyNumber", 0, 0, c));
		Number(Make("LuckyCoinNumber", 0, 0, c));
		Make("Position_01", 0, 0, Make("Item", 0, 0, c)).AddComponent<SpriteRenderer>();
		Congratulation k = c.AddComponent<Congratulation>();
		k.starPrefab = EngineHost.Prefab("Star");
		k.starPosition = new[] { c.transform, c.transform, c.transform };
		// One collider serves as both the close and the next button collider.
		k.closeButtonCollider = k.nextButtonCollider = c.AddComponent<BoxCollider2D>();

		GameObject g = gameOver = EngineHost.Prefab("GameOver");
		GameOver o = g.AddComponent<GameOver>();
		o.objStageNumber = Number(Make("StageNumber", 0, 0, g));
		o.objBonusStage = Make("BonusStage", 0, 0, g);
		o.retryButtonObject = Button(Make("Retry", 0, 4, g));
		Make("StartPoint", 0, 0, g);
		Make("GoalPoint", 10, 0, g);
		Make("NinjaMark", 0, 0, g);

		GameObject r = challengeRun = EngineHost.Prefab("ChallengeRunResult");
		ChallengeRunResult cr = r.AddComponent<ChallengeRunResult>();
		cr.retryButtonObject = Button(Make("Retry", 0, 4, r));
		cr.newRecordRenderer = r.AddComponent<SpriteRenderer>();
		cr.currentRecordMesh = r.AddComponent<TextMesh>();
		cr.bestRecordMesh = new TextMesh[3];
		for (int i = 0; i < 3; i++)
			cr.bestRecordMesh[i] = Make("Best", 0, 0, r).AddComponent<TextMesh>();
		cr.rankString = new[] { "1st ", "2nd ", "3rd " };

		warning = EngineHost.Prefab("Warning");
		warning.AddComponent<AudioSource>().clip = Clip(2);
		Warning w = warning.AddComponent<Warning>();
		// Both fields share one empty array.
		w.animObjs = w.matObjs = new GameObject[0];
		finalImage = EngineHost.Prefab("FinalImage");
	}

	/// <summary>Registers the stage scene under this name and loads it.</summary>
	protected void Load (string scene = "Stage_1")
	{
		// Build runs when the scene loads, so field changes made before this call take effect.
		EngineHost.RegisterScene(scene, Build);
		EngineHost.LoadScene(scene);
	}

	void Build ()
	{
		GameObject cam = MakeCamera().gameObject;
		cam.AddComponent<CameraControl>();
		cam.AddComponent<CameraShake>();
		// LeftEnd is a child of the camera, so this 1 by 20 trigger moves with the view.
		Trigger(Make("LeftEnd", 0, 0, cam), 1, 20);
		Make("Effect Camera").AddComponent<Camera>();
		Make("GUI");
		Make("Lifepoint").AddComponent<SpriteRenderer>();
		Make("Start");
		Trigger(Make("Goal", goalX), 1, 20);
		// The ground runs from x = -10 to groundEnd: for 400 the centre is (400 - 10) / 2 = 195
		// and the width 410, spanning 195 ± 205.
		GameObject ground = Make("Ground", (groundEnd - 10) / 2, -1.5f);
		ground.layer = 8;
		ground.AddComponent<BoxCollider2D>().size = new Vector2(groundEnd + 10, 1);

		GameObject sc = Make("StageController");
		sc.AddComponent<Rigidbody2D>().gravityScale = 0;
		AddAudio(sc);
		StageControl stage = sc.AddComponent<StageControl>();
		stage.stageNumber = stageNumber;
		stage.congratulationPrefab = congratulation;
		stage.gameOverPrefab = gameOver;
		stage.challengeRunPrefab = challengeRun;
		stage.warning = warning;
		stage.finalImagePrefab = finalImage;

		// Size 0 makes Body give the player a default solid box instead of a trigger.
		GameObject p = Body(Make("Player"), 9, 0, false);
		p.tag = "Player";
		Make("groundCheck", 0, -0.6f, p);
		GameObject model = Make("Model", 0, 0, p);
		Animator anim = model.AddComponent<Animator>();
		model.AddComponent<SpriteRenderer>();
		Character ch = Chara(p, shuriken);
		ch.shotEnable = true;
		AddAudio(p);
		PlayerHp hp = p.AddComponent<PlayerHp>();
		hp.playerModel = model;
		hp.materials = new[] { new Material(), new Material() };
		hp.damageLength = 2;
		PlayerControl pc = p.AddComponent<PlayerControl>();
		pc.playerHp = hp;
		pc.trailRenderer = p.AddComponent<TrailRenderer>();
		pc.trailRenderer.enabled = false;
		// Three shot directions, right, up-right and down-right; the option shares the same array.
		pc.shurikenDirection = new[] { Vector2.right, Vector2.one, new Vector2(1, -1) };
		PlayerAnimation pa = model.AddComponent<PlayerAnimation>();
		pa.anim = anim;
		pa.playerControl = pc;
		pa.character = ch;
		GameObject option = Make("Option", 0, 0, p);
		// The option and the slashing attack start inactive.
		option.SetActive(false);
		Chara(option, shuriken);
		option.AddComponent<Animator>();
		option.AddComponent<OptionControl>().shurikenDirection = pc.shurikenDirection;
		Make("SlashingAttack", 0, 0, p).SetActive(false);
		Make("Magnet").tag = "Magnet";

		Number(Make("Score")).AddComponent<Score>().exchangeRate = 20;
		SushiControl sushi = Make("Sushi").AddComponent<SushiControl>();
		sushi.slots = new SpriteRenderer[3];
		sushi.sushiSprites = new Sprite[4];
		// Four sushi sprites but three slots, and the slots start hidden.
		for (int i = 0; i < 4; i++) {
			sushi.sushiSprites[i] = new Sprite("sushi_" + i);
			if (i < 3)
				(sushi.slots[i] = Make("Slot", 0, 0, sushi.gameObject).AddComponent<SpriteRenderer>()).enabled = false;
		}
		Make("Candle").AddComponent<CandleControl>().wax = Make("Wax", 0, 0, GameObject.Find("Candle")).transform;
		if (extra != null)
			extra();
	}

	/// <summary>Steps frames until done or the seconds have passed.</summary>
	protected static void Until (Func<bool> done, float seconds = 10)
	{
		// done is checked before each step, so a condition already met steps nothing; counting
		// 1/60 s per step, the default 10 s allows 600 frames, and a timeout returns without
		// failing.
		for (float t = 0; t < seconds && !done(); t += 1 / 60f)
			EngineHost.Step();
	}

	/// <summary>The player steps back out of the trigger it stands in and enters it again.</summary>
	protected static void ReEnter ()
	{
		Transform p = GameObject.Find("Player").transform;
		// 1.5 units left takes the player out of the trigger it stands in; each 0.04 s run lets
		// the exit or entry register before the next move.
		p.position += Vector3.left * 1.5f;
		EngineHost.Run(0.04f);
		p.position += Vector3.right * 1.5f;
		EngineHost.Run(0.04f);
	}

	protected static T Find<T> () where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	/// <summary>A Rigidbody2D and a box collider of the given size on a layer.</summary>
	protected static GameObject Body (GameObject go, int layer, float size, bool trigger)
	{
		go.layer = layer;
		go.AddComponent<Rigidbody2D>();
		// A positive size gives a size by size box whose trigger flag comes from trigger; 0 or
		// less gives a default solid box.
		if (size > 0)
			Trigger(go, size, size).isTrigger = trigger;
		else
			go.AddComponent<BoxCollider2D>();
		return go;
	}

	protected static BoxCollider2D Trigger (GameObject go, float w, float h)
	{
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(w, h);
		box.isTrigger = true;
		return box;
	}

	protected Character Chara (GameObject go, GameObject bullet = null)
	{
		Character ch = go.AddComponent<Character>();
		ch.bullet = bullet;
		ch.spark = fx;
		ch.smoke = smoke;
		// The spark and both explosion entries use the one Fx prefab.
		ch.explode = new[] { fx, fx };
		return ch;
	}

	/// <summary>The tengu's flashing body and its hit box, as the tengu prefab holds them.</summary>
	protected static void TenguBody (GameObject t, TenguBoss boss)
	{
		boss.bodyRenderer = t.AddComponent<SpriteRenderer>();
		boss.materials = new[] { new Material(), new Material() };
		// The hit box sits 1.5 below the tengu's origin as a 1 by 2 trigger, and each hit deals 2.
		GameObject hit = Make("Collision", 0, -1.5f, t);
		Trigger(hit, 1, 2);
		TenguCollision c = hit.AddComponent<TenguCollision>();
		c.boss = boss;
		c.character = t.GetComponent<Character>();
		c.animator = t.GetComponent<Animator>();
		c.damagePoint = 2;
	}

	static GameObject Number (GameObject go)
	{
		// Each number gets one Animator of its own in its anim array.
		go.AddComponent<NumberControl>().anim = new[] { go.AddComponent<Animator>() };
		return go;
	}

	static GameObject Button (GameObject go)
	{
		go.AddComponent<BoxCollider2D>();
		go.AddComponent<NextScene>();
		return go;
	}

	/// <summary>A bonus box holding item number n.</summary>
	protected void Box (float x, int n)
	{
		GameObject box = Make("Box", x);
		Trigger(box, 1, 1);
		box.AddComponent<SpriteRenderer>().sprite = new Sprite("item_0" + n);
		box.AddComponent<BonusItemControl>().disappearPrefab = smoke;
	}

	/// <summary>A coin, sushi or lucky coin on the stage's item layer.</summary>
	protected static void Item (string name, float x, ItemControl.Type type, int point)
	{
		GameObject go = Make(name, x);
		go.layer = (int)ObjectLayerInfo.layerID.Item;
		Trigger(go, 1, 1);
		go.AddComponent<Animator>();
		ItemControl item = go.AddComponent<ItemControl>();
		item.type = type;
		item.point = point;
	}
}
