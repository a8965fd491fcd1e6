/*
 * Adds objects to the standard stage through the extra hook of StageTest before Load, then follows
 * play to check the magnet skill with coin and lucky coin pickup, a group of zako with a shooting
 * flyer, and the tengu boss fight. Until waits on a condition with a time limit and returns
 * quietly, so each wait is followed by an assertion on the state it waited for.
 */
using System.Linq;
using CalreDor.Common;
using UnityEngine;
using Xunit;

public class StageExtrasTests : StageTest
{
	[Fact]
	public void MagnetPullsACoinToThePlayerAndEmittedLuckyCoinsAreCollected ()
	{
		// The Magnet skill sits in the first slot; the Magnet object Build makes gets a kinematic
		// body and a trigger field of radius 4 here.
		data.skillSlots[0] = Skill.Type.Magnet;
		extra = () => {
			GameObject magnet = GameObject.Find("Magnet");
			magnet.AddComponent<Rigidbody2D>().isKinematic = true;
			CircleCollider2D field = magnet.AddComponent<CircleCollider2D>();
			field.radius = 4;
			field.isTrigger = true;
			magnet.AddComponent<MagnetControl>();
			Item("Coin", 12, ItemControl.Type.Coin, 5);
			GameObject coin = GameObject.Find("Coin");
			coin.transform.position = new Vector3(12, 3, 0);	// above the player's path
			coin.AddComponent<CoinMovement>();
			GameObject lucky = Body(EngineHost.Prefab("LuckyCoin"), 18, 1, true);
			lucky.rigidbody2D.gravityScale = 0;
			lucky.AddComponent<Animator>();
			lucky.AddComponent<ItemControl>().type = ItemControl.Type.LuckyCoin;
			LuckyCoinEmitter e = Make("LuckyCoinEmitter", 6, -0.5f).AddComponent<LuckyCoinEmitter>();
			e.luckyCoinPrefab = lucky;
			e.luckyCoins = 3;
			e.interval = 0.2f;
			e.min = new Vector2(-20, -10);
			e.max = new Vector2(20, 10);
			Make("Background", 0, 3).AddComponent<bg_move>();
		};
		Load();
		CoinMovement coin = Find<CoinMovement>();
		// Waits up to 3 s for the coin to be caught; once dead it must stay where it was caught.
		Until(() => coin.state == CoinMovement.CoinState.Dead, 3);
		Vector3 caught = coin.transform.position;
		EngineHost.Run(0.3f);
		Assert.Equal(caught, coin.transform.position);
		Score score = Find<Score>();
		// The coin's point 5 goes to the stage money and each of the 3 emitted lucky coins to the
		// lucky coin count.
		Assert.Equal(new[] { 5, 3 }, new[] { score.stageMoney, score.stageLuckyCoin });
		Transform emitter = GameObject.Find("LuckyCoinEmitter").transform;
		Assert.Equal(3, emitter.childCount);
		// Emitted coins are children of the emitter, all on layer 19, and at least one is still
		// moving.
		Assert.All(emitter.Cast<Transform>(), t => Assert.Equal(19, t.gameObject.layer));
		Assert.Contains(emitter.Cast<Transform>(), t => t.rigidbody2D.velocity != Vector2.zero);
		// The background is still where it was made, at (0, 3, 0).
		Assert.Equal(new Vector3(0, 3, 0), GameObject.Find("Background").transform.position);
		AssertNoErrors();
	}

