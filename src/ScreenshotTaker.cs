/*
 * Keeps itself alive across scene loads. It captures the screen when T is pressed or when the
 * context menu entry is chosen, writing a PNG under a Screenshot folder at four times the screen
 * resolution.
 */
using UnityEngine;
using System.IO;
using System;

public class ScreenshotTaker : MonoBehaviour {

    public bool isGUIOn;

	// Use this for initialization
	void Awake () {

        DontDestroyOnLoad(gameObject);

	}
	
	// Update is called once per frame
	void Update () {
	
        if(Input.GetKeyDown(KeyCode.T)) {
            takeScreenshot();
        }

	}

    [ContextMenu("Take Screenshot")]
    private void takeScreenshot() {
        //check file exist
        if (Directory.Exists("Screenshot"))
        {
            Debug.Log("Screenshot exists");
        }
        else
        {
            Directory.CreateDirectory("Screenshot");
        }

        // Zero-padded fields keep each part a fixed width, so file names sort in time order. Two
        // captures within one second share a name.
        string Date = DateTime.Now.Year.ToString("D4") + DateTime.Now.Month.ToString("D2") + DateTime.Now.Day.ToString("D2") + DateTime.Now.Hour.ToString("D2") +
                      DateTime.Now.Minute.ToString("D2")+ DateTime.Now.Second.ToString("D2");
        Debug.Log(Date);
        Application.CaptureScreenshot("Screenshot/Screenshot_" + Date + ".png", 4);

        Debug.Log(Screen.width + " " + Screen.height);
    }
}
