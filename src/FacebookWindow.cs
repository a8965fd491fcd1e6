/*
 * A post window that registers SPFacebook event handlers and starts initialisation on Awake; once
 * initialised it logs in if needed, and posting is refused until authenticated is true. Posting or
 * cancelling re-enables both share colliders and destroys the window, and any post result logs
 * out.
 */
using UnityEngine;
using CalreDor.Common;

public class FacebookWindow : MonoBehaviour {

	public Collider2D twitterCollider2D;
	public Collider2D facebookCollider2D;
	public PostText postTextArea;
	public Texture2D texCaptureScreen;
	
	bool authenticated;
	
	void Awake () {

		SA_Singleton<SPFacebook>.instance.addEventListener("facebook_inited", OnInit);     
		SA_Singleton<SPFacebook>.instance.addEventListener("authentication_succeeded", OnAuth);     
		SA_Singleton<SPFacebook>.instance.addEventListener("authentication_failed", OnAuthFailed);  
		SA_Singleton<SPFacebook>.instance.addEventListener("post_failed", OnPost);  
		SA_Singleton<SPFacebook>.instance.addEventListener("post_succeeded", OnPost);  
		
        
		SA_Singleton<SPFacebook>.instance.Init();     
	}
	
	void OnInit () {

		if(SA_Singleton<SPFacebook>.instance.IsLoggedIn) {
			authenticated = true;
		} else {
			// Login asks for these permissions; success arrives through OnAuth, and failure closes
			// the window through OnAuthFailed.
			SA_Singleton<SPFacebook>.instance.Login("email,publish_actions");
		}
	}
	
	void OnAuth() {

		authenticated = true;
	}

	void OnAuthFailed() {

		OnCancelButtonDown();
	}

	public void OnPostButtonDown(string tweet) {
     	
		if(!authenticated) {
			return;
		}

		twitterCollider2D.enabled = true;
		facebookCollider2D.enabled = true;
		// Unity defers Destroy to the end of the frame, so the PostImage call below still runs.
		Destroy(this.gameObject);
		
     	SA_Singleton<SPFacebook>.instance.PostImage(postTextArea.text, texCaptureScreen);
   	}

	void OnPost() {

		SA_Singleton<SPFacebook>.instance.Logout();
	}

	void OnDestroy () {

		// Removes the same five handlers that Awake added, so the singleton keeps no callback to
		// this destroyed object.
		SA_Singleton<SPFacebook>.instance.removeEventListener("facebook_inited", OnInit);
		SA_Singleton<SPFacebook>.instance.removeEventListener("authentication_succeeded", OnAuth);
		SA_Singleton<SPFacebook>.instance.removeEventListener("authentication_failed", OnAuthFailed);
		SA_Singleton<SPFacebook>.instance.removeEventListener("post_failed", OnPost);
		SA_Singleton<SPFacebook>.instance.removeEventListener("post_succeeded", OnPost);
	}

	public void OnCancelButtonDown() {

		twitterCollider2D.enabled = true;
		facebookCollider2D.enabled = true;
		Destroy(this.gameObject);
	}
}
