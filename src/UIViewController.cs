/*
 * Drives the on-screen UI of a coin-tapping game as a persistent singleton that reacts to static
 * events raised by GameController, RaffleDrawController and its own two static actions. Awake
 * registers the instance and subscribes every handler, and OnDestroy removes the same set. Start
 * forces the OnGameEnd state and then takes one of two paths. A first-time player gets a cat
 * raffle, then a 1000-coin bonus shown through the normal end-of-game coin animation, and only
 * then Init. Everyone else goes straight to Init. Most visual steps chain DOTween tweens and
 * callbacks, so the order of these steps depends on tween timings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class UIViewController : MonoBehaviour {
	/// <summary>
	/// Set in Awake. sharedInstance only warns when it is null and still returns it, so callers
	/// must run after Awake.
	/// </summary>
	private static UIViewController _instance;

	[Header("Cover")]
	public GameObject	Cover_Object;
	public float		Cover_InitAlpha		= 0.5f;
	public UISprite		Cover_UI;

	[Header("Countdown")]
	public GameObject	CountDown_Object;
	public UILabel		CountDown_Label;

	public GameObject	Loading_Object;
	public UILabel 		Loading_Label;
	
	public GameObject	Main_Coins;
	public UISprite		Main_Coins_bg;
	public UILabel		Main_Coins_Label;
	public Transform	Main_Coins_Pos;
	public GameObject	DingEffect;

    [Header("Score Panel")]
    public GameObject Game_Tap;
    public UILabel Game_TapsAmountLabel;
    public GameObject Game_BestTap;

    public GameObject Game_Timer;
    public UILabel Game_Timer_Label;

	public GameObject	Game_Coins;
	public UILabel		Game_Coins_Label;
    /// <summary>
    /// Recorded in Start and restored in onGameBegin, because the end-of-game sequence scales
    /// Game_Coins up and then moves and shrinks it onto Main_Coins_Pos.
    /// </summary>
    private Vector3 GameCoins_InitPosition;
    private Vector3 GameCoins_InitScale;

    [Header("Panel")]
	public SettingPanel settingPanel;
    public UISprite HomeSlidePanel_Switch;
    /// <summary>
    /// Flipped by SlideStatusSwitch and forced back to false by every ShowHomeSlideSwitch call that
    /// passes isButtonShow as true.
    /// </summary>
    public bool isHomeSlideOn;
    public GameObject HomeSlidePanel;
    public GameObject PrivacyPolicy;
    public GameObject GameEndBlinkWhiteBG;
    public GameObject PauseButton;
 
    [Header("RaffleGreetingsDraw")]
	public GameObject	FaiChun;
    public  UILabel     FaiChun_label;

	[Header("RaffleCatDraw")]
    public GameObject	Button_LuckyBell;
    public GameObject   RafflingAnimator;
	public GameObject	YuBaoAnimationPanel;
	public GameObject	RaffleResult;

    [Header("TapCountPanel")]
    public GameObject TapCountPanel;
    public UISprite TapCountBar_Fill;
    public GameObject[] TapCountLevelIcon;
    public UILabel[] TapCountLevelText;
		
	[Header("Particle")]
	public Material 	coinsFallMat;
	public Texture[] 	coinsTextureLevel;

    [Header("Ad")]
    public GameObject Button_CoinReward;

    [Header("BonusEvent")]
    public GameObject BonusEvent_Objects;
    public GameObject BonusIcon_Object;
    public GameObject BonusParticle_Object;
    public GameObject BonusParticle;
    public UILabel BonusMessage_Label;


	/// <summary>
	/// Raised from outside this class when the raffle animation finishes; onRaffleCatDrawAnimEnd
	/// then flashes the white cover and reveals the result.
	/// </summary>
	public static System.Action				OnRaffleCatDrawAnimEnd					= null;
    /// <summary>
    /// Carries the bonus multiplier to onBonusEventUI, which shows it as a label such as "x3".
    /// </summary>
    public static System.Action<int>        OnBonusEventUI                          = null;

	public static UIViewController sharedInstance() {
		if(_instance == null) 
			Debug.LogWarning("UIViewController not Initialized");
		return _instance;
	}

	void Awake() {
		// The most recent Awake wins the static slot. Because the object survives scene loads, its
		// event subscriptions stay live until OnDestroy.
		_instance = this;
		DontDestroyOnLoad(gameObject);
		addListener();
	}

	void Start() {
        Game_Tap.SetActive(false);
        Game_Timer.SetActive(false);
        TapCountPanel.SetActive(false);

        GameCoins_InitPosition = Game_Coins.transform.position; 
        GameCoins_InitScale = Game_Coins.transform.localScale;

        BonusEvent_Objects.SetActive(false);
        BonusParticle_Object.SetActive(false);
        BonusIcon_Object.transform.localScale = Vector3.zero;


        // Forces a known state before choosing the first-time or returning path below.
        GameController.sharedInstance().changeGameState(GameState.OnGameEnd);

		// The first-time path leaves isFirstTime set. It stays true through the raffle and the
		// bonus, so onRaffleCatDrawEnded routes to InitMoneyBonus and onGameEndAnimEnd later
		// routes to Init.
		if(DataHelper.isFirstTime) {		//Check if its first time then do welcome bonus
			Main_Coins_Label.text = 0.ToString();
			
			DataHelper.GreetingsAchivementPointer++;
			StartLuckyDraw();
		}else {
			Game_Coins.SetActive(false);
            // A zero duration makes the coin background width snap to its size without animating.
            CheckMainCoinsBGLength(0f);
            Init();
		}
	}

	/// <summary>
	/// Credits the welcome bonus by reusing onGameEnd, so the usual blink, coin scale-up and
	/// transfer into Main_Coins play. A score of 1000 selects the 2.8 coin scale there.
	/// </summary>
	void InitMoneyBonus() {
		int moneyBonus	= 1000;
		GameController.sharedInstance().changeGameState(GameState.OnGameEnd);
		Game_Coins.SetActive(true);
		Game_Coins_Label.text = DataHelper.ThousandSeparate(moneyBonus, true);
		// Coins are added before the animation, so onGameCoinsTransferCompleted reads the new
		// total when it updates Main_Coins_Label.
		DataHelper.coins += moneyBonus;
		onGameEnd(moneyBonus, false);	
	}

	void Init() {
		// Clearing the flag here makes later game ends take the lucky-bell branch of
		// onGameEndAnimEnd instead of calling Init again.
		DataHelper.isFirstTime = false;
		ShowReward(true);

		FaiChun.SetActive(false);

		Main_Coins_Label.text = DataHelper.ThousandSeparate(DataHelper.coins, true);
		CollectionUIViewController.OnPlayerCharacterSkinChange(DataHelper.CurrentCharacter);
        Game_Tap.SetActive(false);
        Game_Timer.SetActive(false);
        TapCountPanel.SetActive(false);
		// This reason is passed so that ShowHome sets the Home state and tries to show the lucky
		// bell.
		ShowHome("OnRaffleGreetingsDrawEnded");
	}

	/// <summary>
	/// from chooses the follow-up step. An unrecognised value runs only the shared part above the
	/// switch.
	/// </summary>
	public void ShowHome(string from) {
		RafflingAnimator.SetActive(false);
		// The slide switch and the first-round cat hint are skipped while the collection camera is
		// active.
		if(!CollectionUIViewController.sharedInstance().Camera_Collection.active) {
			ShowHomeSlideSwitch(true, true);

			if (DataHelper.TotalGameRound == 0) 
				FortuneCatController.sharedInstance().ShowCatDialog(true, "TapMyHand");
		}
		
		switch(from) {
			case "InitAfterRaffleCat":
			InitMoneyBonus();
			break;

			case "OnRaffleCatDrawEnded":
			// A cat raffle started from the collection view returns to the Collection state,
			// otherwise to Home.
			if (CollectionUIViewController.sharedInstance().Camera_Collection.active) 
				GameController.sharedInstance().changeGameState(GameState.Collection);
			else 
				GameController.sharedInstance().changeGameState(GameState.Home);
			break;
			
			case "OnRaffleGreetingsDrawEnded":
			GameController.sharedInstance().changeGameState(GameState.Home);
			ShowLuckyBell(true);
			break;
		}
	}
	
	//--------------------------------------------------
	//  Event Listener
	//--------------------------------------------------
	void addListener() {
		// Each subscription here is matched by one in removeListener. Because the events are
		// static, a handler left attached would keep calling this object after it is destroyed.
		GameController			.OnGameBegin 			+= onGameBegin;
		GameController			.OnStartCountDown 		+= StartCountDown;
		GameController			.OnGameStart 			+= onGameStart;
		GameController			.OnGameEnd				+= onGameEnd;
		GameController			.OnGameEndAnimEnd		+= onGameEndAnimEnd;
        GameController			.OnGameContinue			+= onGameContinue;
        GameController			.OnGamePause			+= onGamePause;
        GameController			.OnAddSwipeCount		+= onAddSwipeCount;
        GameController			.OnCoinsCollect			+= onCoinsCollected;
        
        GameController.OnSoundSwitched			        += onSoundSwitched;
		GameController.OnSettingSwitch					+= onSettingSwitch;
		
		RaffleDrawController	.OnRaffleCatDrawBegin 	+= onRaffleCatDrawBegin;
		RaffleDrawController	.OnRaffleCatDrawEnd		+= onRaffleCatDrawEnd;
		RaffleDrawController	.OnRaffleCatDrawEnded	+= onRaffleCatDrawEnded;
		
		RaffleDrawController	.OnRaffleGreetingsDrawBegin += onRaffleGreetingsDrawBegin;
		RaffleDrawController	.OnRaffleGreetingsDrawEnd	+= onRaffleGreetingsDrawEnd;
		RaffleDrawController	.OnRaffleGreetingsDrawEnded	+= onRaffleGreetingsDrawEnded;
		
		OnRaffleCatDrawAnimEnd 					+= onRaffleCatDrawAnimEnd;
        OnBonusEventUI                          += onBonusEventUI;
	}

	void OnDestroy() {
		removeListener();
	}

	void removeListener() {
		// Must mirror addListener exactly, so any new subscription needs its removal added here
		// too.
		GameController.OnGameBegin 			-= onGameBegin;
		GameController.OnStartCountDown		-= StartCountDown;
		GameController.OnGameStart 			-= onGameStart;
		GameController.OnGameEnd			-= onGameEnd;
		GameController.OnGameEndAnimEnd		-= onGameEndAnimEnd;
        GameController.OnGameContinue		-= onGameContinue;
        GameController.OnGamePause			-= onGamePause;
        GameController.OnAddSwipeCount		-= onAddSwipeCount;
        GameController.OnCoinsCollect		-= onCoinsCollected;
		
        GameController.OnSoundSwitched		-= onSoundSwitched;
        GameController.OnSettingSwitch		-= onSettingSwitch;
		
		RaffleDrawController.OnRaffleCatDrawBegin 	-= onRaffleCatDrawBegin;
		RaffleDrawController.OnRaffleCatDrawEnd		-= onRaffleCatDrawEnd;
		RaffleDrawController.OnRaffleCatDrawEnded	-= onRaffleCatDrawEnded;

		RaffleDrawController.OnRaffleGreetingsDrawBegin -= onRaffleGreetingsDrawBegin;
		RaffleDrawController.OnRaffleGreetingsDrawEnd	-= onRaffleGreetingsDrawEnd;
		RaffleDrawController.OnRaffleGreetingsDrawEnded	-= onRaffleGreetingsDrawEnded;

		OnRaffleCatDrawAnimEnd 				-= onRaffleCatDrawAnimEnd;
        OnBonusEventUI                      -= onBonusEventUI;
	}
		
	//--------------------------------------------------
	//  Game
	//--------------------------------------------------
	void onGameBegin() {
        // A zero fade puts the cover at its default 0.5 alpha immediately. autoClose is false, so
        // the cover stays until onGameStart closes it.
        ShowCover(0.0f, false, 7.0f);
		ShowReward(false);
		ShowLuckyBell(false);
		ShowHomeSlideSwitch(false, true);
       
        FortuneCatController.sharedInstance().ShowCatDialog(false, string.Empty);

		CountDown_Object.SetActive(true);
		CountDown_Label.gameObject.SetActive(false);

        Game_Coins.transform.position = GameCoins_InitPosition;
        Game_Coins.transform.localScale = GameCoins_InitScale;
        Game_TapsAmountLabel.text = "0";
        // The timer alpha is restored because onGameEnd fades it to 0.
        Game_Timer_Label.GetComponent<AnimatedAlpha>().alpha = 1;
        Game_Timer_Label.text = ShowTime(DataHelper.timeLimit);
        Game_Coins.SetActive(false);
        Game_Timer.SetActive(true);

        FortuneCatController.sharedInstance().CatPawAnim.StartAnimation();

        // Resets the coin look to level 0 for the new round; coinsLevelUp raises it again during
        // play.
        CoinsGenerateController.sharedInstance().ChangeCoinsMaterial(0);

        BonusParticle_Object.SetActive(false);
        BonusIcon_Object.transform.localScale = Vector3.zero;
        BonusEvent_Objects.SetActive(false);
    }

    /// <summary>
    /// Repeats the pre-game cover and countdown setup for resuming a paused game, and also reshows
    /// the pause button.
    /// </summary>
    void onGameContinue()
    {
        ShowCover(0.0f, false, 7.0f);

        CountDown_Object.SetActive(true);
        
        PauseButton.SetActive(true);
        
        CountDown_Label.gameObject.SetActive(false);
    }

    public void onGamePause()
    {
        
    }

    /// <summary>
    /// Hides the cover at once, with no fade, and invokes GameController.OnGameStart directly, so
    /// every subscriber to that event runs, including onGameStart here.
    /// </summary>
    public void GameContinue()
    {
        PauseButton.SetActive(false);

        Cover_Object.SetActive(false);

        GameController.OnGameStart();
   
    }

    void onBonusEventUI(int multiplier)
    {
        BonusEvent_Objects.SetActive(true);
        BonusParticle_Object.SetActive(true);

        BonusMessage_Label.text = "x" + multiplier;
        // The icon is zeroed before each pop so repeated bonuses scale up from nothing.
        BonusIcon_Object.transform.localScale = Vector3.zero;
        BonusIcon_Object.transform.DOScale(Vector3.one, 0.5f).OnComplete(
            () => {
                // The particle step starts only after the 0.5 s icon pop has finished.
                StartBonusEventParticle();
            }
        );
    }

    void StartBonusEventParticle()
    {           
        // Starts the coroutine by name on GameController with a 1 second argument, so that method
        // has to exist on GameController under that exact name.
        GameController.sharedInstance().StartCoroutine("WaitForSecondsToGameBegin", 1f);
    }
    

    /// <summary>
    /// timeRemain 2 shows "Ready" and 1 shows "Go"; any other value keeps the previous text.
    /// </summary>
    void StartCountDown(int timeRemain) {  
		CountDown_Label.gameObject.SetActive(true);

		// The scale is reset to one on every tick and then shrunk to half over 0.5 s, which gives
		// each tick its own pulse.
		CountDown_Object.transform.localScale = Vector3.one;

		if(timeRemain == 2) 
			CountDown_Label.text = Localization.Get("Ready");
        else if(timeRemain == 1) 
			CountDown_Label.text = Localization.Get("Go");

        CountDown_Label.GetComponent<AnimatedAlpha>().alpha = 1.0f;
        
        Sequence seq = DOTween.Sequence();
        seq.Insert(0.0f,    CountDown_Object.transform.DOScale( new Vector3(0.5f, 0.5f, 1.0f), 0.5f));
    }
    

    /// <summary>
    /// Static flag that limits the many-coins sound to one play per coins_particle_duration window;
    /// WaitUntilCoinsEnd clears and restores it.
    /// </summary>
    private static bool canPlayCoinSfx = true;
        
    void onGameStart() {
        TapCountPanel.SetActive(true);
        TapCountBar_Fill.fillAmount = 0;
        // Labels the three tap-count thresholds drawn along the bar: 0, TAPCOUNT_LEVEL2 and
        // TAPCOUNT_LEVEL3.
        TapCountLevelText[0].text = "0";
        TapCountLevelText[1].text = DataHelper.TAPCOUNT_LEVEL2.ToString();
        TapCountLevelText[2].text = DataHelper.TAPCOUNT_LEVEL3.ToString();
        CountDown_Object.SetActive(false);
		// A zero-length fade closes the countdown cover at once.
		CloseCover(0f);
        // A player with no taps gets the swipe hint immediately. Others get it after a 4 s delay,
        // which onCoinsCollected cancels if a coin is collected first.
        if (DataHelper.TotalTap == 0)
            FortuneCatController.sharedInstance().ShowCatDialog(true, "SwipeDown");
        else
        {
            // Stopping before starting keeps at most one delayed hint pending.
            StopCoroutine("SwipeDownTutorialPopup");
            StartCoroutine("SwipeDownTutorialPopup");
        }

        Game_Timer.SetActive(true);
        Game_Tap.SetActive(true);
        
    }


    IEnumerator SwipeDownTutorialPopup()
    {
        yield return new WaitForSeconds(4f);
        FortuneCatController.sharedInstance().ShowCatDialog(true, "SwipeDown");
        
    }

    void onAddSwipeCount(int amount) {
		// While the flag is false, any further swipe inside the current window plays no sound.
		if(canPlayCoinSfx) {
            SoundController.sharedInstance().PlaySFX( "play_manyCoins", DataHelper.coins_particle_duration, false, Random.Range(0f, 2.0f), true, string.Empty, 0.0f);
            StartCoroutine("WaitUntilCoinsEnd");
        }
    }
		
	IEnumerator WaitUntilCoinsEnd() {
		// The flag is cleared for the whole particle duration and restored afterwards.
		canPlayCoinSfx = false;
		yield return new WaitForSeconds(DataHelper.coins_particle_duration);
		canPlayCoinSfx = true;
		
	}
		
	void onCoinsCollected() {
		// Ignored outside the Playing state. The first collection also hides the hint and cancels
		// the pending tutorial popup.
		if (GameController.sharedInstance().currentGameState == GameState.Playing) {
            Game_Coins.SetActive(true);
            Game_Tap.SetActive(true);
            FortuneCatController.sharedInstance().ShowCatDialog(false, string.Empty);
            StopCoroutine("SwipeDownTutorialPopup");

            int swipeCount = GameController.sharedInstance().GetSwipeCount();
            // The bar has two halves. Counts from 0 up to TAPCOUNT_LEVEL2 fill 0 to 0.5, and
            // counts from TAPCOUNT_LEVEL2 up to TAPCOUNT_LEVEL3 fill 0.5 to 1. With thresholds of
            // 50 and 150, a count of 25 gives 0.25 and 100 gives 0.5 + 50/100 × 0.5 = 0.75.
            // Level-ups fire only when the count equals a threshold exactly.
            if (swipeCount <= 0) 
                coinsLevelUp(0);
            else if (swipeCount < DataHelper.TAPCOUNT_LEVEL2)
                TapCountBar_Fill.fillAmount = (float)swipeCount / DataHelper.TAPCOUNT_LEVEL2 * 0.5f;
            else if (swipeCount == DataHelper.TAPCOUNT_LEVEL2)
                coinsLevelUp(1);
            else if (swipeCount < DataHelper.TAPCOUNT_LEVEL3)
                TapCountBar_Fill.fillAmount = 0.5f + (float)( swipeCount - DataHelper.TAPCOUNT_LEVEL2 ) / ( DataHelper.TAPCOUNT_LEVEL3 - DataHelper.TAPCOUNT_LEVEL2) * 0.5f;
            else if (swipeCount <= DataHelper.TAPCOUNT_LEVEL3)
                coinsLevelUp(2);
            else 
                TapCountBar_Fill.fillAmount = 1;
        }
	}

    /// <summary>
    /// level must be 0, 1 or 2. It indexes TapCountLevelIcon, sets the bar to that level's fixed
    /// fill, and switches the coin material to the same level.
    /// </summary>
    void coinsLevelUp(int level) {
        switch (level) {
            case 0:
            TapCountBar_Fill.fillAmount = 0;
            break;
            
            case 1:
            TapCountBar_Fill.fillAmount = 0.5f;
            break;
            
            case 2:
            TapCountBar_Fill.fillAmount = 1;
            break;
        }
        
        TapCountLevelIcon[level].transform.DOPunchScale(new Vector3(1.2f, 1.2f, 1.2f), 0.7f, 1, 1.0f);
        CoinsGenerateController.sharedInstance().ChangeCoinsMaterial(level);
        SoundController.sharedInstance().PlaySFX( "coinUpLevel", 0.0f, false, 0.0f, true, string.Empty, 0.0f);
    }

    void onGameEnd(int score, bool isNewTapRecord) {
        // Cancels the pending swipe hint and hides the tap bar before either end animation starts.
        StopCoroutine("SwipeDownTutorialPopup");
        Game_BestTap.SetActive(true);
        TapCountPanel.SetActive(false);
        FortuneCatController.sharedInstance().ShowCatDialog(false, string.Empty);
        // A zero score skips the coin animation: the timer fades out and onGameEndAnimEnd is
        // called directly, so other OnGameEndAnimEnd subscribers are not notified in this case.
        if (score == 0)
        {
            DOTween.To(() => Game_Timer_Label.GetComponent<AnimatedAlpha>().alpha, (a) => Game_Timer_Label.GetComponent<AnimatedAlpha>().alpha = a, 0f, 0.3f).OnComplete(onGameEndAnimEnd);
        }
        else
        {
            // The white background flashes to full over 0.3 s and snaps back to 0; the ad reward
            // button is offered after that.
            DOTween.Sequence().Append( DOTween.To(() => GameEndBlinkWhiteBG.GetComponent<UISprite>().alpha, x => GameEndBlinkWhiteBG.GetComponent<UISprite>().alpha = x, 1f, 0.3f))
                              .Append( DOTween.To(() => GameEndBlinkWhiteBG.GetComponent<UISprite>().alpha, x => GameEndBlinkWhiteBG.GetComponent<UISprite>().alpha = x, 0f, 0f))
                              .OnComplete(() => ShowReward());
        
       
             // Scores of 1000 or more use the smaller 2.8 scale, so 999 gives 3.5 and 1000 gives
             // 2.8.
             float coinScale = (score >= 1000) ? 2.8f : 3.5f;
            
            // Timeline: the coin scales up from 0 to 0.5 s and the timer fades from 0.5 to 0.8 s.
            // From 2 to 2.5 s the coin flies and shrinks onto Main_Coins_Pos. At 2.5 s the label
            // updates and Main_Coins pulses to 1.3, returning to 1 at 3 s. Completion raises
            // GameController.OnGameEndAnimEnd, which reaches onGameEndAnimEnd through the
            // subscription.
            DOTween.Sequence().Insert( 0,      Game_Coins.transform.DOScale( new Vector3(coinScale, coinScale, 1.0f), 0.5f))
                              .Append(         DOTween.To(() => Game_Timer_Label.GetComponent<AnimatedAlpha>().alpha, (a) => Game_Timer_Label.GetComponent<AnimatedAlpha>().alpha = a, 0f, 0.3f))
                              .Insert( 2f,     Game_Coins.transform.DOMove( Main_Coins_Pos.transform.position, 0.5f))
                              .Insert( 2f,     Game_Coins.transform.DOScale( new Vector3(0.5f, 0.5f, 1.0f), 0.5f))
                              .InsertCallback( 2.5f, onGameCoinsTransferCompleted)
                              .Insert( 2.5f,   Main_Coins.transform.DOScale( new Vector3(1.3f, 1.3f, 1.0f), 0.2f))
                              .Insert( 3f,     Main_Coins.transform.DOScale( Vector3.one, 0.2f))
                              .OnComplete(() => GameController.OnGameEndAnimEnd.Invoke());
        }
	}
	
	void onGameEndAnimEnd() {
		// Only the first-time bonus round reaches Init from here; regular rounds offer the lucky
		// bell and check for a greetings raffle.
		if(DataHelper.isFirstTime) {
            Init();
		}else {
            ShowLuckyBell(true);
			RaffleDrawController.sharedInstance().isRaffleGreetingsAchieved();
		}
	}
		
	void onGameCoinsTransferCompleted() {
		// Stops any remaining tweens on the flying coin before hiding it, then shows the updated
		// total and animates the background width over 0.2 s.
		Game_Coins.transform.DOKill();
		Game_Coins.SetActive(false);
		Main_Coins_Label.text = DataHelper.ThousandSeparate(DataHelper.coins, true);
		CheckMainCoinsBGLength(0.2f);
	}
	//--------------------------------------------------
	//  Ad Reward
	//--------------------------------------------------
	public void ShowReward(bool isTryShow = true) {			
		// When asked to show, the button appears with a 70% chance and only if the "rewardByAd"
		// takeover reports at least one available. A failed try leaves the button as it was; only
		// false hides it.
		if(isTryShow) {
			if (Random.Range(0f, 1f) < 0.7f) {
				if (Muneris.Takeover.Takeovers.CheckAvailability("rewardByAd").AvailableCount.Value > 0) {	
					Button_CoinReward.SetActive(true);
				}
			}
		}else 
			Button_CoinReward.SetActive(false);
	}
	//--------------------------------------------------
	//  Raffle
	//--------------------------------------------------
	public void StartLuckyDraw() {
		// The bell is hidden before the raffle begins. The RaffleDrawController call then leads to
		// the onRaffleCatDrawBegin event.
		ShowLuckyBell(false);
		
		RaffleDrawController.sharedInstance().achievementCat(DataHelper.CatAchivementPointer);
	}
	
	/// <summary>
	/// Showing is conditional on isRaffleCatAchieved, and a false result leaves the bell unchanged
	/// rather than hiding it.
	/// </summary>
	public void ShowLuckyBell(bool isTryShow = true) {
		if(isTryShow)  {
			bool isAchieved = RaffleDrawController.sharedInstance().isRaffleCatAchieved();
			if(isAchieved) 
                Button_LuckyBell.SetActive(true);
		}else 
			Button_LuckyBell.SetActive(false);
	}

	public void onRaffleCatDrawBegin(int catId) {
		YuBaoAnimationPanel.SetActive(true);

		// The result sprite is chosen now but kept hidden until onRaffleResult, after the white
		// flash.
		RaffleResult.GetComponent<UISprite>().spriteName = "CATS_" + ReskinController.OnGraphicIndexLoading(catId);
		RaffleResult.SetActive(false);

		// Fades to opaque black, almost instantly on the first run and over 0.5 s otherwise.
		// ShowRaffleCatDrawUI runs at full cover, and because autoClose has zero duration the
		// cover then fades out over 0.5 s.
		ShowCover( (DataHelper.isFirstTime) ? 0.01f : 0.5f, true, 0.0f, ShowRaffleCatDrawUI, 0.5f, null, DataHelper.UICover_Color_Black, 1.0f);
	}
	
	void ShowRaffleCatDrawUI() {
		RafflingAnimator.SetActive(true);

		// Updates the cat collection entry with the cat just drawn while the raffle animation
		// plays.
		CollectionUIViewController.OnCollectionViewUpdate(CollectionItem.CollectionType.Cat, RaffleDrawController.sharedInstance().lastRaffleCatNum);
	}
	
	void onRaffleCatDrawAnimEnd() {
		// A 0.1 s white flash. onRaffleResult swaps the animation for the result at full cover,
		// and the cover then fades away.
		ShowCover(0.1f, true, 0.0f, onRaffleResult, 0.5f, null, DataHelper.UICover_Color_White, 1.0f);
	}
	
	void onRaffleResult() {
		YuBaoAnimationPanel.SetActive(false);
		RaffleResult.SetActive(true);
		// The result stays on screen for 3 s before the end step. onRaffleCatDrawEnd is also
		// subscribed to RaffleDrawController.OnRaffleCatDrawEnd.
		Invoke("onRaffleCatDrawEnd", 3.0f);
	}
	
	void onRaffleCatDrawEnd() {
		// The black cover fades in, and at full cover RaffleDrawController.OnRaffleCatDrawEnded is
		// invoked, which reaches onRaffleCatDrawEnded. The skin change below runs at once, while
		// the cover is still fading in.
		ShowCover(0.5f, true, 0.0f, RaffleDrawController.OnRaffleCatDrawEnded, 0.5f, null, DataHelper.UICover_Color_Black, 1.0f);
		CollectionUIViewController.OnPlayerCharacterSkinChange(RaffleDrawController.sharedInstance().lastRaffleCatNum);
	}
	
	void onRaffleCatDrawEnded() {
		// While isFirstTime is still set, the raffle was the welcome draw, so the 1000-coin bonus
		// follows.
		if(DataHelper.isFirstTime) 
			ShowHome("InitAfterRaffleCat");
		else 
		 	ShowHome("OnRaffleCatDrawEnded");
		
	}
		
	//--------------------------------------------------
	//  Raffle
	//--------------------------------------------------
	void onRaffleGreetingsDrawBegin(int greetingsId) {
		// Passes one less than the greetings id to shakeCat.
		FortuneCatController.sharedInstance().shakeCat(greetingsId - 1);
	}

	void onRaffleGreetingsDrawEnd() {
	}

	void onRaffleGreetingsDrawEnded() {
		ShowHome("OnRaffleGreetingsDrawEnded");
	}
		
	//--------------------------------------------------
	//  Loading
	//--------------------------------------------------
	public void ShowLoading(bool autoClose = false, float duration = 7f) {
		// The loading cover has no auto close. It stays until CloseLoading runs, which the
		// optional Invoke does after duration seconds.
		ShowCover(0.5f, false, 7f);

		Loading_Object.SetActive(true);
		if (autoClose)
			Invoke("CloseLoading", duration);
	}
	
	public void CloseLoading() { 
		CloseCover();
		Loading_Object.SetActive(false);
	}
	
	//--------------------------------------------------
	//  Cover
	//--------------------------------------------------
	public void ShowCover(float fadeDuration = 0.5f, 
						  bool autoClose = false, float duration = 7f, System.Action onComplete = null,
						  float closingDuration = 0.5f, System.Action onCloseComplete = null,
						  Color32? color = null, float alpha = 0.5f) {
		// Reactivates the cover and restarts the fade from 0 every call, so a repeated call does
		// not continue from the current alpha.
		Cover_Object.SetActive(true);
		// Color32 is nullable here so black can act as the default.
		if(color == null) 
			color = DataHelper.UICover_Color_Black;
		Cover_UI.color = color.Value;
		Cover_UI.alpha = 0;

        Tweener tween = DOTween.To(() => Cover_UI.alpha, (a) => Cover_UI.alpha = a, alpha, fadeDuration);
		Sequence seq = DOTween.Sequence().Append(tween);

        // onComplete is attached to the fade tween itself and runs once the target alpha is
        // reached.
        if (onComplete != null)
            tween.OnComplete( 
            () => {
                onComplete(); 
            }
	    );
		
		// The close is queued duration seconds after the fade, and its callback receives
		// closingDuration and onCloseComplete.
		if(autoClose) 
			seq.AppendInterval(duration).OnComplete(() => { CloseCover(closingDuration, onCloseComplete); } );
	}
	
	public void CloseCover(float fadeDuration = 0.5f, System.Action onComplete = null) {
		// onComplete runs immediately, before the fade-out starts, not when it ends.
		if(onComplete != null) {
			Debug.Log("UIViewController:onComplete");
			onComplete();
		}
		
		// Fades the color alpha to 0 and only then deactivates the cover object.
		DOTween.ToAlpha(() => Cover_UI.color, (a) => Cover_UI.color = a, 0, fadeDuration)
		.OnComplete( 
			() => { CloseCoverEnd(); }
		);
	}
	
	void CloseCoverEnd() {
		Cover_Object.SetActive(false);
	}
	
	//--------------------------------------------------
	//  Greetings
	//--------------------------------------------------
	public void ShowGreetings(int greetingsId = 0) {	//-1=Don't show; 0=Random; >0=set as greeingsId ;
		// Any negative id hides the greeting. The label is set first, then the banner snaps to
		// zero scale and pops to 1.2 over 0.5 s before settling at 1.
		if(greetingsId >= 0) {
			FaiChun.transform.DOScale(new Vector3(0.0f, 0.0f, 0.0f), 0f);
			FaiChun.SetActive(true);
			
			int _greetingsId;
			if(greetingsId <= 0) {
				List<int> unlockedIds = DataHelper.getGreetingsStatusList(true);
				
				// The random pick subtracts one from the unlocked id while an explicit id is used
				// as given. Unlocked ids [1, 3] can yield key "Greetings_0" or "Greetings_2". An
				// empty list makes this index throw.
				_greetingsId = unlockedIds[Random.Range(0, unlockedIds.Count)] - 1;
			}else 
				_greetingsId = greetingsId;
			
			string key = "Greetings_" + _greetingsId;
			FaiChun_label.text = Localization.Get(key);
			
			Sequence seq = DOTween.Sequence();
			seq.Append(		FaiChun.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.5f))
			   .Append(	FaiChun.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.25f));
		}else 
			FaiChun.SetActive(false);
	}
	
	public string ShowTime(int time) {
		int minuteCount 	= 0;
		// Seconds as minutes and seconds. Example: 125 gives "02:05".
		int secondCount 	= time % 60;
		
		// Minutes are not capped at 59, so 3600 gives "60:00".
		if(time >= 60) 
			minuteCount = (int)(Mathf.Floor(time / 60));
		
        return add0Digit(minuteCount) + ":" + add0Digit(secondCount);
	}
	
	/// <summary>
	/// Pads 0–9 to two digits; larger numbers are returned unchanged.
	/// </summary>
	string add0Digit(int number) {
		if(number < 10) return "0" + number;
		return string.Empty + number;
	}
	
	//--------------------------------------------------
	//  Setting
	//--------------------------------------------------
	public void SlideStatusSwitch()
	{
		// Toggles the flag, then calls with isButtonShow false so the new value is not reset.
		isHomeSlideOn = !sharedInstance().isHomeSlideOn;
		ShowHomeSlideSwitch(true, false);
	}

    /// <summary>
    /// Three resting offsets: hidden at x 0.02 when status is false, shown collapsed at -0.14, and
    /// shown expanded at -0.49. The anchor slides there over 0.5 s.
    /// </summary>
    public void ShowHomeSlideSwitch(bool status, bool isButtonShow = false) {
        if (isButtonShow)
            isHomeSlideOn = false;

		HomeSlidePanel.SetActive(true);
					
		float targetPosX 	= -0.49f;

        bool isOut = false;
		if(status) {
            if (isHomeSlideOn == true) {
                targetPosX = -0.49f;
                isOut = true;
            }
            else {
                targetPosX = -0.14f;
                isOut = false;
            }
			
		}else {
			targetPosX = 0.02f;
			isOut = false;
			
		}
		
		// A bool concatenates as "True" or "False", so the sprite is "MainP_ArrowTrue" when
		// expanded and "MainP_ArrowFalse" otherwise.
		HomeSlidePanel_Switch.spriteName = "MainP_Arrow" + isOut;

        DOTween.To(() => HomeSlidePanel.GetComponent<UIAnchor>().relativeOffset.x, (x) => HomeSlidePanel.GetComponent<UIAnchor>().relativeOffset.x = x, targetPosX, 0.5f);
	}

    void onSoundSwitched(bool status) {
		// Only animates while settings are open. Switching sound on fades the on-background from 0
		// to 1 over 0.5 s, and switching it off fades it from 1 to 0.
		if(GameController.sharedInstance().currentGameState == GameState.Setting) {
			float _valueA	= status ? 0.0f : 1.0f;
			float _valueB	= status ? 1.0f : 0.0f;
			DOTween.To( (x) => 		settingPanel.bg_soundOn.alpha = x,			_valueA, _valueB, 0.5f);
		}
	}
	
	
	void onSettingSwitch(bool status) {
		// Opening settings hides the home slide, and closing it brings the slide back collapsed.
		ShowHomeSlideSwitch( !status, true);
		float targetPosYA = 0.0f;
		float targetPosYB = 1.2f;
		float duration	 = 0.5f;
		// Opening slides the panel to y 0 and syncs the sound background to the stored sound flag
		// without animation. It also places the first button through FastTransform and activates
		// the fifth. Closing slides the panel to y 1.2.
		if(status) {
			DOTween.To( () => settingPanel.Setting.GetComponent<UIAnchor>().relativeOffset.y, (x) => settingPanel.Setting.GetComponent<UIAnchor>().relativeOffset.y = x, targetPosYA, duration);

            Debug.Log("DataHelper.isSoundOn: " + DataHelper.isSoundOn);
			settingPanel.bg_soundOn.alpha = (DataHelper.isSoundOn) ? 1.0f : 0.0f;

            FastTransform.ScaleXY(settingPanel.Button[0], 0.8f, 0.8f, true);
            FastTransform.PositionY(settingPanel.Button[0], 800f, true);
            settingPanel.Button[4].SetActive(true);
            
        } else {
            DOTween.To( () => settingPanel.Setting.GetComponent<UIAnchor>().relativeOffset.y, (x) => settingPanel.Setting.GetComponent<UIAnchor>().relativeOffset.y = x, targetPosYB, duration);
           
        }
	}
	//---------------------------------------------------
	//	Coin BG
	//---------------------------------------------------
	void CheckMainCoinsBGLength(float speed = 0f) {
		int _targetCoinsCount 			= DataHelper.coins;
		int _targetCoinsCount_length	= _targetCoinsCount.ToString().Length;
		
		int _commaCount					= 4;		//Default of 4 digit without comma
		int _multiply					= 1;
		int BG_width					= 300;		//Default size of 4 digit without comma
		
		// Fewer than 4 digits keeps the 300 base width. Otherwise _commaCount takes the digit
		// count and _multiply takes (digits − 1) / 3 in integer division, which is 1 for 4–6
		// digits and 2 for 7–9.
		if(_targetCoinsCount_length >= 4) {
			_commaCount			= _targetCoinsCount_length;
			_multiply			= Mathf.FloorToInt((_targetCoinsCount_length - 1) / 3);
		}

		// Each digit past four adds 30, and each _multiply step past the first adds 20. For
		// example, 1234 gives 300, and 1234567 (7 digits, _multiply 2) gives 300 + 90 + 20 = 410.
		BG_width = 300 + ((_commaCount - 4) * 30) + ((_multiply - 1) * 20);
		
		DOTween.To( () => Main_Coins_bg.width,
					x => Main_Coins_bg.width = x,
					BG_width,
					speed);
	}
}
