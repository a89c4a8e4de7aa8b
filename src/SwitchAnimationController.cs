/*
 * Keeps a shared instance set in Awake, where the last instance to wake replaces any earlier one,
 * and declares the transition styles in SwitchingMode; no transition is played here.
 */
using UnityEngine;

public class SwitchAnimationController : MonoBehaviour {

    private static SwitchAnimationController _instance;

	/// <summary>
	/// Logs a warning but still returns null when no instance has woken.
	/// </summary>
	public static SwitchAnimationController sharedInstance()
    {
        if (_instance == null)
        {
            Debug.LogWarning("SwitchAnimationController not Initialzed");
        }
        return _instance;
    }

    void Awake()
    {
        _instance = this;
    }

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public enum SwitchingMode
    {
        Loading,
        BlackFade,
        WhiteFade,
        Slide_Horizontal_Left,
        Slide_Horizontal_Right,
        Slide_Vertical_Top,
        Slide_Vertical_Down
    }
}
