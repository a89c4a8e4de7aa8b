/*
 * Holds game settings and saved player data as static members. Static fields keep limits and UI
 * values. Most properties map to one storage key, usually through DataStorage, which returns the
 * given default while the key is absent and saves on each set; the first-time and sound flags use
 * PlayerPrefs directly as plain strings. Greeting and character unlocks are each one
 * comma-separated string of True/False entries: a list property parses it, a setter marks one
 * 1-based id and rejoins it, and a validate method pads it to the total count. Notification notes
 * use the same format, and GetNextNoteId draws from them.
 */
using UnityEngine;
using System.Collections.Generic;

public class DataHelper : MonoBehaviour
{
    /*APP SETTINGS*/
    public static int timeLimit = 10;
    public static int TAPCOUNT_LEVEL2 = 50;
    public static int TAPCOUNT_LEVEL3 = 80;

    /*UI SETTING*/
    public static float coins_particle_duration = 1f;
    public static Color32 UICover_Color_Black = new Color32(58, 0, 0, 103);
    public static Color32 UICover_Color_White = new Color32(255, 255, 255, 128);

    /// <summary>
    /// Total entry counts. The default unlock strings and the all-unlocked checks are built from
    /// these, and the validate methods pad shorter stored lists up to them.
    /// </summary>
    public static int TotalGreetingsCollectionsNumber = 67;
    public static int TotalCatCollectionsNumber = 13;

    public static int defaultNoteId = 2;

    /*ACHIVEMENTS*/
    /*Acheivements of Cats*/
    public static int CatAchivementPointer
    {
        get
        {
            // Reads 0 until first set. It is also the argument used to derive the default of
            // NoticeVariable_Note1.
            return DataStorage.GetInt("CatAchivementPointer", 0);
        }
        set
        {
            DataStorage.SetInt("CatAchivementPointer", value);
        }
    }
    /*Acheivements of Greetings*/
    public static int GreetingsAchivementPointer
    {
        get
        {
            return DataStorage.GetInt("GreetingsAchivementPointer", 0);
        }
        set
        {
            DataStorage.SetInt("GreetingsAchivementPointer", value);
        }
    }

    //helper method to transform to thousand-separated string
    public static string ThousandSeparate(int amount, bool withSign = true) {
        // The format "#,##0" groups thousands with the current culture's separator and always
        // prints at least one digit: 1234567 gives "$1,234,567" with the sign and "1,234,567"
        // without, and 0 gives "$0".
        return withSign ? "$" + amount.ToString("#,##0") : "" + amount.ToString("#,##0");
    }

	//if is the first time the user play
	public static bool isFirstTime{
		get{
			// Reading creates the key with "True" when it is missing, so the flag reads true until
			// something stores false. bool.Parse accepts any casing but throws on a non-boolean
			// string.
			if(!PlayerPrefs.HasKey("isFirstTime"))
				PlayerPrefs.SetString("isFirstTime", "True");
			
			return bool.Parse(PlayerPrefs.GetString("isFirstTime"));
		}set{
			PlayerPrefs.SetString("isFirstTime", value.ToString());
		}
	}

	//if the sound is on
	public static bool isSoundOn{
		get{
			// Same first-read behaviour as isFirstTime, so sound defaults to on.
			if(!PlayerPrefs.HasKey("isSoundOn"))
				PlayerPrefs.SetString("isSoundOn", "True");
			
			return bool.Parse(PlayerPrefs.GetString("isSoundOn"));
		}set{
			PlayerPrefs.SetString("isSoundOn", value.ToString());
		}
	}

	/*PLAYER INFO*/
	#region PLAYER INFO
    //player's coins, initialize to 0
	public static int coins
	{
		get
		{
			return DataStorage.GetInt("coins", 0);
		}
		set
		{
			DataStorage.SetInt("coins", value);
		}
	}
    #endregion

    #region STATISTICS
    /*STATISTICS OF GAME*/
    //player best tap
    public static int BestTap
    {
        get
        {
            // The setter stores the value as given and does not compare it with the stored best.
            return DataStorage.GetInt("STATISTICS_Tap_Best", 0);
        }
        set
        {
            DataStorage.SetInt("STATISTICS_Tap_Best", value);
        }
    }

    //player total tap
    public static int TotalTap
    {
        get
        {
            return DataStorage.GetInt("STATISTICS_Total_Tap", 0);
        }
        set
        {
            DataStorage.SetInt("STATISTICS_Total_Tap", value);
        }
    }

