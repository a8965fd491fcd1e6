/*
 * Covers challenge runs: a track of segments that spawn one another through LoopTrigger, and a
 * result screen that ranks a run's distance among three saved best records, shows it and saves it.
 * The constructor sets the stage prefix and the seed records that Load reads. Segment builds the
 * track pieces that the first test passes in through the extra hook.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ChallengeRunTests : StageTest
{
	public ChallengeRunTests ()
	{
		data.stageNamePrefix = "ChallengeRun_";
		// The seeds are in descending order. The loop run lands between 30 and 500, so it becomes
		// second and 10 drops off the end.
		data.challengeRunData[0].bestRecord = new[] { 500, 30, 10 };
	}

	/// <summary>A segment: its LoopTrigger at triggerX adds the next one at x 20, and ground up to x length.</summary>
	static GameObject Segment (GameObject root, float triggerX, float length, GameObject next)
	{
		if (length > 0) {
			GameObject ground = Make("Ground", length / 2, -1.5f, root);
			ground.layer = 8;
			ground.AddComponent<BoxCollider2D>().size = new Vector2(length, 1);
		}
		LoopTrigger loop = Trigger(Make("LoopTrigger", triggerX, 0, root), 1, 20).gameObject.AddComponent<LoopTrigger>();
		// With no next segment, the segment spawns copies of itself, so the track repeats.
		loop.newStagePrefabs = new[] { next ?? root };
		loop.endPoint = Make("End", 20, 0, root).transform;
		return root;
	}

	[Fact]
	public void LoopRunEndsInRankedSavedRecord ()
	{
		groundEnd = 20;
		extra = () => Segment(Make("First"), 10, 0, Segment(EngineHost.Prefab("Segment"), 5, 10, null));
		Load("ChallengeRun_1");
		Transform player = GameObject.Find("Player").transform;
		EngineHost.Run(8);
		Assert.Null(GameObject.Find("First"));
		Assert.Equal(2, Object.FindObjectsOfType<LoopTrigger>().Count(t => t.transform.parent.name == "Segment"));
		ChallengeRunResult result = Find<ChallengeRunResult>();
		Assert.Equal((int)player.position.x, result.distance);
		Assert.Equal(1, result.rank);
		Assert.Equal("2nd " + result.distance + "m", result.currentRecordMesh.text);
		Assert.Equal(new[] { 500, result.distance, 30 }, Enumerable.Range(0, 3).Select(i => PlayerPrefs.GetInt("ChallengeRun_0_BestRecord_" + i)));
		// Retry reloads the stage, so the result screen goes away and First is built again.
		EngineHost.ClickObject(result.retryButtonObject);
		Assert.Null(Find<ChallengeRunResult>());
		Assert.NotNull(GameObject.Find("First"));
		AssertNoErrors();
	}

	/// <summary>
	/// 600 ranks first. 300 ties the second record and is placed above it. 50 beats none of them,
	/// so rank 3 changes nothing.
	/// </summary>
	[Theory]
	[InlineData(600, 0, 600, 500, 300)]
	[InlineData(300, 1, 500, 300, 300)]
	[InlineData(50, 3, 500, 300, 100)]
	public void RankingInsertsInOrderTiesAboveAndSaves (int distance, int rank, int r0, int r1, int r2)
	{
		data.challengeRunData[0].bestRecord = new[] { 500, 300, 100 };
		Load("ChallengeRun_1");
		EngineHost.Step();
		Find<StageControl>().ShowGameOver(new Vector3(distance, -20, 0));
		EngineHost.Run(1.1f);
		ChallengeRunResult result = Find<ChallengeRunResult>();
		Assert.Equal(rank, result.rank);
		Assert.Equal(rank == 0, result.newRecordRenderer.enabled);
		Assert.Equal((rank == 3 ? "" : result.rankString[rank]) + distance + "m", result.currentRecordMesh.text);
		// Reloading shows that the records were saved, not only held in memory.
		Restart();
		Assert.Equal(new[] { r0, r1, r2 }, MakeDataCarrier().challengeRunData[0].bestRecord);
		AssertNoErrors();
	}
}
