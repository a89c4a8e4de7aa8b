/*
 * Receives animation event callbacks and forwards them to the raffle UI handler or the sound
 * controller.
 */
using UnityEngine;

public class AnimationEvent : MonoBehaviour {

	private void RafflingAnimationEnded(){
		UIViewController.OnRaffleCatDrawAnimEnd ();
	}

	private void PlaySfx(string clip){
		SoundController.sharedInstance ().PlaySFX(clip, 0);
	}
}
