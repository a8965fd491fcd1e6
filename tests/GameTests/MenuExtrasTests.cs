/*
 * Tests drag scrolling and a sound triggered by the player's approach. Map builds the
 * map-selection map with ten stages and one bonus stage, and DebugToolsTests also uses it. Drag
 * presses, moves and releases the mouse at world points on y = -2, stepping after each move so the
 * scroll components see every one. The tests cover the map following drags and coasting after a
 * flick, the skill list snapping between stops with a sound, and Sound repeating and fading as the
 * player comes near.
 */
using UnityEngine;
using Xunit;
using CalreDor.MapSelection;
using CalreDor.SkillProcess;

public class MenuExtrasTests : GameTest
{
	/// <summary>The map of the map selection scene: ten stages, one bonus stage, scrolling.</summary>
	internal static MapControl Map ()
	{
		MakeCamera();
		Make("BottomLeft", -7, -5);
		Make("TopRight", 7, 5);
		GameObject map = Make("Map");
		map.AddComponent<Rigidbody2D>().gravityScale = 0;
		map.AddComponent<BoxCollider2D>().size = new Vector2(30, 6);
		map.AddComponent<ScrollControl>();
		MapControl m = map.AddComponent<MapControl>();
		m.stagePosition = new GameObject[10];
		for (int i = 0; i < 10; i++) {
			GameObject stage = m.stagePosition[i] = Make("Stage_" + (i + 1), i - 5, 0, map);
			stage.AddComponent<BoxCollider>().enabled = false;
			foreach (string mark in new[] { "Target", "Clear" })
				Make("map_select_mark_" + mark, parent: stage).AddComponent<SpriteRenderer>().enabled = false;
		}
		GameObject bonus = Make("BonusStage_1", 0, 2, map);
		bonus.AddComponent<BoxCollider>();
		bonus.AddComponent<SpriteRenderer>();
		m.bonusStagePosition = new[] { bonus };
		m.bonusMaterials = new[] { new Material(), new Material() };
		m.ninjaPrefab = EngineHost.Prefab("Ninja");
		m.ninjaPrefab.tag = "Player";
		return m;
	}

	// Presses at world x (y = -2), moves through the other xs and releases.
	static void Drag (params float[] xs)
	{
		for (int i = 0; i < xs.Length; i++) {
			Vector3 at = Camera.main.WorldToScreenPoint(new Vector3(xs[i], -2, 0));
			if (i == 0)
				EngineHost.MouseDown(at);
			else
				EngineHost.MouseMove(at);
			EngineHost.Step();
		}
		EngineHost.MouseUp();
		EngineHost.Step();
	}

	[Fact]
	public void MapFollowsADragWithinBoundsAndAFlickOutOfRangeCarriesItToTheEnd ()
	{
		MakeDataCarrier();
		Transform map = Map().transform;
		EngineHost.Step();
		Assert.Equal(5f, map.position.x);
		// After the drag 0 → 2 → -1 and half a second to settle, the map sits at 2.5.
		Drag(0, 2, -1);
		EngineHost.Run(0.5f);
		Assert.Equal(2.5f, map.position.x, 3);
		// A long, fast drag to the left keeps the map moving after release. It is between -1 and 0
		// after one second and reaches its end at -5.5 three seconds later.
		Drag(0, -7.4f);
		EngineHost.Run(1);
		Assert.InRange(map.position.x, -1, 0);
		EngineHost.Run(3);
		Assert.Equal(-5.5f, map.position.x);
		AssertNoErrors();
	}

	[Fact]
	public void SkillListSnapsToTheNextStopOrBack ()
	{
		MakeDataCarrier();
		MakeCamera();
		Make("BottomLeft", -7, -5);
		Make("TopRight", 7, 5);
		GameObject list = Make("List");
		list.AddComponent<BoxCollider2D>().size = new Vector2(30, 6);
		AddAudio(list, 1);
		ScrollController scroll = list.AddComponent<ScrollController>();
		scroll.minPositionX = -8;
		scroll.maxPositionX = 0;
		// num indexes these stops, which all lie within -8 to 0.
		scroll.stopPositionX = new float[] { 0, -4, -8 };
		EngineHost.Step();
		// A two-unit drag to the left snaps forward to stop 1 at -4 and plays one sound.
		Drag(0, -2);
		EngineHost.Run(0.5f);
		Assert.Equal(new object[] { 1, -4f, 1 }, new object[] { scroll.num, list.transform.position.x, list.audio.playCount });
		// A half-unit drag is too short, so the list springs back from -4.5 to -4 without a sound.
		Drag(0, -0.5f);
		Assert.Equal(-4.5f, list.transform.position.x, 3);
		EngineHost.Run(0.5f);
		Assert.Equal(new object[] { 1, -4f, 1 }, new object[] { scroll.num, list.transform.position.x, list.audio.playCount });
		// Dragging 7.4 to the right snaps back to stop 0 and plays the sound again.
		Drag(0, 3, 7.4f);
		EngineHost.Run(0.5f);
		Assert.Equal(new object[] { 0, 0f, 2 }, new object[] { scroll.num, list.transform.position.x, list.audio.playCount });
		AssertNoErrors();
	}

	[Fact]
	public void SoundPlaysEachIntervalAndFadesOutWhenThePlayerComes ()
	{
		GameObject go = Make("Sound");
		go.AddComponent<AudioSource>();
		go.AddComponent<BoxCollider>().isTrigger = true;
		go.AddComponent<Sound>();
		GameObject player = Make("Player", 5, 0);
		player.tag = "Player";
		player.AddComponent<Rigidbody>();
		player.AddComponent<BoxCollider>();
		EngineHost.Run(4.1f);
		Assert.Equal(2, go.audio.playCount);
		// With the player inside the trigger, volume falls to 0.6 within 0.3 seconds and the
		// object is destroyed before 0.7.
		player.transform.position = Vector3.zero;
		EngineHost.Run(0.3f);
		Assert.Equal(0.6f, go.audio.volume, 3);
		EngineHost.Run(0.4f);
		Assert.True(go == null);
		AssertNoErrors();
	}
}
