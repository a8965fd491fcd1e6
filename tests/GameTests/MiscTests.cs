/*
 * Drives single components frame by frame and checks what each one shows or changes: the
 * screenshot key, the result screen's stage, score and stars, the retry button, camera-driven
 * parallax and rotation with shake and wind, chained alpha tweens, and particle cleanup. Each test
 * builds its objects with the GameTest helpers, advances frames with Step or Run, asserts, and
 * ends with AssertNoErrors.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MiscTests : GameTest
{
	[Fact]
	public void SKeySavesADatedScreenshot ()
	{
		// Whether the folder already existed decides whether cleanup removes it.
		string dir = Path.Combine(Application.dataPath, "Screenshots");
		bool existed = Directory.Exists(dir);
		Make("Camera").AddComponent<sc_camera>();
		EngineHost.Step();
		// Taken one second back, so a file stamped in the same second as the key press still
		// counts as made by this test.
		DateTime before = DateTime.Now.AddSeconds(-1);
		EngineHost.KeyDown("s");
		EngineHost.Step();
		EngineHost.Step();
		// Cleanup runs before the assertions, so a failing check still leaves no screenshot
		// behind.
		string[] made = Array.FindAll(Directory.GetFiles(dir), f => File.GetLastWriteTime(f) >= before);
		Array.ForEach(made, File.Delete);
		if (!existed)
			Directory.Delete(dir);
		// Assert.Single fails unless exactly one file was made, and its name must parse as a local
		// time in whole seconds.
		DateTime t = DateTime.ParseExact(Path.GetFileNameWithoutExtension(Assert.Single(made)), "yyyy-MM-dd-HH-mm-ss", null);
		// The name drops fractions of a second, so the lower bound sits one more second back.
		Assert.InRange(t, before.AddSeconds(-1), DateTime.Now);
		Assert.EndsWith(".png", made[0]);
		AssertNoErrors();
	}

	/// <summary>
	/// Builds a result screen for stage 3 with two stars and the given score, with a clickable Next
	/// object, and steps one frame so it starts.
	/// </summary>
	static ResultNext Result (int score)
	{
		MakeCamera();
		MakeDataCarrier();
		GameObject next = Make("Next", 0, -3);
		next.AddComponent<BoxCollider2D>();
		ResultNext r = Make("Result").AddComponent<ResultNext>();
		r.nextScene = next.AddComponent<NextScene>();
		r.stageNumber = 3;
		r.score = score;
		r.star = 2;
		r.stageNumberGUI = Make("StageNumber").AddComponent<GUIText>();
		r.scoreGUI = Make("Score").AddComponent<GUIText>();
		r.starPrefab = EngineHost.Prefab("Star");
		EngineHost.Step();
		return r;
	}

	[Fact]
	public void ResultShowsStageScoreAndStarsAndNextGoesToTheFollowingStage ()
	{
		EngineHost.RegisterScene("Stage_4", () => MakeCamera());
		ResultNext r = Result(1234567);
		Assert.Equal("3", r.stageNumberGUI.text);
		// The score is grouped by thousands, so 1234567 reads 1,234,567.
		Assert.Equal("1,234,567", r.scoreGUI.text);
		// The stars appear one at a time: one child after 1.6 s, the second by 2.1 s, at the
		// asserted position.
		EngineHost.Run(1.6f);
		Assert.Equal(1, r.transform.childCount);
		EngineHost.Run(0.5f);
		Assert.Equal(2, r.transform.childCount);
		Assert.Equal(new Vector3(0, -0.4f, -0.5f), r.transform.GetChild(1).position);
		// Next loads stage 4, one past stage number 3, so that scene must be registered first.
		EngineHost.ClickObject(r.nextScene.gameObject);
		Assert.Equal("Stage_4", Application.loadedLevelName);
		AssertNoErrors();
	}

	[Fact]
	public void ScoreBelowAThousandHasNoComma ()
	{
		// 999 fits in one group of three digits, so no separator appears.
		Assert.Equal("999", Result(999).scoreGUI.text);
		AssertNoErrors();
	}

	[Theory]
	[InlineData("space")]
	[InlineData("touch")]
	[InlineData("click")]
	public void RetryRestartsTheFirstStage (string how)
	{
		MakeCamera();
		EngineHost.RegisterScene("Stage_1-1", () => MakeCamera());
		GameObject retry = Make("Retry");
		retry.AddComponent<BoxCollider2D>();
		retry.AddComponent<RetryButton>();
		EngineHost.Step();
		// Each of the three inputs alone must trigger the restart: a click on the collider, the
		// space key, or one touch.
		if (how == "click")
			EngineHost.ClickObject(retry);
		else if (how == "space")
			EngineHost.KeyDown("space");
		else
			EngineHost.TouchCount = 1;
		EngineHost.Step();
		Assert.Equal("Stage_1-1", Application.loadedLevelName);
		AssertNoErrors();
	}

	[Fact]
	public void ParallaxRotationShakeAndWindFollowTheirRules ()
	{
		Camera cam = MakeCamera();
		CameraShake shake = cam.gameObject.AddComponent<CameraShake>();
		GameObject bg = Make("Background", 0, 2);
		bg.AddComponent<MeshRenderer>();
		bg.AddComponent<Background>();
		GameObject moon = Make("Moon", 5, 4);
		moon.AddComponent<Moon>();
		CharacterRotation rot = Make("Ninja").AddComponent<CharacterRotation>();
		rot.initialAngle = 30;
		rot.angularVelocity = 90;
		GameObject wind = Make("Wind", 0, 0);
		wind.AddComponent<BoxCollider>().isTrigger = true;
		MufflerWind mw = wind.AddComponent<MufflerWind>();
		mw.coefficient = 2;
		mw.velocity = new Vector3(-5, 0, 0);
		Rigidbody cloth = Make("Cloth").AddComponent<Rigidbody>();
		cloth.gameObject.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
		EngineHost.Step();
		Assert.Equal(30f, rot.transform.eulerAngles.y, 3);
		// Moving the camera to (40, 1) drives the background height and texture offset and the
		// moon position checked below.
		cam.transform.position = new Vector3(40, 1, 0);
		EngineHost.Step();
		// One more frame at 90 degrees a second adds 1.5 degrees to the initial 30, as 90 × 1/60 =
		// 1.5.
		Assert.Equal(31.5f, rot.transform.eulerAngles.y, 3);
		Assert.Equal(1.9f, bg.transform.position.y, 4);
		Assert.Equal(0.2f, bg.renderer.material.mainTextureOffset.x, 4);
		Assert.Equal(new Vector3(4.8f, 3.9f, 0), moon.transform.position);
		shake.Shake(0.5f, 0.6f);
		EngineHost.Step();
		// Right after Shake the camera y has left its rest value 1 but stays within 0.6 of it; 0.6
		// s later the camera is back exactly at rest.
		Assert.InRange(cam.transform.position.y, 0.4f, 1.6f);
		Assert.NotEqual(1f, cam.transform.position.y);
		EngineHost.Run(0.6f);
		Assert.Equal(new Vector3(40, 1, 0), cam.transform.position);
		// The cloth sits inside the wind's trigger and is pushed toward the wind velocity of -5 on
		// x without reaching it.
		Assert.InRange(cloth.velocity.x, -4.9f, -1f);
		AssertNoErrors();
	}

	[Fact]
	public void TweenChainsOnFinishAndPingPongTurnsBack ()
	{
		WhTweenAlphaSprite[] tw = new WhTweenAlphaSprite[2];
		for (int i = 0; i < 2; i++) {
			tw[i] = Make("Sprite").AddComponent<WhTweenAlphaSprite>();
			tw[i]._Duration = 0.5f;
		}
		// The first tween sends Play to the second's object when it finishes, so the second starts
		// only after the first.
		tw[0]._EventReceiver = tw[1].gameObject;
		tw[0]._CallWhenFinished = "Play";
		tw[1]._PlayStyle = WhTweenAlphaSprite.PLAY_STYLE.PingPong;
		tw[1]._FromAlpha = 0.7f;	// Lerp from 0.7 to 0.1 ends a rounding step off 0.1
		tw[1]._ToAlpha = 0.1f;
		Assert.False(tw[0].enabled || tw[1].enabled);
		tw[0].Play();
		EngineHost.Step();
		Assert.Equal(0f, tw[0].GetComponent<SpriteRenderer>().color.a, 1);
		// After 0.6 s the first 0.5 s tween has ended at full alpha and disabled itself, having
		// started the second.
		EngineHost.Run(0.6f);
		Assert.Equal(1f, tw[0].GetComponent<SpriteRenderer>().color.a);
		Assert.False(tw[0].enabled);
		Assert.True(tw[1].enabled);
		EngineHost.Run(0.6f);
		// Ping-pong: 0.6 s into a 0.5 s run from 0.7 toward 0.1 it has turned back, so alpha lies
		// between the ends and the tween stays enabled.
		Assert.InRange(tw[1].GetComponent<SpriteRenderer>().color.a, 0.15f, 0.6f);
		Assert.True(tw[1].enabled);
		AssertNoErrors();
	}

	[Fact]
	public void ParticlesEndTheirObjectThenTheParentEnds ()
	{
		GameObject parent = Make("Effects");
		ParticleParentControl ppc = parent.AddComponent<ParticleParentControl>();
		GameObject child = Make("Smoke", 0, 0, parent);
		child.AddComponent<ParticleSystem>().duration = 0.5f;
		ParticleControl pc = child.AddComponent<ParticleControl>();
		int ended = 0;
		// The child adds 1 and the parent 10, so 11 shows each handler fired exactly once.
		pc.endHandler += () => ended++;
		ppc.endHandler += () => ended += 10;
		EngineHost.Run(0.4f);
		Assert.Equal(0, ended);
		EngineHost.Run(0.2f);
		// A destroyed Unity object compares equal to null: the child ends between 0.4 s and 0.6 s,
		// past its 0.5 s duration, and the parent one frame after.
		Assert.True(child == null);
		EngineHost.Step();
		Assert.Equal(11, ended);
		Assert.True(parent == null);
		AssertNoErrors();
	}
}
