/*
 * Copies a screen rectangle into one shared RGB24 texture, which is resized as needed, so every
 * call returns the same Texture2D object.
 */
using UnityEngine;

public class ScreenCapture
{
	static Texture2D tex;

	public static Texture2D Capture ()
	{
		return Capture (new Rect (0, 0, Screen.width, Screen.height), 0, 0);
	}
	public static Texture2D Capture (Rect source, int destX, int destY)
	{
		// The texture spans the destination offset plus the rectangle, so a 100×50 rect at
		// destination (10, 0) needs a 110×50 texture.
		int width = destX + Mathf.RoundToInt (source.width);
		int height = destY + Mathf.RoundToInt (source.height);
		
		if (tex == null) {
			// Rect の大きさのテクスチャを作成（RGB24形式、ミップマップなし）
			tex = new Texture2D (width, height, TextureFormat.RGB24, false);
		} else if (tex.width != width || tex.height != height) {
			tex.Resize (width, height);
		}
	
		// Rect の範囲の画面をキャプチャ
		tex.ReadPixels (source, destX, destY, false);
	
		// テクスチャをGPUに反映
		tex.Apply ();
		return tex;
	}
}
