// Stand-in for the social sharing plugin's share calls (see README): not the plugin. Nothing
// leaves the machine; a share is recorded here.
using UnityEngine;

public class SPShareUtility {
	// The last Twitter share.
	public static string twitterText;
	public static Texture2D twitterImage;

	public static void TwitterShare(string text, Texture2D picture) {
		twitterText = text;
		twitterImage = picture;
	}
}
