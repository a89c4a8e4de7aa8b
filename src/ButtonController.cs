/*
 * Routes UI button presses to the controllers they affect. ButtonScript components invoke the
 * static OnButtonClicked delegate with a type, an action and an id, and the one persistent
 * instance subscribes ButtonClicked to it. Most actions first check GameController's current
 * state, so a press from the wrong screen does nothing. Several cases call ButtonClicked again
 * with another type, so video ads, featured ads and cat purchases all pass through the
 * MunerisButton branch, which shows an alert and stops when the network is unreachable or the
 * service is disabled.
 */
using UnityEngine;
using System;

public class ButtonController : MonoBehaviour {


	private static ButtonController _instance;

	/// <summary>
	/// Set when the leaderboard opens; no code in this class clears it.
	/// </summary>
	public bool isLeaderboardOpening;
	public bool isCatRestoring;
	public bool isCatPurchasing;

	public static Action<ButtonType,ButtonAction,int> OnButtonClicked;


	public static ButtonController sharedInstance(){
		if (_instance == null){
			Debug.LogWarning("ButtonController not Initialized");
		}
		return _instance;
	}
	
	/// <summary>
	/// Duplicates are destroyed before subscribing, so each press reaches ButtonClicked once.
	/// </summary>
	void Awake(){
		if (_instance != null){
			Destroy(this.gameObject);
			return;
		}
		_instance=this;
		DontDestroyOnLoad(this.gameObject);
		addListener ();
		
	}

	private void addListener(){
		OnButtonClicked += ButtonClicked;
	}
	/// <summary>
	/// This also runs for destroyed duplicates, which never subscribed; removing a handler that is
	/// not on a delegate leaves it unchanged.
	/// </summary>
	void OnDestroy(){
		removeListener ();
	}
	private void removeListener(){
		OnButtonClicked -=ButtonClicked;
	}
	

