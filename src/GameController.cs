/*
 * Runs a timed tapping round and keeps its score, coin and achievement records. Static Action
 * events connect it to other classes: Awake subscribes the private handlers and OnDestroy removes
 * them. A round starts at begin. If an ad multiplier is pending it first takes a BonusEvent
 * detour, then a 2.5-second countdown, then Playing. In Playing, each swipe raises the swipe
 * count, awards coins to the round score and to a queue the display drains every frame, and logs a
 * timestamp for speed achievements. GameRemainingTimer counts whole seconds only while Playing and
 * raises OnGameEnd at zero, which banks the coins times the multiplier and resets it.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class GameController : MonoBehaviour
{
	/// <summary>
	/// Set by the latest Awake; sharedInstance returns it, so it is null before any Awake has run.
	/// </summary>
	private static GameController _instance;
    [Header ("Score Panel")]

    public UILabel Game_TimerLabel;
    public UILabel Game_CoinsLabel;
    public UILabel Game_TapsAmountLabel;
    public UILabel Game_BestTapLabel;
    [Header ("General")]
    public GameState currentGameState;
    public bool isQuit;

    [Header ("Game Data")]
    private int score;//record total score in a round

    /// <summary>
    /// Update moves points here from scoreToAdd on each Playing frame, so it trails score and
    /// equals it once scoreToAdd reaches 0.
    /// </summary>
    private int targetScore;//score to display

    private int scoreToAdd;//score still to be added to the display

    /// <summary>
    /// Clock in seconds that advances only on Playing frames; swipe timestamps use it, so paused
    /// time does not age them.
    /// </summary>
    private float gameTime;
    /// <summary>
    /// Whole seconds left. It is loaded from DataHelper.timeLimit at begin and reduced once per
    /// played second by GameRemainingTimer; reaching 0 ends the round.
    /// </summary>
    private int timeLimit;
	
	[Header ("Bonus Event")]
	private int scoreMultiplier;
    public bool onBonusEvent;
	
    [Header ("Others")]
    private int swipeCount = 0;//count the how many swipe within a game
    
    /// <summary>
    /// Static events shared across classes; addListener subscribes this object's handlers to eight
    /// of them, and raising one that has no subscriber throws NullReferenceException.
    /// </summary>
    public static Action OnBonusEvent;
    public static Action OnGameBegin;
    public static Action<int> OnStartCountDown;
    public static Action OnGameStart;
    public static Action<int,bool> OnGameEnd;
    public static Action OnGameEndAnimEnd;
    public static Action<bool> OnSoundSwitched;
    public static Action<bool> OnSettingSwitch;
    public static Action OnBestTapUpdated;
    public static Action OnGameContinue;
    public static Action OnGamePause;
    public static Action<int> OnAddSwipeCount;
    public static Action OnCoinsCollect;
    /// <summary>
    /// Coins awarded by the most recent AddCoins call.
    /// </summary>
    private int scoreToGet;
	
    //record the time of swipe action
    private Queue<float> swipes = new Queue<float>();
    //Singleton
    public static GameController sharedInstance()
    {
        // Logs a warning and returns null if called before Awake, for example from another
        // object's Awake that runs first.
        if(_instance == null)
        {
            Debug.LogWarning("GameController not Initialized");
        }
        return _instance;
    }

    #region MonoBehavior API
    void Awake()
    {
        _instance = this;
        addListener();
    }
    
	// Use this for initialization
	void Start () {
        //reserve heap memory up front to reduce later garbage collections
        object[] heapReserve = new object[1024];
        for(int i=0; i<1024; i++)
        {
            heapReserve[i] = new byte[1024];
        }
        heapReserve = null;
        
        Game_BestTapLabel.text = Localization.Get("TOP") + " " + DataHelper.BestTap.ToString();

        Game_TapsAmountLabel.text = "0";
        
        // The multiplier starts at 1 once per object; AddScoreMultiplier raises it and onGameEnd
        // puts it back to 1.
        scoreMultiplier = 1;
        
	}


    private void addListener()
    {
        OnGameBegin += onGameBegin;
        OnGameStart += onGameStart;
        OnGameEnd += onGameEnd;
        OnGameContinue += onGameContinue;
        OnGamePause += onGamePause;
        OnSettingSwitch += onSettingSwitch;
        OnCoinsCollect += onCoinsCollect;
        OnAddSwipeCount +=  onAddSwipeCount;
        
        TouchGestureController.OnSwipeDown += onSwipeDown;
    }

    void OnDestroy()
    {
        // The static events outlive this object, so they must be unsubscribed here or they would
        // keep calling handlers on a destroyed controller.
        removeListener();
    }

    private void removeListener()
    {
        OnGameBegin -= onGameBegin;
        OnGameStart -= onGameStart;
        OnGameEnd -= onGameEnd;
        OnGameContinue -= onGameContinue;
        OnGamePause -= onGamePause;
        OnSettingSwitch -= onSettingSwitch;
        OnCoinsCollect -= onCoinsCollect;
        OnAddSwipeCount -= onAddSwipeCount;

        TouchGestureController.OnSwipeDown -= onSwipeDown;
    }

    //---------------------------------------------------------
    #region Game Action
    private void onGameBegin()
    {
        // Stops a delayed begin that was started by name, so it cannot raise OnGameBegin a second
        // time after this one.
        StopCoroutine("WaitForSecondsToGameBegin");

        swipeCount = 0;
        timeLimit = DataHelper.timeLimit;
        targetScore = 0;
        scoreToAdd = 0;
        score = 0;
        
        // A multiplier above 1 sends the first begin into BonusEvent and returns without starting
        // timers. The next begin finds BonusEvent, skips this branch and starts the countdown. The
        // values above were reset on both passes.
        if(scoreMultiplier > 1 && currentGameState != GameState.BonusEvent)
        {
            UIViewController.OnBonusEventUI(scoreMultiplier);
            changeGameState(GameState.BonusEvent);
            return;
        }

        // Stopping before starting means a repeated begin never runs two countdowns or two timers
        // at once; starting by string also lets them be stopped by name.
        StopCoroutine("StartCount");
        StartCoroutine("StartCount");

        StopCoroutine("GameRemainingTimer");
        StartCoroutine("GameRemainingTimer");
        
        // In CountDown, GameRemainingTimer keeps waiting, because it only counts time in Playing.
        changeGameState(GameState.CountDown);
	}

    public IEnumerator WaitForSecondsToGameBegin(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        OnGameBegin();
    }

    IEnumerator StartCount()
    {
        // Timeline: wait 0.5 s, OnStartCountDown(2), wait 1 s, OnStartCountDown(1), wait 1 s, then
        // OnGameStart, so play begins 2.5 s after begin.
        yield return new WaitForSeconds(0.5f);
        int timer = 2;
        while(timer>0)
        {
            OnStartCountDown(timer);
            timer --;
            yield return new WaitForSeconds(1);
        }
        OnGameStart();
    }
    
    private void onGameStart()
    {
        Debug.Log("Game Start");

        changeGameState(GameState.Playing);
    }
    /// <summary>
    /// The score argument is the round total passed by GameRemainingTimer and hides the field.
    /// Coins earned are score times multiplier, e.g. 300 with multiplier 2 banks 600.
    /// </summary>
    private void onGameEnd(int score, bool isNewTapRecord)
    {
        changeGameState(GameState.OnGameEnd);
        
        Game_CoinsLabel.text = DataHelper.ThousandSeparate(score * scoreMultiplier ,true);
        
        DataHelper.coins += score * scoreMultiplier;
        GameServiceController.sharedInstance().SubmitScore(GameServiceController.GetGlobalLeaderboardID(LeaderboardItem.TotalCoins), DataHelper.coins);
       	// The stored best is updated below; a record set in this round is submitted now.
       	GameServiceController.sharedInstance().SubmitScore(GameServiceController.GetGlobalLeaderboardID(LeaderboardItem.WavesPerGame), Math.Max(DataHelper.BestTap, GetSwipeCount()));



        // These achievement thresholds test the lifetime coin balance, not this round's earnings.
        if(DataHelper.coins >= 50000)
            GameServiceController.sharedInstance().UnlockAchievement(GameServiceController.GetGlobalAchievementID(AchievementItem.Thriving));

        if(DataHelper.coins >= 100000)
            GameServiceController.sharedInstance().UnlockAchievement(GameServiceController.GetGlobalAchievementID(AchievementItem.Blessed));

        // The best tap rises only on a strictly higher count, and only after the leaderboard
        // submission above.
        if (DataHelper.BestTap < GetSwipeCount())
        {
            DataHelper.BestTap = GetSwipeCount();
            Game_BestTapLabel.text = Localization.Get("TOP") + " " + DataHelper.BestTap.ToString();
        }
        
        MunerisController.sharedInstance().ReportEvent("Game Round", "Tap Amount", GetSwipeCount().ToString() );
        MunerisController.sharedInstance().ReportEvent("Game Round", "Coins Collected", (score * scoreMultiplier).ToString());
        
        // Each PPA report fires at most once: its flag is set to 1 the first time the balance
        // reaches the threshold.
        if(DataHelper.ppa1 == 0 &&  DataHelper.coins >= 1888)
        {
            MunerisController.sharedInstance().reportTapjoyPPA(1);
            DataHelper.ppa1 = 1;
        }
        
        if(DataHelper.ppa2 == 0 &&  DataHelper.coins >= 8888)
        {
            MunerisController.sharedInstance().reportTapjoyPPA(2);
            DataHelper.ppa2 = 1;
        }
        
        DataHelper.TotalGameRound ++;
        // The multiplier applies to one round only.
        scoreMultiplier = 1;
    }
    private void onGameContinue()
    {
    }
    private void onGamePause()
    {
        // Stopping the countdown means a pause during CountDown leaves no pending OnGameStart.
        // GameRemainingTimer stays alive but waits, since the state is not Playing.
        StopCoroutine("StartCount");
        changeGameState(GameState.Pause);
    }

    public void changeGameState(GameState state)
    {
        // Entering Home clears the quit flag, so after returning Home the back key must again be
        // pressed twice.
        if(state == GameState.Home)
        {
            isQuit = false;
        }
        currentGameState = state;
    }
    

    #endregion
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            switch(currentGameState)
            {
                // On Home, back quits only on the second press; the first press shows a toast and
                // sets isQuit.
                case GameState.Home:
                    if(isQuit)
                        Application.Quit();
                    else
                    {
                        EtceteraAndroid.showToast("Press back again to quit",true);
                        isQuit = true;
                    }
                    break;
                case GameState.Setting:
                    // In settings, back raises OnSettingSwitch(false), which onSettingSwitch turns
                    // into Home.
                    OnSettingSwitch(false);
                    break;
            }
        }
        //Update to display score
        if(currentGameState == GameState.Playing)
        {
            gameTime += Time.deltaTime;
            
            if(Time.frameCount % 30 == 0) System.GC.Collect();
            
            // Drains scoreToAdd by a step that grows with the backlog, so large awards catch up
            // quickly and small ones count up one by one.
            if(scoreToAdd > 0)
            {
                //at least 1, depends on how large the number
                int numberAdd = 1;
                // Picks the smallest i from 1 to 7 with scoreToAdd <= i cubed, else 8. A backlog
                // of 10 steps by 3 (8 < 10 <= 27), a backlog of 1 steps by 1, and anything over
                // 343 steps by 8.
                for(int i=1; i<=8; i++)
                {
                    if(i < 8)
                    {
                        if(scoreToAdd <= Math.Pow(i,3) )//1,2,3,4,5,6,7
                        {
                            numberAdd = i;
                            break;
                        }
                    }
                    else
                    {
                        numberAdd = 8;
                    }
                }
                
                scoreToAdd -= numberAdd;
                targetScore += numberAdd;
                // While a multiplier is active, the label appends " x" and the multiplier to the
                // count.
                if(scoreMultiplier == 1)
                {
                    Game_CoinsLabel.text = DataHelper.ThousandSeparate(targetScore, true);
                }
                else
                {
                    Game_CoinsLabel.text = DataHelper.ThousandSeparate(targetScore, true) + " x" + scoreMultiplier;
                }
            }

            //clear recorded time of swipe action
            while (swipes.Count != 0 && gameTime - swipes.Peek() > 1)
            {
                // Keeps only swipes from the last second of play; the queue is in time order, so
                // stopping at the first recent entry is enough.
                swipes.Dequeue();
            }
            
            //Unlock Achievement
            if (swipes.Count >= 5)
            {
                // These thresholds count swipes within that one-second window; while a count stays
                // at or above one, the unlock call repeats every frame.
                GameServiceController.sharedInstance().UnlockAchievement(GameServiceController.GetGlobalAchievementID(AchievementItem.Fast));
            }

            if (swipes.Count >= 8)
            {
                GameServiceController.sharedInstance().UnlockAchievement(GameServiceController.GetGlobalAchievementID(AchievementItem.SuperFast));
            }

            if (swipes.Count >= 13)
            {
                GameServiceController.sharedInstance().UnlockAchievement(GameServiceController.GetGlobalAchievementID(AchievementItem.LightningFast));
            }
        }
    }
    
    void OnApplicationFocus(bool isFocus)
    {
        if(isFocus)
        {
            if(currentGameState == GameState.Pause)
            {
                OnGameContinue();
            }
        }
        else
        {
            if(currentGameState == GameState.Playing || currentGameState == GameState.CountDown)
            {
                OnGamePause();
            }
        }
    }
    #endregion
    
    #region Listener Action
    private void onSettingSwitch(bool status)
    {
        if(status)
        {
            changeGameState(GameState.Setting);
        }
        else
        {
            changeGameState(GameState.Home);
        }
    }
    private void onSwipeDown()
    {
        // The swipe count is raised before OnCoinsCollect, so that handler sees the new count for
        // the every-fifth check, the reward tier and the label.
        if(currentGameState == GameState.Playing)
        {
            OnAddSwipeCount(1);
        }
        // Raised in every state; onCoinsCollect itself ignores it outside Playing.
        OnCoinsCollect();
    }

    public void onCoinsCollect()
    {
        if(currentGameState == GameState.Playing)
        {
            // Runs on every fifth swipe; the count was just raised, so it is never 0 here.
            if (GetSwipeCount() % 5 == 0)
                Resources.UnloadUnusedAssets();

            AddCoins();

            CoinsGenerateController.sharedInstance().CoinsGenerate();
				
			Game_TapsAmountLabel.text = GetSwipeCount().ToString();

            // This timestamp feeds the one-second speed window in Update.
            swipes.Enqueue(gameTime);
        }
    }

    /// <summary>
    /// Awards one swipe's coins, tiered by the swipe count. Random.Range with int bounds excludes
    /// the upper bound, so counts 0-49 give 8-11, 50-99 give 18-21, and 100 or more give 28-31.
    /// </summary>
    public void AddCoins()
    {
        scoreToGet = 0;
        
        //Count:8~11
        if(GetSwipeCount() < 50)
        {
            scoreToGet = UnityEngine.Random.Range(8,12);
        }
        //Count:18~21
        else if(GetSwipeCount() < 100)
        {
            scoreToGet = UnityEngine.Random.Range(18,22);
        }
        //Count:28~31
        else
        {
            scoreToGet = UnityEngine.Random.Range(28,32);
        }
        
        // The same amount goes to the display queue, the round score and the lifetime total.
        scoreToAdd += scoreToGet;
        score += scoreToGet;
        
        DataHelper.TotalScore += scoreToGet;
    }
    public void onAddSwipeCount(int amount)
    {
        // Lifetime taps rise on every call, including a reset with amount 0.
        DataHelper.TotalTap ++;
        
        //let Count = 0(if restart)
        if (amount == 0)
        {
            // An amount of 0 resets the round count; any other amount adds to it.
            swipeCount = amount;
        }
        else
        {
            swipeCount = GetSwipeCount() + amount;
        }
    }
    public void AddScoreMultiplier(int v)
    {
        scoreMultiplier += v;
    }
    #endregion
    public int GetSwipeCount() { return swipeCount; }
    
    /// <summary>
    /// Counts one played second by adding frame time only while Playing, so pause and countdown
    /// freeze it. It then lowers timeLimit and restarts itself by name until the limit reaches 0.
    /// </summary>
    IEnumerator GameRemainingTimer()
    {
        float timer = 0;
        while (timer < 1)
        {
            while (currentGameState != GameState.Playing)
            {
                yield return 1;
            }
            timer += Time.deltaTime;
            // Each step waits one frame's duration; timer adds deltaTime, so the loop ends after
            // about one second of play.
            yield return new WaitForSeconds(Time.deltaTime);
        }
        timeLimit--;
		Game_TimerLabel.text = UIViewController.sharedInstance().ShowTime(timeLimit);
        // At zero, OnGameEnd receives the round score and whether the swipe count beats the stored
        // best.
        if (timeLimit > 0)
        {
            // Restarted by name so that onGameBegin's StopCoroutine string can stop the chain.
            StartCoroutine("GameRemainingTimer");
        }
        else
        {
            //Emit end game event, end game
            OnGameEnd.Invoke(score, GetSwipeCount() > DataHelper.BestTap);
        }
    }
}
