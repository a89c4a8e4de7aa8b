/*
 * Checks the rules the jobs stand on, one area a test: saved values, unlock lists, milestones,
 * coin bands, formatting, reminders, button gating, the store, helper classes, hashing, crash
 * callbacks, sound and small components. Tests that need no screens call DataStorage.InitSaves on
 * the fresh install GameTest gives and work on the statics directly; the rest launch first and
 * then set DataHelper values before calling controller methods or driving the game. Several
 * expected values here, such as the coin bands and milestones, are the numbers that JobTests' sums
 * rely on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Muneris;
using Muneris.CrashReport;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on.</summary>
public class RuleTests : GameTest
{
	[Fact]
	public void DataStorage_KeepsEachTypeEncryptedAndReadsItBack_AndATamperedValueDoesNot()
	{
		DataStorage.InitSaves();
		DataStorage.SetInt("i", -1234);
		DataStorage.SetFloat("f", 1.5f);
		DataStorage.SetString("s", "Lucky cat, 2026!");
		DataStorage.SetBool("b", true);
		Assert.Equal(-1234, DataStorage.GetInt("i", 0));
		Assert.Equal(1.5f, DataStorage.GetFloat("f", 0));
		Assert.Equal("Lucky cat, 2026!", DataStorage.GetString("s", ""));
		Assert.True(DataStorage.GetBool("b", false));
		Assert.Equal(7, DataStorage.GetInt("missing", 7));
		string stored = PlayerPrefs.GetString("s");
		// Whole groups of 16 hex digits, that is whole 8-byte blocks, and no readable text.
		Assert.Matches("^([0-9a-f]{16})+$", stored);
		Assert.DoesNotContain("Lucky", stored);

		PlayerPrefs.SetString("i", (stored[0] == '0' ? "1" : "0") + PlayerPrefs.GetString("i").Substring(1));
		Assert.NotEqual("-1234", DataStorage.Decrypt(PlayerPrefs.GetString("i")));
		// Decrypting with a key other than the one used to encrypt must not give back the text.
		Assert.NotEqual("-1234", new TEA().Decrypt(new TEA().Encrypt("-1234", "test"), "other"));

		int discarded;
		// Of "0a-fF Z1", the dash, space and Z are not hex digits and the trailing 1 has no
		// partner, so 3 + 1 = 4 characters are discarded and 0a and fF become two bytes.
		Assert.Equal(new byte[] { 0x0a, 0xff }, HexEncoding.GetBytes("0a-fF Z1", out discarded));
		Assert.Equal(4, discarded);
	}

	[Fact]
	public void UnlockLists_DefaultCountFromOnePadAndMatchExactly()
	{
		DataStorage.InitSaves();
		// A fresh install has greeting 1 unlocked out of 67 and no cat out of 13.
		Assert.Equal(new[] { 1 }, DataHelper.getGreetingsStatusList(true));
		Assert.Equal(67, DataHelper.GreetingsUnlockStatusList.Length);
		Assert.Empty(DataHelper.getCharactersStatusList(true));
		Assert.Equal(13, DataHelper.CharactersUnlockStatusList.Length);

		// Numbers count from one: cat 1 sets index 0, and greeting 67 is the last of 67.
		DataHelper.setCharacterUnlock(1);
		DataHelper.setGreetingsUnlock(67);
		Assert.True(DataHelper.CharactersUnlockStatusList[0]);
		Assert.Equal(new[] { 1, 67 }, DataHelper.getGreetingsStatusList(true));

		DataHelper.UnlockedCharactersId = "True,False";
		DataHelper.validateCharactersCount();
		// Two stored entries grow to 13: the True and False kept, plus 11 added False.
		Assert.Equal("True" + string.Concat(Enumerable.Repeat(",False", 12)), DataHelper.UnlockedCharactersId);
		DataHelper.UnlockedGreetingsId = string.Join(",", Enumerable.Repeat("False", 70));
		DataHelper.validateGreetingsCount();
		// Padding only grows a list: 70 entries stay 70 rather than being cut to 67.
		Assert.Equal(70, DataHelper.GreetingsUnlockStatusList.Length);

		DataHelper.UnlockedCharactersId = string.Join(",", Enumerable.Repeat("True", 13));
		Assert.True(DataHelper.isAllCharactersUnlocked);
		DataHelper.UnlockedCharactersId = string.Join(",", Enumerable.Repeat("true", 13));
		// The match is case-sensitive: thirteen lower-case true entries do not count as all
		// unlocked.
		Assert.False(DataHelper.isAllCharactersUnlocked);
	}

	[Fact]
	public void Milestones_CatsStepUpEveryFourGreetingsEvery3000_AndDrawsSkipUnlockedOnes()
	{
		Launch();
		RaffleDrawController raffle = RaffleDrawController.sharedInstance();
		// Cat milestones for steps 0 to 5: 2000 apart up to 8000, then 4000 up to 12000.
		Assert.Equal(new[] { 0, 2000, 4000, 6000, 8000, 12000 }, Enumerable.Range(0, 6).Select(raffle.GetCatAcheivementConstrain));

		DataHelper.GreetingsAchivementPointer = 2;
		DataHelper.coins = 5999;
		// With the pointer at 2 the greeting milestone is 6000: 5999 unlocks nothing, and 6000
		// unlocks one and moves the pointer to 3.
		raffle.isRaffleGreetingsAchieved();
		Assert.Single(DataHelper.getGreetingsStatusList(true));
		Do("wait 1");
		DataHelper.coins = 6000;
		raffle.isRaffleGreetingsAchieved();
		Assert.Equal(2, DataHelper.getGreetingsStatusList(true).Count);
		Assert.Equal(3, DataHelper.GreetingsAchivementPointer);
		Do("wait 5");

		// Only cat 7 stays locked, so a draw that skips unlocked cats can only give 7, after which
		// all 13 are unlocked.
		DataHelper.UnlockedCharactersId = string.Join(",", Enumerable.Range(1, 13).Select(i => i == 7 ? "False" : "True"));
		Assert.Equal(7, raffle.Raffling(false));
		Assert.True(DataHelper.isAllCharactersUnlocked);
		// With every cat unlocked, step 3 gives -1 in place of its 6000, and no cat draw is due.
		Assert.Equal(-1, raffle.GetCatAcheivementConstrain(3));
		Assert.False(raffle.isRaffleCatAchieved());
	}

	[Fact]
	public void AddCoins_PaysMorePerSwipeAfter50And100()
	{
		Launch();
		GameController game = GameController.sharedInstance();
		// Counts are cumulative: 49, then 50, 99 and 100 swipes; each AddCoins call must raise
		// TotalScore by its band's base of 8, 18, 18 or 28, plus 0 to 3.
		foreach (var band in new[] { Tuple.Create(49, 8), Tuple.Create(1, 18), Tuple.Create(49, 18), Tuple.Create(1, 28) })
		{
			game.onAddSwipeCount(band.Item1);
			int before = DataHelper.TotalScore;
			game.AddCoins();
			Assert.InRange(DataHelper.TotalScore - before, band.Item2, band.Item2 + 3);
		}
	}

	[Fact]
	public void Formatting_TimeAndThousands()
	{
		Launch();
		UIViewController ui = UIViewController.sharedInstance();
		// Seconds become zero-padded minutes and seconds: 125 is 2 minutes 5 seconds, "02:05".
		Assert.Equal(new[] { "00:00", "00:10", "02:05" }, new[] { 0, 10, 125 }.Select(ui.ShowTime));
		Assert.Equal("$1,234,567", DataHelper.ThousandSeparate(1234567));
		// The minus sign comes after the dollar sign, and passing false drops the sign altogether.
		Assert.Equal("$-1,500", DataHelper.ThousandSeparate(-1500));
		Assert.Equal("999", DataHelper.ThousandSeparate(999, false));
	}

	[Fact]
	public void Reminder_TakesANoteOnceAndWritesNoteOneWithTheCoinsLeft()
	{
		DataStorage.InitSaves();
		Assert.Equal(-1, DataHelper.GetNextNoteId());
		DataHelper.AvailableNoteIds = "false,true,false";
		// With "false,true,false" the only free note is the second, numbered 2 from one; taking it
		// uses it up, so the next call finds none and gives -1.
		Assert.Equal(new[] { 2, -1 }, new[] { DataHelper.GetNextNoteId(), DataHelper.GetNextNoteId() });

		Launch();
		DataHelper.AvailableNoteIds = "true";
		DataHelper.NoticeVariable_Note1 = 1234;
		// Leaving and returning to focus must schedule note 1 with NoticeVariable_Note1's 1234 in
		// its text.
		Assert.Contains("[notification in 43200 s] Only 1234 coins to your next lucky cat!", Do("focus off", "focus on"));
	}

	[Fact]
	public void Buttons_AreDroppedOnTheWrongScreenAndWithoutNetwork()
	{
		Launch();
		// Both calls are made at Home, where neither button belongs, so they must print no event
		// and no store line.
		ButtonController.OnButtonClicked(ButtonType.MunerisButton, ButtonAction.MoreApps, 0);
		ButtonController.OnButtonClicked(ButtonType.MunerisButton, ButtonAction.PurchaseCat, 2);
		Assert.DoesNotContain("[event] moreapps", Printed);
		Assert.DoesNotContain("[store]", Printed);

		Do("click SlidePanel Switch", "wait 1", "click Setting Open", "wait 1");
		ButtonController.OnButtonClicked(ButtonType.Home, ButtonAction.EnterPlay, 0);
		ButtonController.OnButtonClicked(ButtonType.LuckyDraw, ButtonAction.Open, 0);
		// In Setting, Home and LuckyDraw buttons are ignored and the state stays Setting.
		Assert.Equal(GameState.Setting, GameController.sharedInstance().currentGameState);

		string offline = Do("network off", "click Setting Close", "wait 1", "click SlidePanel Switch", "wait 1", "click Setting Open");
		Assert.Contains("[alert] : Network unavailable [OK]", offline);
		Assert.DoesNotContain("[event] featured", offline);
		// Offline, Setting still opens, but the alert comes in place of the featured event.
		Assert.Equal(GameState.Setting, GameController.sharedInstance().currentGameState);
	}

	[Fact]
	public void Store_APaidCatIsDrawnAndUnlocked_AndRestoreBringsItBack()
	{
		Launch();
		// MarkPaid makes the store report character_3 as paid, so the tap on slot 02, cat 3,
		// succeeds, draws the cat and unlocks it.
		Muneris.VirtualStore.VirtualStore.MarkPaid("character_3");
		string bought = Do("click SlidePanel Switch", "wait 1", "click CollectionList Open", "tap CollectionItem_Cat_02", "wait 4.5", "look");
		Assert.Contains("sprite RaffleResult: CATS_3", bought);
		Assert.Contains("sprite CollectionItem_Cat_02: CATS_3", bought);
		Assert.True(DataHelper.CharactersUnlockStatusList[2]);

		// Relocking every cat to the default list means only Restore can bring cat 3 back.
		DataHelper.UnlockedCharactersId = DataHelper.DefaultCharactersList;
		Assert.Contains("[alert] : Restore Success [OK]", Do("wait 6", "click CollectionList Close", "click Setting Open", "wait 1", "click MunerisButton Restore"));
		Assert.True(DataHelper.CharactersUnlockStatusList[2]);
	}

	[Fact]
	public void ArrayHelper_ComparesByTextResizesAndRemoves()
	{
		// Items compare by text, so 1 and "1" are equal, while a length or value difference makes
		// the arrays unequal.
		Assert.True(ArrayHelper.AreEqual(new object[] { 1, "a" }, new object[] { "1", "a" }));
		Assert.False(ArrayHelper.AreEqual(new object[] { 1 }, new object[] { 1, 2 }));
		Assert.False(ArrayHelper.AreEqual(new object[] { 1, 2 }, new object[] { 1, 3 }));
		Assert.Equal(new byte[] { 1, 2, 0, 0 }, ArrayHelper.ReDimPreserve(new byte[] { 1, 2 }, 4));
		Assert.Equal(new byte[] { 1 }, ArrayHelper.ReDimPreserve(new byte[] { 1, 2 }, 1));
		int[] items = { 1, 2, 3 };
		Assert.Equal(new[] { 1, 3 }, ArrayHelper.RemoveElement(items, 1));
		// RemoveElement returns a new array without index 1 and shifts the rest left in the array
		// passed in, so its last slot keeps its old 3.
		Assert.Equal(new[] { 1, 3, 3 }, items);
	}

	[Fact]
	public void Md5_HashesAsLowerHexVerifiesAnyCaseAndKeysWithDashes()
	{
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", DataStorage.GetMd5Hash("abc"));
		// Verification ignores the case of the hex digits.
		Assert.True(DataStorage.VerifyMd5Hash("abc", "900150983CD24FB0D6963F7D28E17F72"));
		Assert.False(DataStorage.VerifyMd5Hash("abd", "900150983cd24fb0d6963f7d28e17f72"));
		// clsMd5 gives the same hash in upper case with dashes between the bytes.
		Assert.Equal("90-01-50-98-3C-D2-4F-B0-D6-96-3F-7D-28-E1-7F-72", new clsMd5().Encrypt("abc"));
	}

	class CrashListener : ICrashReportCallback
	{
		public int crashes;
		public void OnPreviousSessionCrash() { crashes++; }
	}

	/// <summary>
	/// Implements only IMunerisCallback, not ICrashReportCallback, so the handler must not pass it
	/// the crash.
	/// </summary>
	class OtherListener : IMunerisCallback { }

	[Fact]
	public void CrashReportHandler_PassesOnlyThePreviousSessionCrashToCrashListeners()
	{
		var handler = new CrashReportUnityMessageHandler();
		var listener = new CrashListener();
		handler.HandleMessage(new MunerisCallbackUnityMessage { Method = "onPreviousSessionCrash" }, listener);
		handler.HandleMessage(new MunerisCallbackUnityMessage { Method = "onOther" }, listener);
		handler.HandleMessage(new MunerisCallbackUnityMessage { Method = "onPreviousSessionCrash" }, new OtherListener());
		// Of three messages only the first reaches the listener: the second has another method
		// name and the third goes to a listener of another type.
		Assert.Equal(1, listener.crashes);
	}

	[Fact]
	public void Sound_AReusedSourcePlaysItsNewClipOut_AndAFadeInHolds()
	{
		Launch();
		SoundController sound = SoundController.sharedInstance();
		sound.PlaySFX("cat_voice_1");
		Engine.RunSeconds(0.5f);
		sound.PlaySFX("cat_voice_2");
		Engine.RunSeconds(0.8f);
		// Single fails if a second AudioSource was added, so this also proves that the one source
		// was reused and now holds the second clip.
		Assert.Equal("cat_voice_2", sound.GetComponentsInChildren<AudioSource>().Single().clip.name);

		sound.PlaySFX("play_manyCoins", 0, false, 0, true);
		sound.FadeInOutSFXVolume(true, 0.5f, 0.2f);
		Engine.RunSeconds(0.6f);
		// 0.6 s after the fade starts, longer than its 0.2 argument, the volume must read 0.5 to
		// one decimal place.
		Assert.Equal(0.5f, sound.GetComponentsInChildren<AudioSource>().Single().volume, 1);
	}

	[Fact]
	public void Parts_AnimationCompletesItsDelegates_CoinsFallAndHide_AndTheDemoLabelDraws()
	{
		GameObject coin = new GameObject("coin");
		CoinItemController item = coin.AddComponent<CoinItemController>();
		item.setCoin(CoinLoc.Front, CoinState.Idle);
		item.CoinBegin();
		Engine.RunSeconds(1);
		// One second after CoinBegin the coin has fallen below -600 and turned past -200 degrees.
		Assert.True(coin.transform.localPosition.y < -600 && coin.transform.localRotation.eulerAngles.z < -200);
		Assert.Equal(CoinState.Displaying, item.currentState);
		Engine.RunSeconds(1.1f);
		// By 2.1 s the coin has hidden itself and moved to OnDisable.
		Assert.False(coin.activeSelf);
		Assert.Equal(CoinState.OnDisable, item.currentState);

		GameObject animated = new GameObject("animated");
		animated.SetActive(false);
		// The Animation component plays when its object is enabled and lasts 0.5 s.
		animated.AddComponent<Animation>().length = 0.5f;
		CustomAnimationControl control = animated.AddComponent<CustomAnimationControl>();
		control.isPlayOnAwake = true;
		coin.SetActive(true);
		control.onCompletes = new List<EventDelegate> { new EventDelegate(item, "selfDestroy") };
		// Enabling the object starts the animation, so its completion delegate, selfDestroy on the
		// coin, must run between 0.4 and 0.6 s.
		animated.SetActive(true);
		Engine.RunSeconds(0.4f);
		Assert.True(coin.activeSelf);
		Engine.RunSeconds(0.2f);
		Assert.False(coin.activeSelf);

		GameObject bare = new GameObject("bare");
		bare.AddComponent<CustomAnimationControl>();
		bare.AddComponent<DemoScript>().guiSkin = new GUISkin();
		Engine.RunFrame();
		// With no Animation beside it, CustomAnimationControl must be gone after one frame, while
		// DemoScript, which draws through GUI.TextArea, stays.
		Assert.Null(bare.GetComponent<CustomAnimationControl>());
		Assert.NotNull(bare.GetComponent<DemoScript>());
	}
}
