/*
 * Plays each job end to end as a player would, through the GameTest helpers: a test launches, or
 * relaunches on the same saves, drives the game with command lines such as click, tap, swipe, wait
 * and look, and checks the printed text, DataHelper's statics and components found by object name.
 * Timing rests on simulated seconds, so each asserted state is tied to the waits added up since
 * launch or since the last button. Several tests set DataHelper values directly before a relaunch
 * or a round to start from a chosen wallet or unlock list, instead of earning them.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test a job of shared/DESIGN.md, played through the example as a player would.</summary>
public class JobTests : GameTest
{
	[Fact]
	public void Launch_TurnsTheIconPicksTheLanguageAndOpensPlayAfterSixSeconds()
	{
		Host.Launch();
		Engine.RunSeconds(2);
		Assert.InRange(Find<Transform>("icon").localRotation.eulerAngles.z, -140f, -130f);
		Assert.Equal(LocalizationController.Language.English, LocalizationController.language);
		Assert.Equal("English", Localization.language);
		// The waits add up to 5.5 s after launch with no state set yet, then to 6 s with the first
		// draw's state on, which pins the opening to six seconds.
		Assert.Contains("state -", Do("wait 3.5", "look"));
		Assert.Contains("state RaffleCat", Do("wait 0.5", "look"));
	}

	[Fact]
	public void FirstLaunch_DrawsCatOneThenFliesTheBonusToTheWalletAndHintsAtHome()
	{
		Host.Launch();
		// Eleven seconds in, the first draw shows cat 1 while the wallet still reads 0, since the
		// bonus has not reached it yet.
		string draw = Do("wait 11", "look");
		Assert.Contains("[audio] raffle_shake", Printed);
		Assert.Contains("sprite RaffleResult: CATS_1", draw);
		Assert.Contains("label Main_Coins_Label: 0", draw);
		// Nineteen more seconds make 30 s, the span Launch runs; by then the 1000 bonus must be in
		// the wallet, written by ThousandSeparate with a dollar sign and comma.
		string home = Do("wait 19", "look");
		Assert.Contains("state Home", home);
		Assert.Contains("label Main_Coins_Label: $1,000", home);
		Assert.Contains("label CatDialogText: " + Localization.Get("TapMyHand"), home);
		Assert.Contains("sprite Cat: MainP_Cat1Color", home);
		// The status list gives unlocked cat numbers counted from one, so after a first launch it
		// holds only cat 1.
		Assert.Equal(new[] { 1 }, DataHelper.getCharactersStatusList(true));
	}

	[Fact]
	public void LaterLaunch_BringsBackTheSavedCoinsCatAndUnlocks()
	{
		Launch();
		DataHelper.setCharacterUnlock(4);
		Relaunch();
		// Slots count from 00, so CollectionItem_Cat_03 is cat 4; tapping it wears that cat, and
		// the next relaunch must bring it back.
		Do("click SlidePanel Switch", "wait 1", "click CollectionList Open", "tap CollectionItem_Cat_03");
		// Relaunch returns what its eight-second wait printed, so later holds both the start-up
		// output and the look.
		string later = Relaunch() + Do("look");
		Assert.DoesNotContain("raffle_shake", later);
		Assert.Contains("state Home", later);
		Assert.Contains("label Main_Coins_Label: $1,000", later);
		Assert.Contains("sprite Cat: MainP_Cat4Color", later);
		Assert.Equal(new[] { 1, 4 }, DataHelper.getCharactersStatusList(true));
		// The wallet must not be kept in PlayerPrefs as the plain text 1000 under the key coins.
		Assert.NotEqual("1000", PlayerPrefs.GetString("coins"));
	}

	[Fact]
	public void Round_CountsDownPaysSwipesAndBanksAfterTenSeconds()
	{
		Launch();
		// One second after EnterPlay shows Ready and the next shows Go!; with one more second,
		// swipes land three seconds after EnterPlay, the same "wait 3" the other tests use before
		// swiping.
		string ready = Do("click Home EnterPlay", "wait 1", "look");
		Assert.Contains("state CountDown", ready);
		Assert.Contains("label CountDown_Label: Ready", ready);
		Assert.Contains("label CountDown_Label: Go!", Do("wait 1", "look"));
		string play = Do("wait 1") + Swipes(3);
		// A tap after a swipe is no swipe.
		Input.SetTouch(TouchPhase.Began, new Vector2(Screen.width / 2, Screen.height / 2));
		// Began and Ended each need a frame of their own, since the ended touch is dropped at the
		// end of the frame after it.
		Engine.RunFrame();
		Input.SetTouch(TouchPhase.Ended, new Vector2(Screen.width / 2, Screen.height / 2));
		Engine.RunFrame();
		play += Do("look");
		Assert.Contains("state Playing", play);
		Assert.DoesNotContain("HomeSlidePanel_Switch", play);
		Assert.Contains("[audio] play_manyCoins", play);
		// Three, not four: the tap just run must not be counted.
		Assert.Contains("label Game_TapsAmountLabel: 3", play);
		Assert.Contains("sprite CatHandStandard: MoneyCat1_Paw_", play);
		Assert.Equal(6, Engine.Objects().Count(g => g.GetComponent<ParticleEvents>() != null));
		Assert.Contains("sprite CatHandStandard: MainP_Cat1hand", Do("wait 1.5", "look"));
		// All six particle objects from the three swipes must be gone within 1.5 s.
		Assert.Equal(0, Engine.Objects().Count(g => g.GetComponent<ParticleEvents>() != null));
		string end = Do("wait 12", "look");
		// Three swipes in the lowest band pay 8 to 11 coins each (see
		// AddCoins_PaysMorePerSwipeAfter50And100), so the round adds 3 × 8 = 24 to 3 × 11 = 33 to
		// the 1000 bonus.
		Assert.InRange(DataHelper.coins - 1000, 24, 33);
		Assert.Contains("label Main_Coins_Label: " + DataHelper.ThousandSeparate(DataHelper.coins), end);
		Assert.Contains("label Game_BestTapLabel: TOP 3", end);
		Assert.Contains("[event] Game Round Tap Amount=3", end);
		Assert.Contains("state Home", end);
		Assert.DoesNotContain("GameEndBlinkWhiteBG", end);
		Assert.Equal(1, DataHelper.TotalGameRound);
		// TotalScore must count only the round's earnings, so it equals the gain over the 1000
		// bonus.
		Assert.Equal(DataHelper.coins - 1000, DataHelper.TotalScore);
	}

	[Fact]
	public void TapLevels_At50And80SwipesFillTheBarPunchTheIconAndChangeTheCoins()
	{
		Launch();
		Do("click Home EnterPlay", "wait 3");
		Swipes(49);
		// After 49 swipes the fill must read 0.49 to three decimal places.
		Assert.Equal(0.49f, Find<UISprite>("TapCountBar_Fill").fillAmount, 3);
		Assert.Contains("[audio] coinUpLevel", Swipes(1));
		Assert.Equal(0.5f, Find<UISprite>("TapCountBar_Fill").fillAmount);
		Assert.NotEqual(1f, Find<Transform>("TapCountLevelIcon_1").localScale.x);
		// Last picks the newest particle object, which must already carry the level-1 coins
		// material after the 50th swipe.
		Assert.Equal("Coins_Level1", Engine.Objects().Last(g => g.GetComponent<ParticleEvents>() != null).GetComponent<Renderer>().material.name);
		// Swipes 51 to 79, then the 80th, which must play the level sound again and fill the bar
		// to 1.
		Swipes(29);
		Assert.Contains("[audio] coinUpLevel", Swipes(1));
		Assert.Equal(1f, Find<UISprite>("TapCountBar_Fill").fillAmount);
		Assert.Equal("Coins_Level2", Engine.Objects().Last(g => g.GetComponent<ParticleEvents>() != null).GetComponent<Renderer>().material.name);
		Do("wait 9");
		// Swipes 1 to 49 pay 8 to 11 and swipes 50 to 80, 31 of them, pay 18 to 21, so the gain
		// lies between 49 × 8 + 31 × 18 = 950 and 49 × 11 + 31 × 21 = 1190.
		Assert.InRange(DataHelper.coins - 1000, 49 * 8 + 31 * 18, 49 * 11 + 31 * 21);
	}

	[Fact]
	public void Achievements_ForFastSwipesAndCoinTotals_AndTheBoardsSignIn()
	{
		Launch();
		string boards = Do("click SlidePanel Switch", "wait 1", "click Leaderboard Open");
		Assert.Contains("[play games] signed in", boards);
		// Before any round the board receives the 1000 from the first-launch bonus.
		Assert.Contains("[leaderboards] LEADERBOARD_ID_TOTAL_COINS 1000", boards);
		// Fifteen swipes at 8 to 11 coins add 120 to 165, taking the wallet from 99,990 to between
		// 100,110 and 100,155.
		DataHelper.coins = 99990;
		Do("click Home EnterPlay", "wait 3");
		Swipes(15);
		string shown = Do("wait 18", "click SlidePanel Switch", "wait 1", "click Achievement Open", "click Leaderboard Open");
		Assert.Contains("[achievements] ACHIEVEMENT_ID_FAST, ACHIEVEMENT_ID_SUPER_FAST, ACHIEVEMENT_ID_LIGHTNING_FAST, ACHIEVEMENT_ID_THRIVING, ACHIEVEMENT_ID_BLESSED", shown);
		// The board must then receive the wallet as it stands after the round, not the 1000 sent
		// before.
		Assert.Contains("LEADERBOARD_ID_TOTAL_COINS " + DataHelper.coins, shown);
	}

	[Fact]
	public void LuckyDraw_TheBellAtTheMilestoneDrawsANewCatAndWearsIt()
	{
		Launch();
		DataHelper.coins = 2500;
		// 2500 is past the 2000 that GetCatAcheivementConstrain gives for step 1 in the milestones
		// rule test, so the relaunched Home must offer the bell.
		Relaunch();
		Assert.Contains("button Button_LuckyBell: LuckyDraw Open", Do("look"));
		string result = Do("click LuckyDraw Open", "wait 4.5", "look");
		// The drawn cat is random, though seeded by GameTest, so the checks read it from the draw
		// controller rather than fixing a number.
		int cat = RaffleDrawController.sharedInstance().lastRaffleCatNum;
		Assert.NotEqual(1, cat);
		Assert.Contains("sprite RaffleResult: CATS_" + cat, result);
		string home = Do("wait 5", "look");
		Assert.Contains("state Home", home);
		Assert.Contains("sprite Cat: MainP_Cat" + cat + "Color", home);
		Assert.DoesNotContain("Button_LuckyBell", home);
		// The expected pair is sorted because the status list is compared in ascending cat order
		// whatever number was drawn.
		Assert.Equal(new[] { 1, cat }.OrderBy(i => i), DataHelper.getCharactersStatusList(true));
	}

	[Fact]
	public void GreetingsDraw_ARoundPastTheMilestoneShakesTheCatWithTheNewGreeting()
	{
		Launch();
		DataHelper.coins = 2995;
		// 2995 plus one swipe's 8 to 11 coins ends the round at 3003 to 3006, past 3000, so the
		// round must unlock a second greeting and open the greetings draw.
		string shaking = Do("click Home EnterPlay", "wait 3", "swipe down", "wait 14", "look");
		var unlocked = DataHelper.getGreetingsStatusList(true);
		Assert.Equal(2, unlocked.Count);
		Assert.Contains("state RaffleGreetings", shaking);
		// Greeting numbers in the list count from one while the text keys count from zero, so the
		// newest greeting n shows the text of Greetings_(n - 1).
		Assert.Contains("label FaiChun_label: " + Localization.Get("Greetings_" + (unlocked[1] - 1)), shaking);
		string after = Do("wait 4", "look");
		Assert.Contains("state Home", after);
		Assert.DoesNotContain("FaiChun_label", after);
	}

	[Fact]
	public void Shake_AtHomeShakesTheCatWithAGreetingVoiceAndVibration_AndNotInARound()
	{
		Launch();
		string shake = Do("shake", "wait 1", "look");
		Assert.Matches(@"\[audio\] cat_voice_[123]", shake);
		Assert.Contains("[vibrate]", shake);
		// Only greeting 1 is unlocked after a first launch, so the shake shows the text under
		// Greetings_0.
		Assert.Contains("label FaiChun_label: " + Localization.Get("Greetings_0"), shake);
		Assert.Contains("sprite CatShakeHand: MoneyCat1_ShakeHand_1", shake);
		Assert.NotEqual(0f, Find<Transform>("Cat").localRotation.eulerAngles.z);
		string after = Do("wait 3.5", "look");
		Assert.DoesNotContain("FaiChun_label", after);
		Assert.Contains("sprite CatHandStandard: MainP_Cat1hand", after);
		// 3.5 s after the shake the label is gone, the hand is back to standard and the cat's turn
		// is back to zero.
		Assert.Equal(0f, Find<Transform>("Cat").localRotation.eulerAngles.z);
		// Shaking during a round must not vibrate.
		Assert.DoesNotContain("[vibrate]", Do("click Home EnterPlay", "wait 3", "shake"));
	}

	[Fact]
	public void Collection_ShowsCatsAndGreetings_WearsAndBuys_AndAsksForAnAdEveryThirdOpen()
	{
		Launch();
		DataHelper.setCharacterUnlock(5);
		Relaunch();
		string open = Do("click SlidePanel Switch", "wait 1", "click CollectionList Open", "look");
		Assert.Contains("state Collection", open);
		// Every printed line that starts with a cat slot counts once, so all 13 cat slots must be
		// listed, matching the length of CharactersUnlockStatusList.
		Assert.Equal(13, open.Split('\n').Count(l => l.StartsWith("sprite CollectionItem_Cat_")));
		Assert.Contains("sprite CollectionItem_Cat_00: CATS_1", open);
		Assert.Contains("sprite CollectionItem_Cat_01: CATS_Locked", open);
		Assert.Contains("sprite CollectionItem_Cat_04: CATS_5", open);
		Assert.Contains("label CollectionItem_Greeting_0: " + Localization.Get("Greetings_0"), open);
		Assert.Contains("sprite Cat: MainP_Cat5Color", Do("tap CollectionItem_Cat_04", "look"));
		Assert.Equal(5, DataHelper.CurrentCharacter);
		// Slot 01 is cat 2, still locked, so tapping it starts a store purchase of character_2
		// instead of wearing it; the purchase fails and the cat stays locked.
		string buy = Do("tap CollectionItem_Cat_01");
		Assert.Contains("[store] purchase character_2", buy);
		Assert.Contains("Fail / Cancel", buy);
		Assert.False(DataHelper.CharactersUnlockStatusList[1]);
		Assert.Contains("state Home", Do("click CollectionList Close", "look"));
		// Printed covers everything so far, so the first open of the list printed no featured
		// takeover.
		Assert.DoesNotContain("[takeover] featured", Printed);
		Assert.DoesNotContain("[takeover] featured", Do("click CollectionList Open", "click CollectionList Close"));
		// This is the third open of the list, and the first one to print the featured takeover.
		Assert.Contains("[takeover] featured", Do("click CollectionList Open"));
	}

	[Fact]
	public void Settings_OpenAndClose_Sound_ServicePages_Restore_AndTheNoNetworkAlert()
	{
		Launch();
		string open = Do("click SlidePanel Switch", "wait 1", "click Setting Open", "wait 1", "look");
		// Opening Setting must print the featured takeover.
		Assert.Contains("[takeover] featured", open);
		Assert.Contains("state Setting", open);
		Assert.DoesNotContain("bg_soundOn", Do("click General SwitchSound", "wait 1", "look"));
		Assert.False(DataHelper.isSoundOn);
		Assert.True(AudioListener.pause);
		// With sound switched off the sound-on background must be fully transparent and missing
		// from look.
		Assert.Equal(0f, Find<UISprite>("bg_soundOn").alpha);
		foreach (string page in new[] { "MoreApps moreapps", "RateUs rateus", "CustomerSupport customersupport", "PrivacyPolicy privacypolicy" })
		{
			// Each page button prints its own takeover and leaves the game in Setting.
			string shown = Do("click MunerisButton " + page.Split(' ')[0], "look");
			Assert.Contains("[takeover] " + page.Split(' ')[1], shown);
			Assert.Contains("state Setting", shown);
		}
		Assert.Contains("[store] restore", Do("click MunerisButton Restore"));
		string offline = Do("network off", "click MunerisButton MoreApps");
		Assert.Contains("[alert] : Network unavailable [OK]", offline);
		// Offline, the alert comes instead of the takeover, not alongside it.
		Assert.DoesNotContain("[takeover]", offline);
		string closed = Do("network on", "click Setting Close", "wait 1", "look");
		Assert.Contains("state Home", closed);
		Assert.DoesNotContain("Setting_MoreApps", closed);
		// Sound is still off, and AudioSource.PlayDelayed prints nothing while AudioListener.pause
		// is set, so a swipe in the next round prints no audio line.
		Assert.DoesNotContain("[audio]", Do("click Home EnterPlay", "wait 3", "swipe down"));
	}

	[Fact]
	public void VideoAdReward_ThanksThenDoublesTheNextRound()
	{
		Launch();
		Assert.Contains("button Button_CoinReward: VideoAd Open", Do("look"));
		string ad = Do("click VideoAd Open");
		Assert.Contains("[takeover] rewardByAd", ad);
		Assert.Contains("[alert] Thank You:", ad);
		// Score and wallet before the doubled round, to compare the gains afterwards.
		int score = DataHelper.TotalScore, coins = DataHelper.coins;
		string bonus = Do("click Home EnterPlay", "wait 1", "look");
		Assert.Contains("state BonusEvent", bonus);
		Assert.Contains("label BonusMessage_Label: x2", bonus);
		Do("wait 3.2", "swipe down", "swipe down", "wait 0.5");
		Assert.EndsWith(" x2", Find<UILabel>("Game_Coins_Label").text);
		Do("wait 13");
		Assert.True(DataHelper.TotalScore > score);
		// The wallet must gain twice what TotalScore gains: two swipes scoring 8 and 10 raise
		// TotalScore by 18 and the wallet by 36.
		Assert.Equal(2 * (DataHelper.TotalScore - score), DataHelper.coins - coins);
	}

	[Fact]
	public void BackKey_ClosesSettings_ThenToastsThenQuits()
	{
		Launch();
		Assert.Contains("state Home", Do("click SlidePanel Switch", "wait 1", "click Setting Open", "wait 1", "key Escape", "look"));
		// At Home, the first Escape only toasts and must not quit.
		Assert.Contains("[toast] Press back again to quit", Do("key Escape"));
		Assert.False(Engine.QuitRequested);
		Do("key Escape");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void Focus_PausesAndResumesARound_AndSchedulesTheReminderWhileAway()
	{
		Launch();
		Do("click Home EnterPlay", "wait 3", "swipe down");
		string away = Do("focus off", "wait 2", "look");
		Assert.Contains("state Pause", away);
		// 43200 s is twelve hours; the reminder is only scheduled while the game is out of focus.
		Assert.Contains("[notification in 43200 s] ", away);
		Assert.True(AudioListener.pause);
		string back = Do("focus on", "look");
		Assert.Contains("[notifications cancelled]", back);
		Assert.Contains("button PauseButton: Play ResumePlay", back);
		Assert.Contains("state Playing", Do("click Play ResumePlay", "look"));
		Assert.False(AudioListener.pause);
	}

	[Fact]
	public void Languages_FollowTheSystemLanguageAndSetTheGreetingFont()
	{
		CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
		Launch();
		// Application.systemLanguage gives ChineseTraditional for every zh culture, so Chinese_S
		// for zh-CN must come from more than that value.
		Assert.Equal(LocalizationController.Language.Chinese_S, LocalizationController.language);
		Assert.Contains("label CatDialogText: Swipe my paw down to start!", Do("look"));
		Do("shake");
		UILabel greeting = Find<UILabel>("FaiChun_label");
		// Font size 42, letter spacing 2 and line spacing 8 for the greeting in this language.
		Assert.Equal(new[] { 42, 2, 8 }, new[] { greeting.fontSize, greeting.spacingX, greeting.spacingY });
	}

	[Fact]
	public void HomeExtras_SlideSwitch_ScreenshotKey_AndBlinkingDecoration()
	{
		Launch();
		string rest = Do("look", "click Setting Open");
		Assert.Contains("button HomeSlidePanel_Switch: SlidePanel Switch", rest);
		Assert.DoesNotContain("Button_Collection", rest);
		// Setting Open sits on the panel before it slides in, so the click reports not on screen
		// instead of opening.
		Assert.Contains("not on screen: Setting Open", rest);
		string slid = Do("click SlidePanel Switch", "wait 1", "look");
		Assert.Contains("sprite HomeSlidePanel_Switch: MainP_ArrowTrue", slid);
		Assert.Contains("button Button_Collection: CollectionList Open", slid);
		// Slid in, the panel's x offset is -0.49, and -0.14 after it slides back, both checked to
		// three decimal places.
		Assert.Equal(-0.49f, Find<UIAnchor>("HomeSlidePanel").relativeOffset.x, 3);
		Assert.Contains("sprite HomeSlidePanel_Switch: MainP_ArrowFalse", Do("click SlidePanel Switch", "wait 1", "look"));
		Assert.Equal(-0.14f, Find<UIAnchor>("HomeSlidePanel").relativeOffset.x, 3);

		// Removing any earlier folder lets Single find only the screenshot this key press writes.
		if (Directory.Exists("Screenshot")) Directory.Delete("Screenshot", true);
		Do("key T");
		byte[] png = File.ReadAllBytes(Directory.GetFiles("Screenshot").Single());
		// Bytes 16 to 19 are the big-endian IHDR width that CaptureScreenshot writes; 0,0,17,192
		// is 17 × 256 + 192 = 4544, four times Screen.width of 1136, so the key must capture at
		// superSize 4.
		Assert.Equal(new byte[] { 137, 80, 78, 71, 0, 0, 17, 192 }, png.Take(4).Concat(png.Skip(16).Take(4)));

		UISprite blink = Find<UISprite>("Decoration");
		// Over sixty frames, with alpha read after each, at least one value must fall below 0.5
		// and one rise above it, so the decoration blinks within about that many frames.
		float[] alphas = Enumerable.Range(0, 60).Select(i => { Engine.RunFrame(); return blink.alpha; }).ToArray();
		Assert.True(alphas.Min() < 0.5f && alphas.Max() > 0.5f);
	}
}
