using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in's world is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh world and fresh saved data, and small builders for the objects a
/// scene would hold.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly string prefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

	protected GameTest ()
	{
		EngineHost.Reset(prefsPath);
		// TutorialManager keeps one copy across scenes by a static flag: it starts over. BGMSource's
		// static copy went with the old world.
		typeof(CalreDor.Tutorial.TutorialManager).GetField("created", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
	}

	public void Dispose ()
	{
		EngineHost.Reset(prefsPath);
		File.Delete(prefsPath);
	}

	/// <summary>Reloads the saved data, as a new run of the game would.</summary>
	protected void Restart ()
	{
		EngineHost.Reset(prefsPath);
	}

	protected static GameObject Make (string name, float x = 0, float y = 0, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}

	protected static Camera MakeCamera ()
	{
		GameObject go = Make("Main Camera");
		go.tag = "MainCamera";
		return go.AddComponent<Camera>();
	}

	protected static DataCarrier MakeDataCarrier ()
	{
		return Make("DataCarrier").AddComponent<DataCarrier>();
	}

	protected static AudioClip Clip (float seconds = 0.5f)
	{
		return AudioClip.Create("clip", (int)(seconds * 44100), 1, 44100, false, false);
	}

	/// <summary>An AudioSource with an AudioControl holding clips of the given lengths.</summary>
	protected static AudioControl AddAudio (GameObject go, int clips = 8)
	{
		go.AddComponent<AudioSource>();
		AudioControl audio = go.AddComponent<AudioControl>();
		audio.clips = new AudioClip[clips];
		for (int i = 0; i < clips; i++)
			audio.clips[i] = Clip();
		return audio;
	}

	/// <summary>A click at GUI coordinates (y from the top).</summary>
	protected static void Gui (float x, float y)
	{
		EngineHost.Click(new Vector3(x, Screen.height - y, 0));
	}

	/// <summary>Game code threw nothing (the engine logs and swallows what scripts throw).</summary>
	protected static void AssertNoErrors ()
	{
		Assert.Empty(EngineHost.Exceptions);
	}
}
