using UnityEngine;
using System.Collections.Generic;

//GooglePlaySignIn
public class GameServiceController : MonoBehaviour
{
	// private static variable
	private static GameServiceController _instance = null;

  // store login status.
  private bool isCurrentLogin = false;

	public static GameServiceController sharedInstance()
	{
		
		if (_instance == null)
		{
			#if UNITY_EDITOR || UNITY_ANDROID
			Debug.LogWarning("GameServiceController not Initialized"); // for both Editor and Android
			#endif
		}

		return _instance;
	}


  public bool isServiceReady{
    get{
      #if UNITY_EDITOR || UNITY_ANDROID
      return PlayGameServices.isSignedIn();
      #else
      return false;
      #endif
    }
  }

	void Awake()
	{
		if (_instance != null)
		{
			Destroy(gameObject);
			return; 
		}

		_instance = this;
		Object.DontDestroyOnLoad(gameObject);  
    addListener();
	}

  private void addListener(){
    #if UNITY_EDITOR || UNITY_ANDROID
    GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
    GPGManager.authenticationFailedEvent += authenticationFailedEvent;
    GPGManager.userSignedOutEvent += userSignedOutEvent;
    GPGManager.submitScoreFailedEvent += submitScoreFailedEvent;
    GPGManager.submitScoreSucceededEvent += submitScoreSucceededEvent;
    #endif
  }

  void OnDestroy(){
    removeListener();
  }

  void removeListener(){

    #if UNITY_EDITOR || UNITY_ANDROID
    GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
    GPGManager.authenticationFailedEvent -= authenticationFailedEvent;
    GPGManager.userSignedOutEvent -= userSignedOutEvent;
    GPGManager.submitScoreFailedEvent -= submitScoreFailedEvent;
    GPGManager.submitScoreSucceededEvent -= submitScoreSucceededEvent;
    #endif
  }

	void authenticationSucceededEvent( string e )
	{
		Debug.Log( "authenticationSucceededEvent (): " + e );
    authenticationSucceeded();
	}

  void authenticationSucceededEvent()
  {
    Debug.Log( "authenticationSucceededEvent ()");
    authenticationSucceeded();
  }

  void authenticationSucceeded ()
  {
    isCurrentLogin = true;

    SubmitScore(GetGlobalLeaderboardID(LeaderboardItem.TotalCoins), DataHelper.coins);
    SubmitScore(GetGlobalLeaderboardID(LeaderboardItem.WavesPerGame), DataHelper.BestTap);

    if(DataHelper.coins >= 50000){
      UnlockAchievement(GetGlobalAchievementID(AchievementItem.Thriving));
    }
    if(DataHelper.coins >= 100000){
      UnlockAchievement(GetGlobalAchievementID(AchievementItem.Blessed));
    }
    if(ButtonController.sharedInstance().isLeaderboardOpening){
      GameServiceController.sharedInstance().ShowLeaderbroad();
      ButtonController.sharedInstance().isLeaderboardOpening = false;
    }
  }

	void authenticationFailedEvent( string e )
	{
		Debug.Log( "authenticationFailedEvent (): " + e );
		isCurrentLogin = false;
	}

  void userSignedOutEvent()
  {
    Debug.Log( "userSignedOutEvent ()");
    isCurrentLogin = false;
  }

  void submitScoreSucceededEvent( string id, Dictionary<string,object> data )
  {
    Debug.Log( "submitScoreSucceededEvent ()");
  }

  void submitScoreFailedEvent( string id, string e )
  {
    Debug.Log( "submitScoreFailedEvent ( " + id + " ): " + e );
  }

	// === 	Initialization 	=================================================================================================================
	
	void Start() 
	{
		#if UNITY_EDITOR || UNITY_ANDROID
		PlayGameServices.enableDebugLog(true);
		#endif
	}
	
	// === 	Authentication 	=================================================================================================================

	public void Authenticate ()
	{
    Debug.Log("authentication ()");
    #if UNITY_EDITOR || UNITY_ANDROID
    PlayGameServices.authenticate();
    #endif
	}
	
	// === 	Score 			=================================================================================================================

  public void SubmitScore(string identifier, long score){
    Debug.Log("SubmitScore (" +  identifier + ", " + score + ")");

    if(!isServiceReady){
      Debug.Log("Game service not ready.");
      return;
    }
    #if UNITY_EDITOR || UNITY_ANDROID
    PlayGameServices.submitScore(identifier, score);
    #endif
  }


	public void ShowLeaderbroad()
	{
    MunerisController.sharedInstance().ReportEvent("@Leaderboard");
		Debug.Log("ShowLeaderbroad()");
    ButtonController.sharedInstance().isLeaderboardOpening = true;
    if(!isServiceReady){ // not Authenticate yet
      Debug.Log("!isServiceReady -> Authenticate ()");
      Authenticate();
      return;
    }

    #if UNITY_EDITOR || UNITY_ANDROID
    Debug.Log("Android show leaerboard");
    PlayGameServices.showLeaderboards();
    ButtonController.sharedInstance().isLeaderboardOpening = false;
    #endif
	}

  public static string GetGlobalLeaderboardID(LeaderboardItem item){
    switch(item){
      case LeaderboardItem.TotalCoins:
        return "LEADERBOARD_ID_TOTAL_COINS";
      case LeaderboardItem.WavesPerGame:
        return "LEADERBOARD_ID_WAVES_PER_GAME";
      default:
        break;
    }
    return string.Empty;
  }

  public void UnlockAchievement(string identifier){
    Debug.Log("UnlockAchievement (" +  identifier + ")");
    if(!isServiceReady){
      Debug.Log("Game service not ready.");
      return;
    }
    #if UNITY_EDITOR || UNITY_ANDROID
    PlayGameServices.unlockAchievement(identifier, true);
    #endif
  }

	public void ShowAchievement()
	{
    MunerisController.sharedInstance().ReportEvent("@Achievement");
		Debug.Log("ShowAchievement()");
    if( !isServiceReady ){
      Authenticate();
      return;
    }
    #if UNITY_EDITOR || UNITY_ANDROID
    PlayGameServices.showAchievements();
    #endif
	}

  public static string GetGlobalAchievementID(AchievementItem item){
    switch(item){
      case AchievementItem.Fast:
        return "ACHIEVEMENT_ID_FAST";
      case AchievementItem.SuperFast:
        return "ACHIEVEMENT_ID_SUPER_FAST";
      case AchievementItem.LightningFast:
        return "ACHIEVEMENT_ID_LIGHTNING_FAST";
      case AchievementItem.Thriving:
        return "ACHIEVEMENT_ID_THRIVING";
      case AchievementItem.Blessed:
        return "ACHIEVEMENT_ID_BLESSED";
      default:
        break;
    }
    return string.Empty;
  }

}
