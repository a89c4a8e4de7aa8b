/*
 * Decides whether the player's coins reach the next cat or greeting threshold, and draws a
 * collection number that it unlocks in DataHelper and announces through static actions. Thresholds
 * are derived from achievement pointers kept in DataHelper and become -1 once everything of that
 * kind is unlocked. Raffling either picks any number from 1 to the total or one entry from
 * DataHelper's status list, then marks it unlocked. The latest instance created becomes the shared
 * one and keeps empty handlers on both Begin actions for its lifetime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RaffleDrawController : MonoBehaviour
{
    private int index_cat;
    public int lastRaffleCatNum { get; set; }
    public int lastRaffleGreetingsNum { get; private set; }
    private static RaffleDrawController _instance;

    /// <summary>
    /// Awake subscribes a handler, so these are non-null while an instance lives and the DrawBegin
    /// methods can invoke them directly.
    /// </summary>
    public static Action<int> OnRaffleCatDrawBegin;
    public static Action OnRaffleCatDrawEnd;
    public static Action OnRaffleCatDrawEnded;

    public static Action<int> OnRaffleGreetingsDrawBegin;
    public static Action OnRaffleGreetingsDrawEnd;
    public static Action OnRaffleGreetingsDrawEnded;

    public static RaffleDrawController sharedInstance()
    {
        if (_instance == null)
        {
            Debug.LogWarning("RaffleDrawController not Initialized");
        }
        return _instance;
    }

    private void Awake()
    {
        // There is no duplicate check, so the last instance to wake becomes the shared one.
        _instance = this;
        lastRaffleCatNum = 1;
        lastRaffleGreetingsNum = 1;

        addListener();
    }

    private void addListener()
    {
        OnRaffleCatDrawBegin += onRaffleCatDrawBegin;
        OnRaffleGreetingsDrawBegin += onRaffleGreetingsDrawBegin;
    }

    private void OnDestroy()
    {
        removeListener();
    }

    private void removeListener()
    {
        OnRaffleCatDrawBegin -= onRaffleCatDrawBegin;
        OnRaffleGreetingsDrawBegin -= onRaffleGreetingsDrawBegin;
    }

    /// <summary>
    /// Gives the cumulative coin threshold for a cat pointer: 0 gives 0, 1 gives 2000, and each
    /// later pointer adds 2000 times one more than floor((pointer - 1) / 4). Traced: 2 gives 4000,
    /// 4 gives 8000, 5 gives 12000, 9 gives 30000. Recursion depth grows with the pointer.
    /// </summary>
    public int GetCatAcheivementConstrain(int pointer)
    {
        if (DataHelper.isAllCharactersUnlocked)
        {
            return -1;
        }
        float pointerIncrease = pointer;
        switch (pointer)
        {
            case -1:
                Debug.LogWarning("Pointer equal to -1");
                return 0;
            case 0:
                return 0;
            case 1:
                return 2000;
            default:
                return GetCatAcheivementConstrain(pointer - 1) + (2000 * ((int)Mathf.Floor((pointerIncrease - 1) / 4) + 1));//((5-1)/4 = 1 -> (1+1) x2000 )
        }
    }

    /// <summary>
    /// Greeting thresholds grow linearly at 3000 per pointer, so pointer 3 needs 9000 coins.
    /// </summary>
    private int GetGreetingsAcheivementConstrain(int pointer)
    {
        if (DataHelper.isAllGreetingsUnlocked)
        {
            return -1;
        }
        switch (pointer)
        {
            case 0:
                return 0;
        }
        return 3000 * pointer;
    }

    private void onRaffleCatDrawBegin(int set_id)
    {
    }

    private void onRaffleGreetingsDrawBegin(int set_id)
    {
    }

    public bool isRaffleCatAchieved()
    {
        int acheivement = GetCatAcheivementConstrain(DataHelper.CatAchivementPointer);
        // The -1 check is needed because any coin count is at least -1, so without it a finished
        // set would always pass.
        if (DataHelper.coins >= acheivement && acheivement != -1)
        {
            return true;
        }
        else
        {
            // On failure the ended action fires before false is returned.
            OnRaffleCatDrawEnded();
            return false;
        }
    }

    public void achievementCat(int index)
    {
        GameController.sharedInstance().changeGameState(GameState.RaffleCat);
        // The pointer advances before the gap is measured, so the notice holds the coins still
        // missing for the following draw. A gap below 2000 sets note 1 and one below 4000 sets
        // note 3: threshold 4000 with 2500 coins gives 1500 and note 1. Once all cats are
        // unlocked, the -1 threshold makes the gap negative, which also selects note 1.
        DataHelper.CatAchivementPointer++;
        DataHelper.NoticeVariable_Note1 = GetCatAcheivementConstrain(DataHelper.CatAchivementPointer) - DataHelper.coins;
        if (DataHelper.NoticeVariable_Note1 < 2000)
        {
            DataHelper.SetAvailableNote(1, true);
        }
        else if (DataHelper.NoticeVariable_Note1 < 4000)
        {
            DataHelper.SetAvailableNote(3, true);
        }

        // Index 0 unlocks cat 1 directly, indexes 1 to 3 draw only from the status list, and
        // higher indexes may repeat cats.
        switch (index)
        {
            case 0:
                UIViewController.sharedInstance().onRaffleCatDrawBegin(1);
                DataHelper.setCharacterUnlock(1);
                break;

            case 1:
            case 2:
            case 3:
                RaffleCatDrawBegin(false);
                break;

            default:
                RaffleCatDrawBegin();
                break;
        }
    }

    public void isRaffleGreetingsAchieved()
    {
        // The state changes before the check, so it is set even when no greeting is drawn.
        GameController.sharedInstance().changeGameState(GameState.RaffleGreetings);
        int acheivement = GetGreetingsAcheivementConstrain(DataHelper.GreetingsAchivementPointer);
        if (DataHelper.coins >= acheivement && acheivement != -1)
        {
            // The draw uses the pointer before it advances, so the first draw gets index 0, whose
            // threshold is 0.
            achievementGreetings(DataHelper.GreetingsAchivementPointer);
            DataHelper.GreetingsAchivementPointer++;
            Debug.Log("isRaffleGreetingsAchieved (): case 1");
        }
        else
        {
            OnRaffleGreetingsDrawEnded();
            Debug.Log("isRaffleGreetingsAchieved (): case 2");
        }
    }

    public void achievementGreetings(int index)
    {
        switch (index)
        {
            case 0:
                DataHelper.setGreetingsUnlock(1);
                UIViewController.sharedInstance().ShowHome("OnRaffleGreetingsDrawEnded");
                break;
            default:
                RaffleGreetingsDrawBegin();
                break;
        }
    }

    /// <summary>
    /// The drawn number is stored in lastRaffleCatNum before the action runs, so subscribers can
    /// read it.
    /// </summary>
    public void RaffleCatDrawBegin(bool canDuplicate = true)
    {
                OnRaffleCatDrawBegin(
                    lastRaffleCatNum = Raffling(canDuplicate, CollectionItem.CollectionType.Cat)
                 );
    }

    public void RaffleGreetingsDrawBegin()
    {
        OnRaffleGreetingsDrawBegin(
            lastRaffleGreetingsNum = Raffling(false, CollectionItem.CollectionType.Greeting)
        );

        // Runs after the Begin action and passes the greeting number just drawn.
        CollectionUIViewController.OnCollectionViewUpdate(CollectionItem.CollectionType.Greeting, lastRaffleGreetingsNum);
    }

    public int Raffling(bool canDuplicate = true, CollectionItem.CollectionType type = CollectionItem.CollectionType.Cat)
    {
        // Greetings are never drawn with duplicates.
        if(type == CollectionItem.CollectionType.Greeting){
            canDuplicate = false;
        }
        
        int raffleNum;
        if (canDuplicate)
        {
            int tmp_total = (type == CollectionItem.CollectionType.Cat) ? DataHelper.TotalCatCollectionsNumber : DataHelper.TotalGreetingsCollectionsNumber;
            // Integer Random.Range excludes its maximum, so a total of 12 gives 1 to 12.
            raffleNum = UnityEngine.Random.Range(1, tmp_total + 1);
        }
        else
        {
            List<int> UnlockableList = (type == CollectionItem.CollectionType.Cat) ? DataHelper.getCharactersStatusList(false) : DataHelper.getGreetingsStatusList(false);
            // The pick is uniform over the list's entries; with an empty list Range returns 0 and
            // the index lookup throws.
            raffleNum = UnlockableList[UnityEngine.Random.Range(0, UnlockableList.Count)];
        }

        // When duplicates are allowed, the drawn number is unlocked again even if it already was.
        if (type == CollectionItem.CollectionType.Cat)
        {
            DataHelper.setCharacterUnlock(raffleNum);
        }
        else
        {
            DataHelper.setGreetingsUnlock(raffleNum);
        }

        return raffleNum;
    }
}
