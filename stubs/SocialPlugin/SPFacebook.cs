// Stand-in for the social sharing plugin's Facebook service (see README): not the plugin. Nothing
// leaves the machine; a post is recorded here.
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Facebook sign-in and posting. Results reach the listeners added for their event names.
/// </summary>
public class SPFacebook : SA_Singleton<SPFacebook> {
	// Only tests set this, to make Login fail.
	public static bool loginFails;

	// The last post.
	public static string postedText;
	public static Texture2D postedImage;

	public bool IsLoggedIn { get; private set; }

	private Dictionary<string, System.Action> listeners = new Dictionary<string, System.Action>();

	public void addEventListener(string eventName, System.Action listener) {
		System.Action current;
		listeners.TryGetValue(eventName, out current);
		listeners[eventName] = current + listener;
	}

	public void removeEventListener(string eventName, System.Action listener) {
		System.Action current;
		if(listeners.TryGetValue(eventName, out current)) {
			listeners[eventName] = current - listener;
		}
	}

	/// <summary>
	/// Ready is reported on the next frame, as the service answers after the caller has set up.
	/// </summary>
	public void Init() {
		StartCoroutine(ReportInited());
	}

	IEnumerator ReportInited() {
		yield return null;
		Dispatch("facebook_inited");
	}

	public void Login(string scopes) {
		if(loginFails) {
			Dispatch("authentication_failed");
		} else {
			IsLoggedIn = true;
			Dispatch("authentication_succeeded");
		}
	}

	public void PostImage(string text, Texture2D picture) {
		postedText = text;
		postedImage = picture;
		Dispatch("post_succeeded");
	}

	public void Logout() {
		IsLoggedIn = false;
	}

	private void Dispatch(string eventName) {
		System.Action listener;
		if(listeners.TryGetValue(eventName, out listener)) {
			listener();
		}
	}
}
