// The example host: does the engine's part of starting the game on the stand-in. It builds the
// title scene from the game's classes, plays the opening, presses start and follows the game into
// the scene it loads. Scenes are not written: each is built here as the scene would hold it.
using System;
using UnityEngine;
using CalreDor.Opening;
using CalreDor.Present;

static class Program
{
	static void Main ()
	{
		EngineHost.Reset();
		EngineHost.RegisterScene("00_Title", BuildTitle);
		EngineHost.RegisterScene("01_Present", BuildPresent);
		EngineHost.RegisterScene("02_MapSelection", () => MainCamera());

		EngineHost.LoadScene("00_Title");
		EngineHost.Run(1f);
		Console.WriteLine("scene loaded: " + Application.loadedLevelName);

		// The camera's opening animation ends with its event, which shows the menu.
		GameObject camera = Camera.main.gameObject;
		camera.SendMessage("OnAnimationFinish");
		EngineHost.Step();
		GameObject start = GameObject.Find("StartButton");
		Console.WriteLine("menu shown: " + (start != null) + ", next scene: " + start.GetComponent<StartButton>().nextSceneName);

		EngineHost.ClickObject(start);
		Console.WriteLine("start pressed, click sound played: " + start.audio.lastPlayed.name);
		EngineHost.Run(1f);
		Console.WriteLine("scene loaded: " + Application.loadedLevelName);
		Console.WriteLine("lucky coin saved: " + PlayerPrefs.GetInt("LuckyCoin"));

		// After its wait, a tap on the present moves on.
		EngineHost.Run(3f);
		EngineHost.Click(new Vector3(Screen.width / 2, Screen.height / 2, 0));
		Console.WriteLine("scene loaded: " + Application.loadedLevelName);
		foreach (Exception e in EngineHost.Exceptions)
			Console.WriteLine("error: " + e.Message);
	}

	static GameObject MainCamera ()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		return camera;
	}

	static void BuildTitle ()
	{
		new GameObject("DataCarrier").AddComponent<DataCarrier>();

		// The menu is hidden until the opening ends.
		GameObject start = new GameObject("StartButton");
		start.SetActive(false);
		start.transform.position = new Vector3(0, -2, -1);
		start.AddComponent<BoxCollider2D>().size = new Vector2(3, 1);
		start.AddComponent<AudioSource>();
		start.AddComponent<AudioControl>().clips = new AudioClip[] { AudioClip.Create("click", 22050, 1, 44100, false, false) };
		start.AddComponent<StartButton>();

		GameObject camera = MainCamera();
		camera.AddComponent<Animator>();
		camera.AddComponent<CalreDor.Opening.MainCamera>().gObjs = new GameObject[] { start };

		GameObject background = new GameObject("BackGround");
		background.AddComponent<BoxCollider2D>().size = new Vector2(20, 12);
		background.AddComponent<BackGround>().gObjs = new GameObject[] { start };
	}

	static void BuildPresent ()
	{
		MainCamera();
		new GameObject("FirstBonus").AddComponent<FirstBonus>();
		PresentNextScene next = new GameObject("PresentNextScene").AddComponent<PresentNextScene>();
		next.waitSeconds = 3;
		next.sceneName = "02_MapSelection";
	}
}