    //player total score
    public static int TotalScore
    {
        get
        {
            return DataStorage.GetInt("STATISTICS_Total_Score", 0);
        }
        set
        {
            DataStorage.SetInt("STATISTICS_Total_Score", value);
        }
    }

    //player total game round
    public static int TotalGameRound
    {
        get
        {
            return DataStorage.GetInt("STATISTICS_Total_Game_Round", 0);
        }
        set
        {
            DataStorage.SetInt("STATISTICS_Total_Game_Round", value);
        }
    }
    #endregion

    #region TAPJOY PPA
    /*TAPJOY PPA FLAGS*/
    //1 once Tapjoy PPA 1 has been reported
    public static int ppa1 {
		get
		{
			// Reads 0 until set, and the stored value is whatever int is written, not limited to 0
			// or 1.
			return DataStorage.GetInt("ppa1", 0);
		}
		set
		{
			DataStorage.SetInt("ppa1", value);
		}
	}

	//1 once Tapjoy PPA 2 has been reported
	public static int ppa2 {
		get
		{
			return DataStorage.GetInt("ppa2", 0);
		}
		set
		{
			DataStorage.SetInt("ppa2", value);
		}
	}
    #endregion

    #region GREETINGS UNLOCK SETTING
    //num of total greetings
    public static int numGreetings
    {
        get
        {
            return DataStorage.GetInt("numGreetings", 1);
        }
        set
        {
            DataStorage.SetInt("numGreetings", value);
        }
    }

    //Playing mode
    public static string PlayingMode
    {
        get
        {
            // With nothing saved, the mode reads as "ScoreChallenge".
            return DataStorage.GetString("GAMEPLAY_PlayMode", "ScoreChallenge");
        }
        set
        {
            DataStorage.SetString("GAMEPLAY_PlayMode", value);
        }
    }

    //Unlocked Greetings amount
    public static int UnlockedGreetingsAmount
    {
        get
        {
            return DataStorage.GetInt("COLLECTION_Greeting_UnlockedAmount", 1);
        }
        set
        {
            DataStorage.SetInt("COLLECTION_Greeting_UnlockedAmount", value);
        }
    }

    //Unlocked Greetings ID list
    public static string UnlockedGreetingsId
    {
        get
        {
            // When no list is saved, the default is built from the current total, so a fresh
            // install gets a full-length list with only the first greeting unlocked.
            return DataStorage.GetString("COLLECTION_Greetings_UnlockedItems", DefaultGreetingsList);
        }
        set
        {
            DataStorage.SetString("COLLECTION_Greetings_UnlockedItems", value);
        }
    }

    //Generate default greeting unlock data string
    public static string DefaultGreetingsList {
        get {
            // Builds TotalGreetingsCollectionsNumber entries with only the first set. For 67 that
            // is "True" followed by 66 ",False".
            string pass = "True";
            for (int i = 1; i < TotalGreetingsCollectionsNumber; i++) {
                pass += ",False";
            }

            return pass;
        }
    }

    //Check if all Greetings are unlocked
    public static bool isAllGreetingsUnlocked {
        get {
            // This is an exact string match against a list of all "True" entries. It is true only
            // when the stored string has exactly TotalGreetingsCollectionsNumber entries written
            // in that form, so a longer stored list compares unequal.
            string pass = "True";
            for (int i = 1; i < TotalGreetingsCollectionsNumber; i++) {
                pass += ",True";
            }

            if (UnlockedGreetingsId == pass) return true;
            else return false;
        }
    }

    //get the status of greetings unlock list
	public static bool[] GreetingsUnlockStatusList {
		get {
			string numOfGreetings = UnlockedGreetingsId;

			// Index 0 holds id 1. The array length follows the stored string, not the total count,
			// and bool.Parse throws if any entry is not a boolean.
			string[] greetingsState = numOfGreetings.Split(',');
			bool[] UnlockList = new bool[greetingsState.Length];
			for(int i = 0; i < UnlockList.Length; i++){
				UnlockList[i] = bool.Parse(greetingsState[i]);
			}
			return UnlockList;
		}
	}

    //set greetings unlock status list
	public static void setGreetingsUnlock(int id) {
		bool[] items = GreetingsUnlockStatusList;
		// Ids are 1-based, so id 1 changes index 0, and an id below 1 or past the stored length
		// throws. The rebuilt string uses bool.ToString, giving "True"/"False", with a comma
		// before every entry but the first.
		items[id-1] = true;
		string d = string.Empty;
		for (int i = 0; i < items.Length; i++) {
			if (i != 0) {
				d += ",";
			}
			d += items[i].ToString();
		}
		UnlockedGreetingsId=d;

	}

