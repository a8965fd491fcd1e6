/*
 * Each frame, converts three marker objects to screen points through the GUI camera and builds two
 * GUI rectangles from them: an editable text area and, to its right, the captured screen image.
 * OnGUI keeps the text to 140 characters.
 */
using UnityEngine;

public class PostText : MonoBehaviour {
	
	public string text;
	public float characters;
	
	public GameObject topLeftObj;
	public GameObject bottomRightObj1;
	public GameObject bottomRightObj2;
	
	public GUIStyle guiStyle;
	private Camera guiCamera;
	
	private Rect textRect;
	private Rect imageRect;
	
	Texture2D texCaptureScreen;
	
	void Start () {

		guiCamera = GameObject.Find("GUICamera").GetComponent<Camera>();
		texCaptureScreen = this.GetComponentInParent<FacebookWindow>().texCaptureScreen;
	}
	
	void Update () {

		Vector3 p1 = guiCamera.WorldToScreenPoint(topLeftObj.transform.position);
		Vector3 p2 = guiCamera.WorldToScreenPoint(bottomRightObj1.transform.position);
		Vector3 p3 = guiCamera.WorldToScreenPoint(bottomRightObj2.transform.position);
		
		textRect.x = p1.x;
		// GUI y runs down from the top while screen y runs up, hence Screen.height minus p1.y.
		textRect.y = Screen.height - p1.y;
		textRect.width = p2.x - p1.x;
		textRect.height = p1.y - p2.y;
		
		guiStyle.fontSize = (int)(textRect.width / characters);
		
		imageRect.x = p2.x;
		imageRect.y = Screen.height - p1.y;
		imageRect.width = p3.x - p2.x;
		imageRect.height = p1.y - p3.y;
	}

	void OnGUI() {
		
		text = GUI.TextArea(textRect, text, 140, guiStyle);
		GUI.Label(imageRect, texCaptureScreen);
	}
}