	/// <summary>
	/// The delegate always passes all three arguments, so the default id applies only to direct
	/// calls here; id is read only by PurchaseCat.
	/// </summary>
	private void ButtonClicked(ButtonType type, ButtonAction action, int id = 0){

		switch (type) {

		case ButtonType.General:
			switch (action) {
			case ButtonAction.SwitchSound:
				// The stored flag is flipped first, so listeners receive the new value, e.g. true
				// becomes false and OnSoundSwitched(false) is raised.
				DataHelper.isSoundOn = !DataHelper.isSoundOn;
				GameController.OnSoundSwitched(DataHelper.isSoundOn);
				break;
			}
			break;

		case ButtonType.Setting:
			switch (action) {
			case ButtonAction.Open:
                MunerisController.sharedInstance().ReportEvent("@Setting");
				// Opening settings also requests a featured ad; if offline, the alert shows, but
				// only the nested call returns, so settings still open.
				ButtonClicked(ButtonType.MunerisButton, ButtonAction.FeatureAd);
				GameController.OnSettingSwitch(true);
				break;
			case ButtonAction.Close:
				GameController.OnSettingSwitch(false);
				break;
			}
			break;
		
		case ButtonType.Leaderboard:
			switch (action) {
			case ButtonAction.Open:
				isLeaderboardOpening = true;
				GameServiceController.sharedInstance().ShowLeaderbroad ();
				break;
			case ButtonAction.Close:

				break;
			}
			break;
		case ButtonType.Achievement:
			switch (action) {
			case ButtonAction.Open:
				GameServiceController.sharedInstance().ShowAchievement ();
				break;
			case ButtonAction.Close:
				
				break;
			}
			break;
			
		case ButtonType.Home:
			switch (action) {
			case ButtonAction.EnterPlay:
				// Each state check drops presses made on the wrong screen, e.g. Play is accepted
				// only from Home.
				if (GameController .sharedInstance().currentGameState == GameState.Home){
					MunerisController.sharedInstance().ReportEvent("@Play");
					GameController.OnGameBegin();
				}
				break;
			}
			break;
		case ButtonType.Play:
			switch (action) {
			case ButtonAction.ResumePlay:
				if (GameController .sharedInstance().currentGameState == GameState.Pause){
					UIViewController.sharedInstance().GameContinue();
				}
				break;
			case ButtonAction.SwipeHand:
				break;
			}
			break;
		
		case ButtonType.MunerisButton:
			// This check comes before the action switch, so every Muneris action, FeatureAd
			// included, gets the same "Network unavailable" alert when offline.
			if (Application.internetReachability == NetworkReachability.NotReachable || !MunerisController.sharedInstance().isEnabled){
	
				string title = string.Empty;
				string message = "Network unavailable";
				string button1="OK";
			
				EtceteraAndroid.showAlert(title, message, button1);
				return;
			}
			switch (action) {
			case ButtonAction.MoreApps:
				if (GameController .sharedInstance().currentGameState == GameState.Setting){
					MunerisController.sharedInstance().showMoreApp();
				}
				break;
			case ButtonAction.RateUs:
				if (GameController .sharedInstance().currentGameState == GameState.Setting){
					MunerisController.sharedInstance().showRateUs();
				}
				break;
			case ButtonAction.CustomerSupport:
				if (GameController .sharedInstance().currentGameState == GameState.Setting){
					MunerisController.sharedInstance().showCustomerSupport();
				}
				break;
			case ButtonAction.PrivacyPolicy:
				if (GameController .sharedInstance().currentGameState == GameState.Setting){
					MunerisController.sharedInstance().showPrivacyPolicy();
				}
				break;
			case ButtonAction.GetRewardByAd:
				if (GameController .sharedInstance().currentGameState == GameState.Home){
					MunerisController.sharedInstance().ReportEvent("@VideoAd");
					MunerisController.sharedInstance().GetRewardsByAd();
				}
				break;
			case ButtonAction.Restore:
				if (GameController .sharedInstance().currentGameState == GameState.Setting){
					MunerisController.sharedInstance().purchaseRestore();
				}
				break;
			// Unlike its neighbours, FeatureAd has no state check, because it is triggered from
			// the Setting, CollectionList and other paths.
			case ButtonAction.FeatureAd:
				MunerisController.sharedInstance().showFeaturedAd();
				break;
			case ButtonAction.PurchaseCat:
				if (GameController .sharedInstance().currentGameState == GameState.Collection){
					MunerisController.sharedInstance().purchaseCat(id);
					Debug.Log("PurchaseCat");
				}
				break;
			default:break;
			}
			break;
			
			case ButtonType.SpriteAnimation:
			break;

			case ButtonType.VideoAd:
			switch (action) {
			case ButtonAction.Open:
				// Re-entering as GetRewardByAd means the video ad plays only on the Home screen
				// and only when online.
				ButtonClicked(ButtonType.MunerisButton,ButtonAction.GetRewardByAd);
				break;
			}
			break;

			case ButtonType.CollectionList:
			switch(action){
			case ButtonAction.Open:
                MunerisController.sharedInstance().ReportEvent("@CollectionList");
				// Every third open shows a featured ad: the counter goes 1, 2, then 3, which
				// resets it to 0 and triggers the ad.
				DataHelper.CollectionButtonClickCount ++ ;
				if(DataHelper.CollectionButtonClickCount >= 3){
					DataHelper.CollectionButtonClickCount = 0;
					ButtonClicked(ButtonType.MunerisButton,ButtonAction.FeatureAd);
				}

				CollectionUIViewController.sharedInstance().ShowCollectionListUI();
				break;
			case ButtonAction.Close:
				CollectionUIViewController.sharedInstance().CloseCollectionListUI();
				break;
			case ButtonAction.PurchaseCat:
				// Forwarded with its id, so the purchase runs only when online and in the
				// Collection state.
				ButtonClicked(ButtonType.MunerisButton,ButtonAction.PurchaseCat,id);
				break;
			}
			break;
			case ButtonType.LuckyDraw:
			switch (action) {
			case ButtonAction.Open:
				if (GameController .sharedInstance().currentGameState == GameState.Home){
					MunerisController.sharedInstance().ReportEvent("@LuckyDraw");
					UIViewController.sharedInstance().StartLuckyDraw();
				}
				break;
			}
			break;
			
			case ButtonType.SlidePanel:
			switch (action) {
			case ButtonAction.Switch:
				if (GameController .sharedInstance().currentGameState == GameState.Home){
					UIViewController.sharedInstance().SlideStatusSwitch();
				}
				break;
			}
			break;
			
		case ButtonType.BonusEvent:
			switch (action) {
			case ButtonAction.EnterPlay:
				// Unlike Home's EnterPlay, this path starts the game without checking the current
				// state.
				GameController.OnGameBegin();
				break;
			}
			break;
		
	}
	}
	
}
