/*
 * Builds a result screen's share button, a second button and a posting window prefab, then checks
 * both share paths through static fields of SPFacebook and SPShareUtility. Share clicks the button
 * and waits out the flow; the tests then check the recorded text, image and login state, that the
 * window is gone, and that both colliders are enabled again.
 */
using UnityEngine;
using Xunit;

public class ShareTests : GameTest
{
	TwitterFacebookButton button;
	Collider2D other;
	GameObject window;

	public ShareTests ()
	{
		// These statics hold posts and the login outcome across tests, so each test instance
		// clears them before building anything.
		SPFacebook.loginFails = false;
		SPFacebook.postedText = SPShareUtility.twitterText = null;
	}

	// The result screen's share buttons, the second one's collider given as the other's, and the
	// Facebook window prefab with its text area and post and cancel buttons.
	void Build (TwitterFacebookButton.Type type)
	{
		MakeCamera();
		MakeDataCarrier();
		Make("GUICamera").AddComponent<Camera>();
		ChallengeRunResult result = Make("Result").AddComponent<ChallengeRunResult>();
		result.enabled = false;
		result.distance = 1234;
		GameObject go = Make("Share", 0, 3);
		go.AddComponent<BoxCollider2D>();
		AddAudio(go);
		button = go.AddComponent<TwitterFacebookButton>();
		button.buttonType = type;
		button.result = result;
		button.postText = "I ran {0}m";
		other = Make("Other", 0, -3).AddComponent<BoxCollider2D>();
		button.anotherCollider2D = other;
		window = EngineHost.Prefab("FacebookWindow");
		FacebookWindow fw = window.AddComponent<FacebookWindow>();
		fw.postTextArea = Make("PostText", 0, 0, window).AddComponent<PostText>();
		fw.postTextArea.guiStyle = new GUIStyle();
		fw.postTextArea.characters = 20;
		fw.postTextArea.topLeftObj = Make("TL", -4, 2, window);
		fw.postTextArea.bottomRightObj1 = Make("BR1", 0, -1, window);
		fw.postTextArea.bottomRightObj2 = Make("BR2", 4, -1, window);
		foreach (string method in new[] { "OnPostButtonDown", "OnCancelButtonDown" }) {
			GameObject b = Make(method, method == "OnPostButtonDown" ? 3 : -3, 0, window);
			b.AddComponent<BoxCollider2D>();
			AddAudio(b);
			FacebookWindowButton fb = b.AddComponent<FacebookWindowButton>();
			fb.facebookWindow = fw;
			fb.postText = fw.postTextArea;
			fb.methodName = method;
		}
		button.facebookWindowPrefab = window;
		EngineHost.Step();
	}

	void Share ()
	{
		EngineHost.ClickObject(button.gameObject);
		// The click disables both colliders at once; the tests later check they come back.
		Assert.False(button.collider2D.enabled || other.enabled);
		EngineHost.Run(0.6f);
	}

	/// <summary>
	/// An instantiated prefab takes its name plus "(Clone)", so this finds the open window, or
	/// returns null once it is destroyed.
	/// </summary>
	GameObject Window () { return GameObject.Find("FacebookWindow(Clone)"); }

	void Press (string method)
	{
		// Buttons are named after the method they call, so the method name also finds the child to
		// click.
		EngineHost.ClickObject(Window().transform.Find(method).gameObject);
		EngineHost.Run(0.6f);
	}

	[Fact]
	public void TwitterSharesTheResultWithTheCapturedScreen ()
	{
		Build(TwitterFacebookButton.Type.Twitter);
		Share();
		Assert.Equal("I ran 1234m", SPShareUtility.twitterText);
		Assert.Equal(960, SPShareUtility.twitterImage.width);
		Assert.Equal(640, SPShareUtility.twitterImage.height);
		Assert.True(button.collider2D.enabled && other.enabled);
		Assert.Null(Window());
		AssertNoErrors();
	}

	[Fact]
	public void FacebookWindowLogsInAndPostsTheEditedTextThenLogsOut ()
	{
		Build(TwitterFacebookButton.Type.Facebook);
		Share();
		FacebookWindow fw = Window().GetComponent<FacebookWindow>();
		Assert.Equal("I ran 1234m", fw.postTextArea.text);
		Assert.True(SPFacebook.instance.IsLoggedIn);
		Assert.False(button.collider2D.enabled);
		// 150 characters are cut to 140 when posted.
		fw.postTextArea.text = new string('a', 150);
		Press("OnPostButtonDown");
		Assert.Equal(new string('a', 140), SPFacebook.postedText);
		Assert.Same(ScreenCapture.Capture(), SPFacebook.postedImage);
		Assert.False(SPFacebook.instance.IsLoggedIn);
		Assert.Null(Window());
		Assert.True(button.collider2D.enabled && other.enabled);
		AssertNoErrors();
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void FacebookWindowClosesOnCancelOrFailedLoginWithoutPosting (bool loginFails)
	{
		// With a failed login the window closes by itself, so cancel is pressed only when login
		// succeeds.
		SPFacebook.loginFails = loginFails;
		Build(TwitterFacebookButton.Type.Facebook);
		Share();
		if (!loginFails)
			Press("OnCancelButtonDown");
		Assert.Null(Window());
		Assert.Null(SPFacebook.postedText);
		Assert.True(button.collider2D.enabled && other.enabled);
		AssertNoErrors();
	}
}
