/*
 * Tests for the tutorial flow. Helpers build bare objects: a hidden speech bubble, workers, a
 * player body and trigger components. The tests drive them with EngineHost steps, simulated time
 * and space-key taps. The bubble's OnAppearFinish and OnDisappearFinish messages are sent by hand.
 * The manager tests register scene builders with EngineHost and follow how TutorialManager.State
 * moves on scene loads and SetFlag calls.
 */
using CalreDor.Tutorial;
using UnityEngine;
using Xunit;

public class TutorialTests : GameTest
{
	// The speech bubble: Fukidashi on a child of a hidden parent, as Appear shows the parent.
	static Fukidashi Bubble ()
	{
		GameObject parent = Make("Bubble");
		parent.SetActive(false);
		GameObject go = Make("Fukidashi", 0, 0, parent);
		Fukidashi f = go.AddComponent<Fukidashi>();
		f.meshRenderer = go.AddComponent<MeshRenderer>();
		f.textMesh = go.AddComponent<TextMesh>();
		f.animator = go.AddComponent<Animator>();
		return f;
	}

	static TutorialWorker Worker (TutorialManager.State state, string nextScene = "")
	{
		TutorialWorker w = Make("Worker " + state).AddComponent<TutorialWorker>();
		w.state = state;
		w.fukidashi = Bubble();
		// Both languages get the same two messages, so the text asserts hold under any language,
		// and the empty collider arrays leave nothing to toggle.
		w.messages_en = w.messages_ja = new[] { "one", "two" };
		w.disableColliders = w.enableColliders = new Collider[0];
		w.disableCollider2Ds = w.enableCollider2Ds = new Collider2D[0];
		w.nextScene = nextScene;
		return w;
	}

	static GameObject Player ()
	{
		GameObject p = Make("Player");
		p.layer = LayerMask.NameToLayer("Player");
		p.AddComponent<Rigidbody2D>().gravityScale = 0;
		p.AddComponent<BoxCollider2D>();
		return p;
	}

	/// <summary>
	/// The field is set by reflection, so T must have a public instance field named fukidashi;
	/// otherwise GetField returns null and SetValue throws.
	/// </summary>
	static T Trigger<T> (Fukidashi f) where T : MonoBehaviour
	{
		GameObject go = Make(typeof(T).Name);
		go.AddComponent<BoxCollider2D>().isTrigger = true;
		T t = go.AddComponent<T>();
		typeof(T).GetField("fukidashi").SetValue(t, f);
		return t;
	}

	/// <summary>
	/// Press and release fall in separate steps, so the key is seen down in one frame and up in the
	/// next.
	/// </summary>
	static void Tap ()
	{
		EngineHost.KeyDown("space");
		EngineHost.Step();
		EngineHost.KeyUp("space");
		EngineHost.Step();
	}

	[Fact]
	public void WorkerGuidesThePlayerAndLoadsTheNextScene ()
	{
		TutorialManager manager = Make("Tutorial").AddComponent<TutorialManager>();
		MakeDataCarrier();
		TutorialWorker worker = null;
		// The worker is created by the scene builder, so it exists only after the load below.
		EngineHost.RegisterScene("02_MapSelection", () => worker = Worker(TutorialManager.State.MapSelection, "Stage_1"));
		EngineHost.RegisterScene("Stage_1", () => MakeCamera());
		EngineHost.LoadScene("02_MapSelection");
		EngineHost.Step();
		Fukidashi f = worker.fukidashi;
		Assert.True(f.gameObject.activeInHierarchy);
		Assert.Equal("one", f.textMesh.text);
		f.SendMessage("OnAppearFinish");
		// After the bubble appears, a tap 0.6 s later moves to "two", but an immediate second tap
		// does not. Taps advance only after enough time has passed.
		EngineHost.Run(0.6f);
		Tap();
		Assert.Equal("two", f.textMesh.text);
		Tap();
		Assert.Equal("two", f.textMesh.text);
		EngineHost.Run(0.6f);
		Tap();
		Assert.True(f.animator.GetBool("Disappear"));
		f.SendMessage("OnDisappearFinish");
		EngineHost.Step();
		Assert.Equal("Stage_1", Application.loadedLevelName);
		// Loading Stage_1 moves the manager on to the Stage state.
		Assert.Equal(TutorialManager.State.Stage, manager.state);
		AssertNoErrors();
	}

