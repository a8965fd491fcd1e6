/*
 * Builds boss encounters on the StageTest stage and plays them through the engine host. Each test
 * assigns extra a delegate that makes the boss prefab, its helpers and an emitter, then calls Load
 * and steps with Until until the boss appears. Checks follow the fight: the boss's hp against the
 * Wax gauge, the background clip, maxMoveSpeed, what remains afterwards, and AssertNoErrors.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests : StageTest
{
	/// <summary>
	/// Transform of the Wax object, found after each Load; its localScale.y is compared with hp /
	/// maxHp of whichever boss is current.
	/// </summary>
	Transform wax;

	/// <summary>A boss emitter whose trigger lies 8 units before it, where the boss appears.</summary>
	T Emitter<T> (string name) where T : MonoBehaviour
	{
		GameObject e = Make(name, 18, 1);
		Trigger(e, 1, 20).center = new Vector2(-8, 0);
		return e.AddComponent<T>();
	}

	/// <summary>
	/// The hp argument goes to the emitter, whose maxHp is fixed at 10, so LoadBoss(9) yields a
	/// boss at 9 of 10, as the first test asserts.
	/// </summary>
	Boss LoadBoss (int hp)
	{
		extra = () => {
			Trigger(Make("Warning", 5), 1, 20);
			GameObject zako = Body(EngineHost.Prefab("ZakoBoss"), 11, 2, false);
			Chara(zako);
			zako.AddComponent<Animator>();
			ZakoBoss z = zako.AddComponent<ZakoBoss>();
			// These values drive the handover check: once the boss gives way, the gauge reads 10 /
			// 20 = 0.5.
			z.hp = 10;
			z.maxHp = 20;
			z.bodyRenderers = new[] { zako.AddComponent<SpriteRenderer>(), zako.AddComponent<SpriteRenderer>() };
			// The boss reuses this same four-material array at boss.materials below.
			z.materials = new[] { new Material(), new Material(), new Material(), new Material() };
			GameObject b = EngineHost.Prefab("Boss");
			b.layer = 11;
			b.AddComponent<Rigidbody2D>();
			b.AddComponent<CircleCollider2D>().radius = 1.5f;
			Chara(b).shotEnable = true;
			AddAudio(b);
			b.AddComponent<Animator>();
			Boss boss = b.AddComponent<Boss>();
			// The -1.5 offset matches the 1.5 collider radius set above.
			boss.groundCheck = Make("groundCheck", 0, -1.5f, b).transform;
			boss.bodyRenderer = b.AddComponent<SpriteRenderer>();
			boss.materials = z.materials;
			boss.emitterPrefab = smoke;
			boss.headButtPattern = new[] { new HeadButtData() };
			boss.zakoEmitters = new Transform[0];
			boss.zakoBossPrefab = zako;
			BossEmitter emitter = Emitter<BossEmitter>("BossEmitter");
			emitter.bossPrefab = b;
			emitter.hp = hp;
			emitter.maxHp = 10;
		};
		Load();
		wax = GameObject.Find("Wax").transform;
		// The player stops in the emitter's trigger, then steps out and back in during its wait.
		Until(() => Find<StageControl>().maxMoveSpeed == 0);
		ReEnter();
		Until(() => Find<Boss>() != null);
		return Find<Boss>();
	}

	/// <summary>
	/// Forces the player's Model animator into idle; the tests call it before waiting for a boss to
	/// lose hp.
	/// </summary>
	static void PlayerReachesIdle ()
	{
		GameObject.Find("Model").GetComponent<Animator>().Play("idle");
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void WarningThenBossFightUntilScrollRestarts (bool speedSkill)
	{
		// With the speed skill in slot 0 the stage is expected to resume at 12 instead of 8 once
		// the boss is gone.
		if (speedSkill)
			data.skillSlots[0] = CalreDor.Common.Skill.Type.SpeedUp;
		Boss boss = LoadBoss(9);
		AudioControl bgm = GameObject.Find("StageController").GetComponent<AudioControl>();
		StageControl stage = Find<StageControl>();
		// clips[1] plays during the fight; clips[2] is expected after the boss is destroyed.
		Assert.Same(bgm.clips[1], bgm.audio.clip);
		Assert.Equal(new[] { 9, 10 }, new[] { boss.hp, boss.maxHp });
		Assert.Equal(0, stage.maxMoveSpeed);
		PlayerReachesIdle();
		Until(() => boss.hp < 9);
		Assert.Single(Object.FindObjectsOfType<Boss>());
		// One hit from 9 to 8 would give 8 / 10 = 0.8 here.
		Assert.Equal(boss.hp / 10f, wax.localScale.y);
		Until(() => boss == null);
		Assert.Equal(0, wax.localScale.y);
		Assert.Same(bgm.clips[2], bgm.audio.clip);
		Assert.Equal(speedSkill ? 12 : 8, stage.maxMoveSpeed);
		AssertNoErrors();
	}

	[Fact]
	public void CandleFollowsHandOverToZakoBoss ()
	{
		Boss boss = LoadBoss(10);
		EngineHost.Step();
		Assert.Equal(boss.hp / 10f, wax.localScale.y);
		// Starts the head-butt state directly; the test then expects a ZakoBoss to appear and the
		// boss to be gone a step later.
		boss.GetComponent<Animator>().Play("idle_headbutt 0");
		Until(() => Find<ZakoBoss>() != null, 15);
		ZakoBoss zako = Find<ZakoBoss>();
		EngineHost.Step();
		Assert.True(boss == null);
		// 0.5 is the ZakoBoss's hp 10 over its maxHp 20, so the gauge now tracks the new boss.
		Assert.Equal(0.5f, wax.localScale.y);
		PlayerReachesIdle();
		Until(() => zako.hp < 10);
		Assert.Equal(zako.hp / 20f, wax.localScale.y);
		AssertNoErrors();
	}

	/// <summary>A tengu that fires missiles of the given power and spreads, with its hit box.</summary>
	TenguBoss LoadTengu (int hp, int missilePower)
	{
		extra = () => {
			GameObject missile = EngineHost.Prefab("Missile");
			// The missile's trigger is put on layer 16, and missilePower becomes its Bullet power.
			Trigger(missile, 0.5f, 0.5f).gameObject.layer = 16;
			Chara(missile);
			missile.AddComponent<Bullet>().power = missilePower;
			Missile m = missile.AddComponent<Missile>();
			m.pattern = new[] { new MissilePattern { speed = 8, playerAccuracy = 20 } };
			m.smokePrefab = EngineHost.Prefab("MissileSmoke");
			m.smokeInterval = 0.1f;
			GameObject bullet = EngineHost.Prefab("Bullet");
			bullet.AddComponent<Rigidbody2D>().gravityScale = 0;
			bullet.AddComponent<Bullet>();
			GameObject t = EngineHost.Prefab("Tengu");
			Chara(t).shotEnable = true;
			t.AddComponent<Animator>();
			TenguBoss tengu = t.AddComponent<TenguBoss>();
			tengu.missilePrefab = missile;
			tengu.bulletPrefab = bullet;
			Make("PointDummy", 14, 5, t);
			Make("PointMissile", 18, 3, t);
			Make("PointBullet", 18, 1, t);
			TenguBody(t, tengu);
			TenguEmitter emitter = Emitter<TenguEmitter>("TenguBossEmitter");
			emitter.tenguPrefab = t;
			emitter.hp = hp;
			// With maxHp 40, LoadTengu(20, ...) starts the gauge at 20 / 40 = 0.5.
			emitter.maxHp = 40;
		};
		Load();
		Until(() => Find<TenguBoss>() != null);
		Find<TenguBoss>().GetComponent<Animator>().Play("Idling");
		return Find<TenguBoss>();
	}

	[Fact]
	public void TenguMissileSmokesAndPlayerDeathMakesTenguWin ()
	{
		// Power 10 missiles are expected to kill the player, ending in GameOver with no Player
		// object left.
		LoadTengu(20, 10);
		EngineHost.Step();
		Assert.Equal(0.5f, GameObject.Find("Wax").transform.localScale.y);
		Until(() => Find<GameOver>() != null);
		Assert.Null(GameObject.Find("Player"));
		// smokeInterval 0.1 should leave more than three MissileSmoke clones by then.
		Assert.True(Object.FindObjectsOfType<Transform>().Count(x => x.name == "MissileSmoke(Clone)") > 3);
		AssertNoErrors();
	}

	[Fact]
	public void BeatenTenguFiresNothingAfterItsExplosion ()
	{
		// Power 0 keeps the player alive while hp 3 lets the tengu be beaten.
		TenguBoss tengu = LoadTengu(3, 0);
		tengu.GetComponent<Character>().smoke = EngineHost.Prefab("TenguSmoke");
		PlayerReachesIdle();
		Until(() => tengu.hp <= 0);
		EngineHost.Step();
		// TenguSmoke clones counted right after the defeat must stay the same until the tengu is
		// destroyed, so nothing new is spawned during its explosion.
		int shots = Object.FindObjectsOfType<Transform>().Count(x => x.name == "TenguSmoke(Clone)");
		Until(() => tengu == null);
		Assert.Equal(shots, Object.FindObjectsOfType<Transform>().Count(x => x.name == "TenguSmoke(Clone)"));
		AssertNoErrors();
	}

	[Fact]
	public void SecondBossKicksBarrelsAndItsDefeatClearsEnemies ()
	{
		extra = () => {
			GameObject flyer = Body(EngineHost.Prefab("Flyer"), 11, 1, true);
			Chara(flyer);
			flyer.AddComponent<Animator>();
			flyer.AddComponent<Enemy>().hp = 50;
			flyer.AddComponent<FlyingEnemy>();
			ZakoEmitter zakos = Make("ZakoEmitter", 30, 3).AddComponent<ZakoEmitter>();
			zakos.zakoArray = new[] { flyer, flyer };
			GameObject barrel = Body(EngineHost.Prefab("Barrel"), 15, 1, false);
			Chara(barrel);
			barrel.AddComponent<Barrel>();
			GameObject b = Body(EngineHost.Prefab("SecondBoss"), 12, 2, false);
			Chara(b).shotEnable = true;
			b.GetComponent<Character>().shotInterval = 0.3f;
			b.AddComponent<Animator>();
			SecondBoss boss = b.AddComponent<SecondBoss>();
			boss.hp = boss.maxHp = 12;
			boss.bodyRenderer = b.AddComponent<SpriteRenderer>();
			boss.materials = new[] { new Material(), new Material() };
			boss.emitterPrefab = smoke;
			boss.hardBarrelPrefab = boss.softBarrelPrefab = barrel;
			// A force of (-200, 100) points left and up, which the check on negative velocity.x
			// relies on after Attack.
			boss.forceLobbing = boss.forceGrounder = new[] { new Vector2(-200, 100), new Vector2(-200, 100) };
			boss.zakoEmitter = zakos;
			boss.zakoDistance = new float[] { 4, 5 };
			Make("BarrelPoint", 16, 0, b);
			Make("KickPoint", 16, 0, b);
			Emitter<PrefabGenerator>("SecondBossEmitter").prefab = b;
		};
		Load();
		Until(() => Find<SecondBoss>() != null);
		SecondBoss second = Find<SecondBoss>();
		EngineHost.Run(0.5f);
		// The test expects the FlyingEnemy it finds to carry the first zakoDistance entry, 4.
		Assert.Equal(4, Find<FlyingEnemy>().distance);
		Assert.Equal(2, Object.FindObjectsOfType<Barrel>().Count(x => x.name == "Taru_EnemyBullet"));
		// Calls Attack by message instead of waiting for the boss to choose it.
		second.SendMessage("Attack");
		EngineHost.Step();
		Assert.Contains(Object.FindObjectsOfType<Barrel>(), x => x.rigidbody2D.velocity.x < 0);
		PlayerReachesIdle();
		Until(() => second == null);
		// Beating the second boss is expected to remove every Enemy and restore maxMoveSpeed 8.
		Assert.Null(Find<Enemy>());
		Assert.Equal(8, Find<StageControl>().maxMoveSpeed);
		AssertNoErrors();
	}
}
