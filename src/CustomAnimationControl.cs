/*
 * Plays the Animation on its own object, at Start when isPlayOnAwake is set or when StartAnimation
 * is called, then checks every frame until it stops and runs each onCompletes delegate in order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CustomAnimationControl : MonoBehaviour {
	public string identifier;
	public Animation anim;
	public bool isPlayOnAwake;

	
	public List<EventDelegate> onCompletes;

	// Use this for initialization
	void Start () {
		if(!gameObject.GetComponent <Animation>()){
			// Without an Animation only this script is removed, and the object stays.
			Destroy(this);
			return;
		}
		if(isPlayOnAwake){ //Either play animation or on awake
			StartAnimation();
		}
	}

	public void StartAnimation(){
		gameObject.GetComponent <Animation>().Play();
		StartCoroutine("WaitUntilAnimationEnd");
	}

	IEnumerator WaitUntilAnimationEnd(){
		while (gameObject.GetComponent<Animation>().isPlaying) {
			yield return 1;
		}
		
		for (int i = 0; i < this.onCompletes.Count; i++) {
			this.onCompletes [i].Execute ();
		}
	}
}
