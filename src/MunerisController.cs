/*
 * Connects the game to the Muneris SDK through one persistent instance that registers itself for
 * SDK callbacks. Going out, the show and report methods only report an event name. Purchases go
 * through VirtualStore with a 10-second OnPurchaseTooLong timer that the purchase and restore
 * callbacks cancel. Coming in, takeover callbacks keyed on the same string constants mute and
 * restore sound around the reward video, grant GameController a score multiplier on dismiss, and
 * return the game to Setting after menu takeovers. Product messages unlock the bought character,
 * then ButtonController's purchasing or restoring flag decides between a raffle draw and a restore
 * alert.
 */
using UnityEngine;
using System.Collections;
using Muneris.Takeover;
using System.Collections.Generic;
using Muneris.VirtualStore;
using Muneris.AppEvent;
using Muneris;
using Muneris.AppVersionCheck;

/// <summary>
/// Muneris controller.
/// Server (Report Event) -> 
/// Server (Report Purchase) <- Game(Init) <-> Muneris (callback event)
///      (Get Cargo) <-----> Game(Init) <-> Muneris (takeover)
/// </summary>

public class MunerisController : MonoBehaviour, IMunerisCallback,ITakeoverCallback,IAppVersionCheckCallback,IPurchaseStatusCallback,IProductMessageCallback {

    //Event Definition
    public enum EventType
    {
        CustomerSupport,
        PrivacyPolicy,
        FeaturedAd,
        BannerAd,
        MoreApps,
        RateUs,
        Offers,
        iap_Purchase,
        iap_Restore,
        none
    }
    
    /// <summary>
    /// Event names double as takeover identifiers: the callbacks below switch on these same
    /// strings, so changing one affects both sides.
    /// </summary>
    public const string CUSTOMER_SUPPORT_EVENT = "customersupport";
    public const string PRIVACY_POLICY_EVENT ="privacypolicy";
    public const string FEATURED_AD_EVENT ="featured";
    public const string BANNER_AD_EVENT ="banner";
    public const string MOREAPPS_EVENT = "moreapps";
    public const string RATEUS_EVENT = "rateus";
    public const string OFFERS_EVENT = "offers";
    public const string REWARD_EVENT = "rewardByAd";
    public const string REWARD_PRODUCT_ID= "coin_multiplier";
    /// <summary>
    /// reportTapjoyPPA appends a number to this name.
    /// </summary>
    public const string TAPJOY_PPA_EVENT = "ppa";
    
    /// <summary>
    /// Character package ids are this prefix plus the numeric id, e.g. character_3;
    /// OnProductPackagePurchaseComplete parses the number back out.
    /// </summary>
    public const string IAP_CHARACTER_ID = "character_";
    
    private static MunerisController _instance;
    
    /// <summary>
    /// Returns true, so Awake registers the callback and Start turns on the built-in takeover UI.
    /// </summary>
    public bool isEnabled
    {
        get{return true;}
    }
    
    // Use this for initialization
    void Awake() {
        
        // A second copy, for example from reloading the scene, destroys itself. The return matters
        // because Destroy takes effect later, and without it the copy would replace _instance and
        // register a second callback.
        if(_instance != null)
        {
            Debug.LogWarning("Multiple MunerisController Instance");
            Destroy(gameObject);
            return;
        }
        _instance = this;
        
        DontDestroyOnLoad(gameObject);
        
        //Add muneris callback
        Debug.Log("Muneris Callback added");
        
        if(isEnabled) Muneris.Muneris.AddCallback(this);
    }
    
    void OnDestroy()
    {
    }
    
    void Start()
    {
        if(isEnabled) TakeOverEnabled = true;
    }

    /// <summary>
    /// Logs an error and returns null before the first Awake.
    /// </summary>
    public static MunerisController sharedInstance()
    {
        if(_instance == null)
        {
            Debug.LogError("MunerisController not Initialized");
            
        }
        return _instance;        
    }

    //------------------
    //Distributor Part
    //------------------

    void processMunerisEvent(EventType eventname)
    {
		Debug.Log("OnMunerisEventSecondCall " + eventname);
        // Routes menu choices to actions; FeaturedAd, BannerAd, Offers and none reach the default
        // branch and do nothing.
        switch(eventname)
        {
            case EventType.CustomerSupport:
                showCustomerSupport();
                break;
           
            case EventType.iap_Purchase:
				purchasePremiumPackage();
				break;
				
			case EventType.iap_Restore:
                purchaseRestore();
                break;
            
            case EventType.MoreApps:
                showMoreApp();
                break;
            case EventType.RateUs:
                showRateUs();
                break;
            case EventType.PrivacyPolicy:
                showPrivacyPolicy();
                break;
            default:
                break;
        }
    }
	#region AppVersionCheckCallback

	public void OnNewVersionAvailable( NewAppVersion newAppVersion )
	{
		// A newer app version is answered with the rate-us event.
		ReportEvent(RATEUS_EVENT);
	}
	#endregion app version
	
	#region virtual store
	