    //validate the counts of greetings
	public static void validateGreetingsCount() {
        // Only a shorter stored list is padded; a longer one is left as is. Each append goes
        // through the property, so each missing entry is a separate read, decrypt, write and save:
        // a stored list of 60 with a total of 67 appends ",False" seven times.
        if (GreetingsUnlockStatusList.Length < TotalGreetingsCollectionsNumber) {
            int difference = TotalGreetingsCollectionsNumber - GreetingsUnlockStatusList.Length;

            if (difference > 0) {
                for (int i = 0; i < difference; i++) {
                    UnlockedGreetingsId += ",False";
                }
            }
        }
	}

    //show greetings unlock status just for testing
	public static void showGreetingsUnlockStatusList() {
		bool[] items = GreetingsUnlockStatusList;
		string a = "GreetingsUnlockStatusList: ";
		for (int i = 0; i < items.Length; i++) {
			a += items[i].ToString() + ", ";
		}
		Debug.Log (a);
	}

    //write a helper to get specific condition greetings status list
    public static List<int> getGreetingsStatusList(bool isUnlock) {
        // Returns the 1-based ids whose state equals isUnlock. For "True,False,True" with isUnlock
        // false, the result is [2].
        List<int> passList = new List<int>();
        bool[] items = GreetingsUnlockStatusList;
        for (int i = 0; i < items.Length; i++) {
			if(items[i]==isUnlock) {
                passList.Add(i + 1);
			}
		}
        return passList;
    }
    #endregion

    #region CHARACTERS UNLOCK SETTINGS
    //Unlocked characters amount
    public static int UnlockedCharacterAmount
    {
        get
        {
            return DataStorage.GetInt("COLLECTION_Character_UnlockedAmount", 1);
        }
        set
        {
            DataStorage.SetInt("COLLECTION_Character_UnlockedAmount", value);
        }
    }

    //Unlocked characters ID list
    public static string UnlockedCharactersId
    {
        get
        {
            return DataStorage.GetString("COLLECTION_Character_UnlockedItems", DefaultCharactersList);
        }
        set
        {
            DataStorage.SetString("COLLECTION_Character_UnlockedItems", value);
        }
    }

    //Generate default characters unlock data string
    public static string DefaultCharactersList {
        get {
            // Unlike greetings, every character starts locked: the default is 13 entries, all
            // "False".
            string pass = "False";
            for (int i = 1; i < TotalCatCollectionsNumber; i++) {
                pass += ",False";
            }

            return pass;
        }
    }

    //Check if all characters are unlock
    public static bool isAllCharactersUnlocked {
        get {
            // Same exact-match rule as isAllGreetingsUnlocked, against TotalCatCollectionsNumber
            // entries.
            string pass = "True";
            for (int i = 1; i < TotalCatCollectionsNumber; i++) {
                pass += ",True";
            }

            if (UnlockedCharactersId == pass) return true;
            else return false;
        }
    }

    //get the status of characters unlock list
    public static bool[] CharactersUnlockStatusList {
        get
        {
            string numOfCharacters = UnlockedCharactersId;

            string[] charactersState = numOfCharacters.Split(',');
            bool[] UnlockList = new bool[charactersState.Length];
            for (int i = 0; i < UnlockList.Length; i++)
            {
                UnlockList[i] = bool.Parse(charactersState[i]);
            }
            return UnlockList;
        }
    }

    //set characters unlock status list
    public static void setCharacterUnlock(int id) {
        bool[] items = CharactersUnlockStatusList;
        // Same 1-based rule as setGreetingsUnlock: id 1 is index 0, and out-of-range ids throw.
        items[id - 1] = true;
        string d = string.Empty;
        for (int i = 0; i < items.Length; i++) {
            if (i != 0) {
                d += ",";
            }
            d += items[i].ToString();
        }
        UnlockedCharactersId = d;
    }

    //validate the counts of characters
    public static void validateCharactersCount() {
        // Pads exactly like validateGreetingsCount, one read-write-save per missing entry.
        if (CharactersUnlockStatusList.Length < TotalCatCollectionsNumber) {
            int difference = TotalCatCollectionsNumber - CharactersUnlockStatusList.Length;

            if (difference > 0) {
                for (int i = 0; i < difference; i++) {
                    UnlockedCharactersId += ",False";
                }
            }
        }
    }

    //show characters unlock status just for testing
    public static void showCharactersUnlockStatusList() {
        bool[] items = CharactersUnlockStatusList;
        string a = "CharactersUnlockStatusList: ";
        for (int i = 0; i < items.Length; i++) {
            a += items[i].ToString() + ", ";
        }
        Debug.Log(a);
    }

