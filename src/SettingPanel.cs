using UnityEngine;

/// <summary>
/// The settings panel's parts, set in the Inspector like AtlasSet.
/// </summary>
[System.Serializable]
public class SettingPanel {
	public GameObject Setting;
	public UISprite bg_soundOn;
	public GameObject[] Button;
}
