using UnityEngine;
using System.Collections;

/// <summary>
/// The paw: each StartAnimation shows BeginSprite from animationAtlas, steps through the frames
/// namePrefix + "Paw_2" up to frameCount, twice as fast while isFast, then shows IdleSpriteName
/// from IdleAtlas again.
/// </summary>
public class SpriteAnimationControl : MonoBehaviour {
	public UIAtlas animationAtlas;
	public UIAtlas IdleAtlas;
	public string BeginSprite;
	public string IdleSpriteName;
	public string namePrefix;
	public bool isFast;

	public int frameCount = 4;
	public float framesPerSecond = 12f;

	public void StartAnimation(){
		// A new start replays from the first frame.
		StopCoroutine("Animate");
		StartCoroutine("Animate");
	}

	IEnumerator Animate(){
		UISprite sprite = GetComponent<UISprite>();
		sprite.atlas = animationAtlas;
		sprite.spriteName = BeginSprite;
		for(int i = 2; i <= frameCount + 1; i++){
			yield return new WaitForSeconds((isFast ? 0.5f : 1f) / framesPerSecond);
			if(i <= frameCount)
				sprite.spriteName = namePrefix + "Paw_" + i;
		}
		sprite.atlas = IdleAtlas;
		sprite.spriteName = IdleSpriteName;
	}
}
