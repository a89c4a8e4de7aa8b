/*
 * Spawns coin particle effects as children of a front parent and a back parent, tinting each with
 * the material chosen from CoinsType. CoinsGenerate creates one front and one back emitter per
 * call, and ChangeCoinsMaterial sets the material for emitters created after it. When the app
 * regains focus outside the Playing and Pause states, every ParticleEvents object under both
 * parents is destroyed, so effects left over from earlier do not pile up.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CoinsGenerateController : MonoBehaviour {
	private static CoinsGenerateController _instance;

	public GameObject Coins;
	public Transform CoinsGenerator;

	public int NoOfCoins;

	public Transform CoinsGeneratorBack;
	public int NoOfCoinsBack;

	public GameObject FrontCoins;
	public GameObject BackCoins;

	public int poolSize_frontCoins = 20;
	public int poolSize_backCoins = 60;
	public Material[] CoinsType;
	private Material currentMaterial;

	public static CoinsGenerateController sharedInstance(){
		if (_instance == null){
			Debug.LogWarning("CoinsGenerateController not Initialized");
		}
		return _instance;
		
	}
	
	void Awake(){
		// Each Awake overwrites the instance without a duplicate check, and the object is not kept
		// across scene loads, so the most recently awakened copy is the one returned.
		_instance=this;
		addListener ();
	}

	void Start () {
		// CoinsType needs at least one material, or this index throws.
		currentMaterial = CoinsType [0];
	}

	private void addListener(){

	}
	void OnDestroy(){
		removeListener ();
	}
	private void removeListener(){

	}

	void OnApplicationFocus(bool isFocus) {
		if (isFocus) {
			// Coins are kept while a game is running or paused, so only leftover effects on other
			// screens are cleared.
			if(GameController.sharedInstance().currentGameState != GameState.Playing && GameController.sharedInstance().currentGameState != GameState.Pause){
			// Passing true also finds inactive children, so hidden emitters are destroyed too.
			ParticleEvents[] particlesFront = CoinsGenerator.gameObject.GetComponentsInChildren<ParticleEvents> (true);
			foreach(ParticleEvents p in particlesFront)
			{
				Destroy(p.gameObject);
			}
			ParticleEvents[] particlesBack = CoinsGeneratorBack.gameObject.GetComponentsInChildren<ParticleEvents> (true);
			foreach(ParticleEvents p in particlesBack)
			{
				Destroy(p.gameObject);
			}
			}
			
			
		} else {

		}

	}

	public void ChangeCoinsMaterial(int index){
		// The index must lie within CoinsType; emitters already spawned keep their old material.
		currentMaterial = CoinsType[index];
	}
	public void CoinsGenerate(){
		CellParticleGenerate ();
		CellParticleGenerateBack();
	}

	public void StopCoinsGenerate(){
	}
	IEnumerator CoinsGenerateCoroutine(){
		// Spawns NoOfCoins cells spaced 0.2 seconds apart, e.g. 10 coins over about 2 seconds.
		for(int i=0;i<NoOfCoins;i++){
			CellGenerate();
			yield return new WaitForSeconds(0.2f);
		}
	}
	IEnumerator CoinsGenerateCoroutineBack(){
		
		// The back layer uses a 0.1-second gap, so it fills twice as fast as the front.
		for(int i=0;i<NoOfCoinsBack;i++){
			CellGenerateBack();
			yield return new WaitForSeconds(0.1f);
		}
	}
	void Init(){
	}

	void CellParticleGenerate(){
		// The prefab is instantiated as a child, so clearing the parent's ParticleEvents children
		// on focus also removes it.
		GameObject cell = NGUITools.AddChild(CoinsGenerator.gameObject, FrontCoins);
		
		cell.particleSystem.renderer.material = currentMaterial;
		
		// Starts 1000 local units above the generator, rotated 90 degrees on X so the emitter
		// faces down.
		cell.transform.localPosition = Vector3.up * 1000;
		cell.transform.localRotation = Quaternion.Euler (90f, 0f, 0f);
	}

	void CellParticleGenerateBack(){
		GameObject cell = NGUITools.AddChild(CoinsGeneratorBack.gameObject, BackCoins);
		
		cell.particleSystem.renderer.material = currentMaterial;
		
		cell.transform.localPosition = Vector3.up * 1000;
		cell.transform.localRotation = Quaternion.Euler (90f, 0f, 0f);
	}

	void CellGenerate(){
		GameObject cellOld = null;
		bool passed = false;
		if (!passed)
			return;

		cellOld.transform.localPosition =  Vector3.up * 1300;
		cellOld.transform.DOLocalMoveX (Random.Range (-600f, 600f), 0).SetRelative ();
		cellOld.SetActive (true);
		cellOld.GetComponent <CoinItemController> ().CoinBegin ();
	}

	void CellGenerateBack(){
		GameObject cellOld = null;
		bool passed = false;
		if (!passed)
			return;
		
		cellOld.transform.localPosition =  Vector3.up * 1300;
		// A zero-duration relative move shifts X at once by a random amount between -600 and 600
		// from the centred start.
		cellOld.transform.DOLocalMoveX (Random.Range (-600f, 600f), 0).SetRelative ();
		cellOld.SetActive (true);
		cellOld.GetComponent <CoinItemController> ().CoinBegin ();
		
	}
}