	public void purchasePremiumPackage()
    {
        Invoke ("OnPurchaseTooLong", 10);
    }
    
    public void purchaseCat(int id)
    {
        // This flag tells OnProductPackagePurchaseComplete to start the raffle draw; the flag is
        // cleared there.
        ButtonController.sharedInstance().isCatPurchasing = true;
		// The package id is the prefix plus the id, so 5 becomes character_5.
		VirtualStore.Purchase(IAP_CHARACTER_ID + id);
		// Invoked by name; the CancelInvoke calls in the purchase and restore callbacks use the
		// same string, so the two must stay in step.
		Invoke ("OnPurchaseTooLong",10);
	}
	
	public void purchaseRestore()
	{
        // This flag makes the completion handler show the restore alert instead of a draw.
        ButtonController.sharedInstance().isCatRestoring = true;
        VirtualStore.Restore();
		Invoke ("OnPurchaseTooLong" ,10);
	}
    
	#endregion virtual store
	
	#region takeover
	
    public bool TakeOverEnabled
    {
        // Passes straight through to the SDK's ShowBuiltinUI setting.
        get{return Takeovers.ShowBuiltinUI;}
        set{Takeovers.ShowBuiltinUI = value;}
    }

    public void showMoreApp()
    {
        ReportEvent(MOREAPPS_EVENT);
    }
    
    public void showFeaturedAd()
    {
        ReportEvent(FEATURED_AD_EVENT);
    }

    public void showCustomerSupport()
    {
        ReportEvent(CUSTOMER_SUPPORT_EVENT);
    }
    
    public void showRateUs()
    {
        ReportEvent(RATEUS_EVENT);
    }
    
    public void showOffers()
    {
        ReportEvent(OFFERS_EVENT);
    }

    public void GetRewardsByAd()
    {
        // Reports the reward event only when the SDK reports at least one takeover available for
        // it; otherwise nothing happens.
        TakeoverAvailability status = Takeovers.CheckAvailability(REWARD_EVENT);
        
        if(status.AvailableCount.Value>0)
        {
            ReportEvent(REWARD_EVENT);
        }
        else
        {
            return;
        }
    }

    #endregion
    
    #region Game Event
    public void reportTapjoyPPA(int id)
    {
        // Id 1 reports ppa1 and id 2 reports ppa2; GameController sends each of them once.
        ReportEvent(TAPJOY_PPA_EVENT + id.ToString());
    }
    #endregion
    
    
	#region ITakeoverCallback
    
    public void OnTakeoverRequestStart(TakeoverEvent takeoverEvent) {
        Debug.Log("OnTakeoverRequestStart");
        
        switch(takeoverEvent.Event)
        {
            case PRIVACY_POLICY_EVENT:
                break;
            case MOREAPPS_EVENT:
                break;
            case RATEUS_EVENT:
                break;
            case CUSTOMER_SUPPORT_EVENT:
                break;
            case REWARD_EVENT:
                // Mutes game sound while the reward takeover runs; OnTakeoverDismiss restores the
                // saved setting.
                SoundController.sharedInstance().switchSound(false);
                break;
             case FEATURED_AD_EVENT:
                break;
        }
    }

    public void OnTakeoverLoaded(TakeoverEvent takeoverEvent) {
        Debug.Log("OnTakeoverLoaded");
    }

    public void OnTakeoverDismiss(TakeoverEvent takeoverEvent) {
        Debug.Log("OnTakeoverDismiss");
        switch(takeoverEvent.Event)
        {
            case REWARD_EVENT:
                string title="Thank You";
                string message="Thanks for watching the sponsored video. You earned 1 Coin Multiplier.";
                string buttonText="OK";

                EtceteraAndroid.showAlert(title , message , buttonText);
                // Raises the multiplier by 1, so the next onGameBegin sees a value above 1 and
                // enters the bonus state; onGameEnd resets it to 1.
                GameController.sharedInstance().AddScoreMultiplier(1);
                // Restores sound from the saved preference rather than forcing it on.
                SoundController.sharedInstance().switchSound(DataHelper.isSoundOn);
                
                break;
            case FEATURED_AD_EVENT:
                break;
        }
    }

    public void OnTakeoverFail(TakeoverEvent takeoverEvent, TakeoverException exception) {
        Debug.Log("OnTakeoverFail" + exception.Message);
    }

    public void OnTakeoveRequestEnd(TakeoverEvent takeoverEvent) {
        Debug.Log("OnTakeoveRequestEnd " + takeoverEvent.Event.ToString());
        
        switch(takeoverEvent.Event)
        {
            case PRIVACY_POLICY_EVENT:
                // After these menu takeovers the game returns to the Setting state, where
                // GameController's back key switches to Home.
                GameController.sharedInstance().changeGameState(GameState.Setting);
                break;
            case REWARD_EVENT:
                break;
            case MOREAPPS_EVENT:
                GameController.sharedInstance().changeGameState(GameState.Setting);
                break;
            case RATEUS_EVENT:
                GameController.sharedInstance().changeGameState(GameState.Setting);
                break;
            case CUSTOMER_SUPPORT_EVENT:
                GameController.sharedInstance().changeGameState(GameState.Setting);
                break;
            case FEATURED_AD_EVENT:
                break;
            case OFFERS_EVENT:
                break;
        }
    }