	[Fact]
	public void StatesStepOnFlagsAndLoadsWorkersRunOnlyInTheirStateAndEndSaves ()
	{
		TutorialManager manager = Make("Tutorial").AddComponent<TutorialManager>();
		DataCarrier data = MakeDataCarrier();
		TutorialWorker a = null, b = null;
		EngineHost.RegisterScene("Scene", () => {
			a = Worker(TutorialManager.State.CharSelect);
			b = Worker(TutorialManager.State.CharSelect_Skill, "Scene");
			b.cursor = Make("Cursor");
			b.cursor.SetActive(false);
		});
		// L: a scene load, F: SetFlag, in the order of the tutorial's states up to the last load.
		string steps = "LLFLFLLLFFLFLFL";
		for (int i = 0; i < steps.Length; i++) {
			if (steps[i] == 'L')
				EngineHost.LoadScene("Scene");
			else
				manager.SetFlag();
			EngineHost.Step();
			// Each load or flag moves the state on by exactly one, so the i-th action reaches enum
			// value i + 1.
			Assert.Equal((TutorialManager.State)(i + 1), manager.state);
			if (manager.state == TutorialManager.State.CharSelect) {
				Assert.True(a.gameObject.activeSelf && a.fukidashi.gameObject.activeInHierarchy);
				Assert.False(b.gameObject.activeSelf);
			}
			if (manager.state == TutorialManager.State.CharSelect_Skill) {
				// One more step is taken before the asserts, by which point the earlier worker a
				// is expected to be destroyed.
				EngineHost.Step();
				Assert.True(a == null);
				Assert.True(b.gameObject.activeSelf && b.fukidashi.gameObject.activeInHierarchy);
				b.fukidashi.SendMessage("OnDisappearFinish");
				Assert.True(b.cursor.activeSelf);
				// Values set mid-tutorial are expected to survive the Restart below.
				data.luckyCoin = 4;
				data.itemSlot[2] = 5;
			}
		}
		// Activate is still unset before the final load and 1 right after it, and the manager is
		// gone one step later.
		Assert.Equal(0, PlayerPrefs.GetInt("Activate", 0));
		EngineHost.LoadScene("Scene");
		Assert.Equal(1, PlayerPrefs.GetInt("Activate", 0));
		EngineHost.Step();
		Assert.Null(Object.FindObjectOfType<TutorialManager>());
		Restart();
		data = MakeDataCarrier();
		Assert.Equal(4, data.luckyCoin);
		Assert.Equal(5, data.itemSlot[2]);
		AssertNoErrors();
	}

	[Fact]
	public void InputTriggerFreezesTimeAndAdvancesOnePressPerInterval ()
	{
		// With Japanese selected, messages_ja are shown.
		EngineHost.Language = SystemLanguage.Japanese;
		FukidashiTriggerInput t = Trigger<FukidashiTriggerInput>(Bubble());
		t.messages_ja = new[] { "ichi", "ni" };
		t.messages_en = new[] { "one", "two" };
		EngineHost.Step();
		Player();
		EngineHost.Step();
		Fukidashi f = t.fukidashi;
		Assert.True(f.gameObject.activeInHierarchy);
		Assert.Equal("ichi", f.textMesh.text);
		f.SendMessage("OnAppearFinish");
		// Time stays frozen while the bubble is up, and the first tap is ignored because 0.6 s has
		// not yet passed.
		Assert.Equal(0f, Time.timeScale);
		Tap();
		Assert.Equal("ichi", f.textMesh.text);
		EngineHost.Run(0.6f);
		Tap();
		Assert.Equal("ni", f.textMesh.text);
		EngineHost.Run(0.6f);
		Tap();
		// Closing the last message restores timeScale to 1, and the trigger object is destroyed
		// after the bubble disappears.
		Assert.Equal(1f, Time.timeScale);
		Assert.True(f.animator.GetBool("Disappear"));
		f.SendMessage("OnDisappearFinish");
		EngineHost.Step();
		Assert.False(f.gameObject.activeInHierarchy);
		Assert.True(t == null);
		AssertNoErrors();
	}

	[Fact]
	public void TimeTriggerShowsEachMessageForItsTimeAndJumpControlSetsInput ()
	{
		FukidashiTriggerTime t = Trigger<FukidashiTriggerTime>(Bubble());
		t.messageData = new[] {
			new MessageData { message_en = "one", waitSeconds = 1 },
			new MessageData { message_en = "two", waitSeconds = 1 },
		};
		JumpControl jump = Make("Jump").AddComponent<JumpControl>();
		jump.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
		PlayerControl pc = Player().AddComponent<PlayerControl>();
		// The player starts inside the Jump trigger, and JumpControl is expected to clear
		// inputEnable even with PlayerControl disabled.
		pc.enabled = false;
		jump.playerControl = pc;
		EngineHost.Run(0.03f);
		Fukidashi f = t.fukidashi;
		Assert.False(pc.inputEnable);
		Assert.Equal("one", f.textMesh.text);
		f.SendMessage("OnAppearFinish");
		// Each message shows for its waitSeconds of 1: "two" is up after 1.1 s, and the bubble
		// starts disappearing 1 s later.
		EngineHost.Run(1.1f);
		Assert.Equal("two", f.textMesh.text);
		Assert.False(f.animator.GetBool("Disappear"));
		EngineHost.Run(1f);
		Assert.True(f.animator.GetBool("Disappear"));
		f.SendMessage("OnDisappearFinish");
		EngineHost.Step();
		Assert.True(t == null);
		AssertNoErrors();
	}
}