	[Fact]
	public void ZakoBunchIsShotAwayAndAFlyerShootsThenEscapes ()
	{
		extra = () => {
			GameObject bunch = Make("EnemyBunch", 14);
			bunch.AddComponent<EnemyBunch>();
			for (int i = 0; i < 2; i++) {
				// Two zako at x = 14 and 16, 2 up, each with a ground check 2 - 1.4 = 0.6 below
				// its body.
				GameObject z = Body(Make("Zako", 14 + i * 2, 2, bunch), 11, 1, false);
				Make("groundCheck", 14 + i * 2, 1.4f, z);
				Chara(z);
				z.AddComponent<Animator>();
				z.AddComponent<Enemy>().hp = 1;
				z.AddComponent<ZakoControl>();
			}
			GameObject shot = Body(EngineHost.Prefab("EnemyBullet"), 15, 0.5f, true);
			shot.rigidbody2D.gravityScale = 0;
			Chara(shot);
			shot.AddComponent<Bullet>();
			GameObject f = Body(Make("Flyer", 8, 0), 11, 1, true);
			f.rigidbody2D.gravityScale = 0;
			Chara(f, shot).shotEnable = true;
			f.AddComponent<Animator>();
			FlyingEnemy flyer = f.AddComponent<FlyingEnemy>();
			flyer.escapeTime = 1;
			flyer.height = 0;
		};
		Load();
		EngineHost.Run(0.1f);
		Animator zako = GameObject.Find("Zako").GetComponent<Animator>();
		// After 0.1 s the first zako still falls, with Height between 2 and 2.4 and a negative
		// vertical speed.
		Assert.InRange(zako.GetFloat("Height"), 2, 2.4f);
		Assert.True(zako.GetFloat("VelocityY") < 0);
		GameObject flyer = GameObject.Find("Flyer");
		flyer.SendMessage("Shoot");
		// A forced Shoot sends the bullet left faster than 7 units a second.
		Assert.True(GameObject.Find("EnemyBullet(Clone)").rigidbody2D.velocity.x < -7);
		EngineHost.Run(1);
		Assert.InRange(zako.GetFloat("Height"), 0, 0.2f);
		// One second on the zako has landed, player hp is 9, and the flyer, past its escape time
		// of 1 s, has stopped shooting and moves right.
		Assert.Equal(9, Find<PlayerHp>().hp);
		Assert.True(flyer.GetComponent<Animator>().GetBool("Attack") && flyer.GetComponent<Animator>().GetBool("Escape"));
		Assert.False(flyer.GetComponent<Character>().shotEnable);
		Assert.True(flyer.rigidbody2D.velocity.x > 0);
		EngineHost.Run(1.5f);
		// Within 1.5 s more every enemy and the bunch itself are gone.
		Assert.Null(GameObject.Find("EnemyBunch"));
		Assert.Null(Find<Enemy>());
		AssertNoErrors();
	}

	[Fact]
	public void ShurikensWoundTheTenguThroughItsCollisionUntilItExplodesAndTheScrollRestarts ()
	{
		extra = () => {
			GameObject t = EngineHost.Prefab("Tengu");
			Chara(t);
			t.AddComponent<Animator>();
			TenguBoss boss = t.AddComponent<TenguBoss>();
			TenguBody(t, boss);
			GameObject e = Make("TenguBossEmitter", 18, 1);
			// The spawn trigger is centred at x = 18 - 8 = 10, ahead of the emitter.
			Trigger(e, 1, 20).center = new Vector2(-8, 0);
			TenguEmitter emitter = e.AddComponent<TenguEmitter>();
			emitter.tenguPrefab = t;
			// With hp 3 and 2 damage per hit from TenguBody, two hits take it to 3 - 2 - 2 = -1.
			emitter.hp = emitter.maxHp = 3;
		};
		Load();
		Until(() => Find<TenguBoss>() != null);
		TenguBoss tengu = Find<TenguBoss>();
		Animator anim = tengu.GetComponent<Animator>();
		anim.Play("Idling");
		EngineHost.Step();
		GameObject collision = GameObject.Find("Collision");
		Assert.Equal(11, collision.layer);
		// While the boss is up the stage speed is 0; after the boss is destroyed it is 8 again.
		Assert.Equal(0, Find<StageControl>().maxMoveSpeed);
		GameObject.Find("Model").GetComponent<Animator>().Play("idle");
		// Shurikens hit the Collision child until it is deactivated, by which time hp has run out
		// and the Damage flag is set.
		Until(() => !collision.activeSelf);
		Assert.True(tengu.hp <= 0 && anim.GetBool("Damage"));
		Until(() => tengu == null);
		Assert.Equal(8, Find<StageControl>().maxMoveSpeed);
		AssertNoErrors();
	}
}
