/*
 * On start, stores a HOTween parameter set for a Z rotation of 8 and starts a DOTween tween that
 * turns the icon one and a half turns about its local Z axis over 8 seconds.
 */
using UnityEngine;
using Holoville.HOTween;
using DG.Tweening;
using System;

public class SplashController : MonoBehaviour {

    public TweenParms shakeRotateZ;

    public GameObject icon;
    public GameObject cat;
    public GameObject body;
    public GameObject shadow;

    public static Action OnSplashAnimationEnded;
    
	// Use this for initialization
	void Start () {
        shakeRotateZ = new TweenParms().Prop("rotation", new Vector3(0, 0, 8));

        // LocalAxisAdd adds the full -540 degrees to the current rotation rather than rotating to
        // the nearest equivalent angle.
        icon.transform
            .DOLocalRotate(new Vector3(0, 0, -540), 8f, RotateMode.LocalAxisAdd);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
