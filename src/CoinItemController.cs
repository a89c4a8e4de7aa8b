/*
 * Animates a coin falling 1400 local units while it spins for 2 seconds. When the fall ends, the
 * coin resets its rotation, marks itself OnDisable and deactivates.
 */
using UnityEngine;
using DG.Tweening;

public class CoinItemController : MonoBehaviour {

	public CoinLoc location { get; private set;}
	public CoinState currentState { get; private set;}

	public CoinItemController() {
	}

	public void CoinBegin() {
		transform.DOLocalMoveY(-1400f, 2f).OnComplete(selfDestroy);
		transform.DOLocalRotate(new Vector3(0, 0, Random.Range(-800f,-500f)), 2f, RotateMode.LocalAxisAdd);  //水平回転        
		currentState = CoinState.Displaying;
	}

	public void selfDestroy(){
		// Clears the added spin so that the next CoinBegin starts from an upright rotation.
		transform.localRotation = Quaternion.Euler(0, 0, 0); 
		currentState = CoinState.OnDisable;
		this.gameObject.SetActive (false);
	}

	public void setCoin(CoinLoc loc, CoinState state){
		location = loc;
		currentState = state;
		if (state == CoinState.OnDisable) {
			this.gameObject.SetActive (false);
		}		
	}
	
	
}