    //write a helper to get specific condition characters status list, true means unlock, otherwise is locked
    public static List<int> getCharactersStatusList(bool isUnlock) {
        List<int> passList = new List<int>();
        bool[] items = CharactersUnlockStatusList;
        for (int i = 0; i < items.Length; i++) {
            if (items[i] == isUnlock) {
                passList.Add(i + 1);
            }
        }
        return passList;
    }

    //current Character
    public static int CurrentCharacter
    {
        get
        {
            return DataStorage.GetInt("PLAYER_CurrentCharacter", 1);
        }
        set
        {
            DataStorage.SetInt("PLAYER_CurrentCharacter", value);
        }
    }
    #endregion

    #region NOTICE IDS SETTINGS
    //get the bool string of available noticeIds;
    public static string AvailableNoteIds {
        get
        {
            // The default is three notes, all unavailable. Both the lowercase default and the
            // "True"/"False" that SetAvailableNote writes parse, since bool.Parse ignores case.
            return DataStorage.GetString("LocalNotification_QuitSchedule_AvaliableNoticeIds", "false,false,false");
        }
        set
        {
            DataStorage.SetString("LocalNotification_QuitSchedule_AvaliableNoticeIds", value);
        }
    }

    //set the note to available, default: unavailable
    public static void SetAvailableNote(int p, bool isAvailable = false) {
        // p is 1-based and must fall within the stored entries. The default argument false marks
        // the note unavailable, which is how GetNextNoteId uses up an id.
        string[] notes = AvailableNoteIds.Split(',');
        notes[p-1] = isAvailable.ToString();
        string d = string.Empty;
        for (int i = 0; i < notes.Length; i++) {
            if (i != 0) {
                d += ",";
            }
            d += notes[i];
        }
        AvailableNoteIds = d;
    }
    
    //get the AvailableNoteList from the saved string
    public static bool[] AvailableNoteList
    {
        get
        {
            string availableNoteIds = AvailableNoteIds;

            string[] noteState = availableNoteIds.Split(',');
            bool[] ANoteList = new bool[noteState.Length];
            for (int i = 0; i < ANoteList.Length; i++)
            {
                ANoteList[i] = bool.Parse(noteState[i]);
            }
            return ANoteList;
        }
    }

    //randomly get the next id from the left list
    public static int GetNextNoteId()
    {
        // Returns a 1-based note id, or -1 when no note is available.
        List<int> availableNoteIds = new List<int>();


        // AvailableNoteList reparses the stored string on each access, so this loop parses it
        // twice per entry. The list being filled holds the 1-based ids of notes still marked true.
        for (int i = 1; i <= DataHelper.AvailableNoteList.Length; i++ )
        {
            if (DataHelper.AvailableNoteList[i - 1])
                availableNoteIds.Add(i);
        }

        if (availableNoteIds.Count == 0) return -1;

        // Random.Range with int bounds excludes the upper bound, so index0 is always a valid
        // index. With one id, both branches give 0.
        int index0 = availableNoteIds.Count == 1 ? 0 : UnityEngine.Random.Range(0, availableNoteIds.Count);

        // Marking the drawn id unavailable means repeated calls return each note once, until none
        // remain and -1 comes back, unless something marks a note available again.
        DataHelper.SetAvailableNote(availableNoteIds[index0]);

        return availableNoteIds[index0];
    }

    //the restting money for noticeId1, it will update during the game,
    //coinsRequirement-player coins = restMoney
    public static int NoticeVariable_Note1
    {
        get
        {
            // The default argument is evaluated before GetInt checks the key, so the controller
            // call runs on every read, even when a value is stored. With nothing stored, the value
            // is the constraint for the current CatAchivementPointer minus coins: for example, 500
            // − 120 = 380.
            return DataStorage.GetInt("LocalNotification_NoteOne_Value", RaffleDrawController.sharedInstance().GetCatAcheivementConstrain(CatAchivementPointer) -  coins);
        }
        set
        {
            DataStorage.SetInt("LocalNotification_NoteOne_Value", value);
        }
    }

    #endregion
    #region COLLECTION BUTTON RELATIVE
    //count how many times the player has clicked the collection button before opening it
    public static int CollectionButtonClickCount {
        get {
            return DataStorage.GetInt("CollectionButtonClickCount", 0);
        }
        set {
            DataStorage.SetInt("CollectionButtonClickCount", value);
        }
    }
    #endregion

}
