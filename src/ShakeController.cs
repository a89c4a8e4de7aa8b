/*
 * Reads device acceleration every frame, scales its magnitude by 5, and fires OnShakeDetected
 * while a decaying sum of the per-frame changes stays above 4.
 */
using UnityEngine;
using System;

public class ShakeController : MonoBehaviour {

    private float mAccel = 0.0f;
    private float mAccelCurrent = 0.0f;
    private float mAccelLast = 0.0f;
    private float scale = 0.0f;

    public static Action OnShakeDetected;

    // Use this for initialization
    void Start () {
        scale = 5.0f;
        mAccelCurrent = 10.0f;
	}
	
	// Update is called once per frame
	void Update () {
        float x = Input.acceleration.x * scale;
        float y = Input.acceleration.y * scale;
        float z = Input.acceleration.z * scale;
        mAccelLast = mAccelCurrent;
        mAccelCurrent = Mathf.Sqrt(x * x + y * y + z * z);
        float delta = mAccelCurrent - mAccelLast;
        // Each frame keeps 90% of the previous sum and adds the new change: changes of 3 then 2
        // give 3, then 4.7, which fires, and it fires again on every frame the sum stays above 4.
        mAccel = mAccel * 0.9f + delta; // perform low-cut filter
        if (mAccel > 4.0 && OnShakeDetected != null)
        {
            OnShakeDetected();
        }
    }
}
