/*
 * Makes a UISprite blink forever. Start picks a random speed, and each finished fade sequence
 * calls Blink again.
 */
using UnityEngine;

using DG.Tweening;

public class BlinkController : MonoBehaviour
{
    float speed;

	// Use this for initialization
	void Start ()
	{
        speed = Random.Range(0.2f,0.7f);
        Blink();
	}
	
	void Blink()
	{

		Sequence mySequence = DOTween.Sequence();

		// Both intervals go to the sequence start, so speed 0.5 gives a 1s pause, then 0.5s fade
		// out and 0.5s fade in.
		mySequence.Append(DOTween.To(()=> GetComponent<UISprite>().alpha, x=> GetComponent<UISprite>().alpha = x, 0, speed)).PrependInterval (speed)
			.Append(DOTween.To(()=> GetComponent<UISprite>().alpha, x=> GetComponent<UISprite>().alpha = x, 1, speed)).PrependInterval (speed)
                .OnComplete(Blink);
	}
}
