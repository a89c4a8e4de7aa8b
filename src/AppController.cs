/*
 * Keeps one persistent instance that sets up saves and validates data when it wakes. When started
 * in the Splash scene, it loads the Play scene in the background but holds its activation for six
 * seconds. SwitchScene records the current scene and tells any OnSceneChange subscribers about the
 * change.
 */
using UnityEngine;
using System;

public class AppController : MonoBehaviour {
	public enum SceneType
	{
		Any,
		Splash,
		Home,
		GamePlay
	}
	private static AppController _instance;

	public SceneType currentScene;
	
	public static Action<SceneType,SceneType> OnSceneChange;
	
	private AsyncOperation async = null;
	
	public static AppController sharedInstance(){
		if (_instance == null){
			Debug.LogWarning("AppController not Initialized");
		}
		return _instance;
	}
	
	/// <summary>
	/// A second copy, for example from reloading a scene that holds this object, destroys itself
	/// before it can touch saves or replace the singleton.
	/// </summary>
	void Awake(){
		if (_instance != null){
			Destroy(this.gameObject);
			return;
		}

		_instance=this;
		DontDestroyOnLoad(this.gameObject);
		DataStorage.InitSaves();
		DataHelper.validateCharactersCount();
		DataHelper.validateGreetingsCount();
	}
	
	// Use this for initialization
	void Start () {

		if (this.currentScene != SceneType.Splash)
			return;

		Localization.language= LocalizationController.language.ToString();
		GameInit ();
	}
	
	void GameInit(){
		async = Application.LoadLevelAsync ("Play");
		// With activation off, the loaded Play scene waits behind the splash until
		// DEBUG_SceneChange, invoked 6 seconds later, turns it back on.
		async.allowSceneActivation = false;
		SwitchScene (SceneType.Splash, SceneType.GamePlay);

		Invoke ("DEBUG_SceneChange", 6f);
	}
	
	void DEBUG_SceneChange(){
		async.allowSceneActivation = true;
	}

	public static void SwitchScene(SceneType lastScene, SceneType nextScene){
		switch (nextScene) {
		case SceneType.GamePlay:
			// Coming from Splash, Play is already loading asynchronously, so a second synchronous
			// load is skipped.
			if(lastScene != SceneType.Splash){
			Application.LoadLevel("Play");
			}
			break;
		}
		_instance.currentScene = nextScene;
		Debug.Log ("currentScene " + _instance.currentScene);
		if (OnSceneChange != null){
			OnSceneChange(lastScene,nextScene);
			Debug.Log("Broadcast OnSwitchScene Listener");
		}
		
	}
}