    public void showPrivacyPolicy()
    {
        ReportEvent(PRIVACY_POLICY_EVENT);
    }
	#endregion
	
	#region Muneris Callback Test
	public void GetRaffleGreetingsPoint()
	{
		// Logs the points entry of the SDK cargo as JSON.
		Debug.Log("Cargo = " + MiniJSON.jsonEncode( Muneris.Muneris.GetCargo()["points"] ));
	}
	
	public void ReportEvent(string eventName)
    {
        if(!isEnabled)
        {
            Debug.Log("[FLURRY] " + eventName);
            return;
        }
        // Single-name report; the show methods, the version callback and reportTapjoyPPA all go
        // through here.
        AppEvents.Report(eventName);
    }
    
    public void ReportEvent( string eventname , string key , string value  )
    {
        if(!isEnabled)
        {
            Debug.Log("[FLURRY] " + eventname +" key:" + key + " value:"+value);
            return;
        }
        // Wraps the one key/value pair in a Hashtable for the SDK.
        Hashtable eventParam = new Hashtable();
        eventParam.Add( key , value );
        AppEvents.Report(eventname, eventParam);
    }

	#endregion
	
	#region IProductMessageCallback
	public void OnProductMessageReceive(ProductMessage productMessage)
	{
		Debug.Log("OnProductMessageReceive");
		// Forwards to the ProductMessage overload, which does the unlock.
		OnProductPackagePurchaseComplete (productMessage);
	}
    
    public void OnPurchaseTooLong()
	{
		
	}
	
	#endregion
	
	#region IPurchaseStatusCallback
	
	public void OnProductPackagePurchase (ProductPackage productPackage, VirtualStoreException exception)
	{
		// Cancels the 10-second timer started by purchaseCat or purchasePremiumPackage, on failure
		// and on success alike.
		CancelInvoke("OnPurchaseTooLong");
		
        if(exception != null)
        {
            Debug.Log("OnProductPackagePurchase Fail / Cancel" + exception);
        }
        else
        {
            Debug.Log("OnProductPackagePurchaseSuccess");
        }
	}
	
	public void OnProductPackagePurchaseComplete(ProductMessage productMessage)
	{
        // Only character packages unlock anything; the flags at the end are cleared for every
        // message.
        if(productMessage.PackageId.StartsWith(IAP_CHARACTER_ID))
        {
            // Takes the text after the prefix: character_12 gives Substring(10, 2), which is 12. A
            // non-numeric suffix makes int.Parse throw before the flags are cleared.
            int catID = int.Parse(productMessage.PackageId.Substring(IAP_CHARACTER_ID.Length,productMessage.PackageId.Length - IAP_CHARACTER_ID.Length));
            DataHelper.setCharacterUnlock(catID);
            // Stored so that the draw or the collection update below uses this character.
            RaffleDrawController.sharedInstance().lastRaffleCatNum = catID;

            // A purchase takes priority if both flags are set.
            if (ButtonController.sharedInstance().isCatPurchasing)
            {
                Debug.Log("OnProductPackagePurchaseComplete: " + productMessage + ", isCatPurchasing");
                RaffleDrawController.OnRaffleCatDrawBegin(RaffleDrawController.sharedInstance().lastRaffleCatNum);
            }
            else if (ButtonController.sharedInstance().isCatRestoring)
            {
                Debug.Log("OnProductPackagePurchaseComplete: " + productMessage + ", isCatRestoring");

                // A restore refreshes the cat's collection entry and then shows an alert with an
                // empty title.
                CollectionUIViewController.OnCollectionViewUpdate(CollectionItem.CollectionType.Cat, RaffleDrawController.sharedInstance().lastRaffleCatNum);
                
                string title = string.Empty;
                string message = "Restore Success";
                string buttonText="OK";

                EtceteraAndroid.showAlert(title , message , buttonText); 
                
                
            }
        }
        ButtonController.sharedInstance().isCatPurchasing = false;
        ButtonController.sharedInstance().isCatRestoring = false;
    }

    public void OnProductPackagePurchaseComplete(ProductPackage productPackage)
    {


    }
    

    
    public void OnProductPackageDefer(ProductPackage productPackage, VirtualStoreException exception)
    {
    }
    
    public void OnProductPackageRestore(List<ProductPackage> productPackages, VirtualStoreException exception)
    {
		// Same timer cancel as in OnProductPackagePurchase, here for purchaseRestore.
		CancelInvoke("OnPurchaseTooLong");
		
        if(exception != null)
        {
            Debug.Log("OnProductPackageRestore Fail / Cancel");
        }
        else
        {
            Debug.Log("OnProductPackageRestore Success");
        }

    }
    
	#endregion
}
