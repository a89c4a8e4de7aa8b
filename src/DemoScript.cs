/*
 * Draws a fixed-label text area 200 pixels wide, centred horizontally near the top.
 */
using UnityEngine;
public class DemoScript : MonoBehaviour {
	public GUISkin guiSkin;

	void OnGUI () {
		GUI.TextArea(new Rect(Screen.width/2-100, 50, 200, 30), "Click Here", guiSkin.textArea);
	}
}
