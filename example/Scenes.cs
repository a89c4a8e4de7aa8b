// The two scenes, built in code as the engine's scene files would hold them: each object with its
// components and the field values set in the Inspector. Art is blank: sprite names, empty atlases
// and silent clips.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Host.Launch calls this before LoadLevel("Splash"), so both builders are registered by name
	/// before the first scene is loaded.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("Splash", Splash);
		Engine.RegisterScene("Play", Play);
	}

	// ---- helpers

	/// <summary>An inactive root with one script: fill it, then Show wakes it.</summary>
	static T Root<T>(string name) where T : Component
	{
		GameObject go = new GameObject(name);
		// The object is deactivated before the script is added, so the script does not wake while
		// its fields are still empty; BuildUI and BuildGame use this too but skip Show and are
		// woken by hand in Play.
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	static void Show(Component c)
	{
		// Fill must come before SetActive: the other way round, the scripts would wake with the
		// empty public fields still null.
		Fill(c, c.gameObject);
		c.gameObject.SetActive(true);
	}

	static GameObject Child(GameObject parent, string name, bool active = true)
	{
		GameObject go = new GameObject(name);
		// The child is parented before its own active flag is set, so one made with active false
		// stays inactive in the hierarchy after its root wakes, and Host.InView skips it.
		go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	static T Child<T>(GameObject parent, string name, bool active = true) where T : Component
	{
		return Child(parent, name, active).AddComponent<T>();
	}

	static UISprite Sprite(GameObject parent, string name, string spriteName, bool active = true)
	{
		UISprite s = Child<UISprite>(parent, name, active);
		s.spriteName = spriteName;
		return s;
	}

	static GameObject Button(GameObject parent, string name, ButtonType type, ButtonAction action, bool active = true)
	{
		ButtonScript b = Child<ButtonScript>(parent, name, active);
		b.type = type;
		b.action = action;
		// Returns the GameObject, not the script, because SettingPanel.Button and the slide
		// panel's list hold GameObjects.
		return b.gameObject;
	}

	/// <summary>Gives each still-empty public GameObject or Component field a new child named after
	/// the field.</summary>
	static void Fill(object owner, GameObject parent)
	{
		// GetFields with Public and Instance also returns public fields declared by base classes;
		// arrays, lists, strings, value types and plain classes such as SettingPanel are not
		// touched and must be set by hand.
		foreach (FieldInfo f in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			// A field set by hand is kept, so a builder gives real content to the fields that need
			// it before calling Show or a final Fill.
			if (f.GetValue(owner) != null) continue;
			// A Transform field takes the new child's own transform, which every GameObject
			// already has; any other Component type is added to a fresh child.
			if (f.FieldType == typeof(GameObject)) f.SetValue(owner, Child(parent, f.Name));
			else if (f.FieldType == typeof(Transform)) f.SetValue(owner, Child(parent, f.Name).transform);
			else if (typeof(Component).IsAssignableFrom(f.FieldType)) f.SetValue(owner, Child(parent, f.Name).AddComponent(f.FieldType));
		}
	}

	static AudioClip Clip(string name, float seconds)
	{
		// Mono at 44100 samples a second and not streamed, so 3 s gives 132300 samples and 1 s
		// gives 44100.
		return AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);
	}

	// ---- Splash

	static void Splash()
	{
		AppController app = Root<AppController>("AppController");
		// Set before Show, so AppController already holds Splash as its scene when it wakes.
		app.currentScene = AppController.SceneType.Splash;
		Show(app);
		Show(Root<ButtonController>("ButtonController"));

		SoundController sound = Root<SoundController>("SoundController");
		// Assigned by hand, so Fill skips this field and the container sits on SoundController's
		// own object rather than on a child.
		sound.audioContainer = sound.gameObject.AddComponent<AudioContainer>();
		sound.audioContainer.sfxList = new List<AudioContainer.SFX>();
		// AudioContainer finds an effect by clip.name, so these strings are the keys the effects
		// are played by; play_manyCoins lasts 3 s and the others 1 s.
		foreach (string clip in new[] { "cat_voice_1", "cat_voice_2", "cat_voice_3", "play_manyCoins", "coinUpLevel", "raffle_shake", "raffle_result" })
			sound.audioContainer.sfxList.Add(new AudioContainer.SFX { clip = Clip(clip, clip == "play_manyCoins" ? 3f : 1f), volume = 1f });
		Show(sound);

		Show(Root<MunerisController>("MunerisController"));
		Show(Root<GameServiceController>("GameServiceController"));
		Show(Root<LocalNotificationController>("LocalNotificationController"));
		Show(Root<LocalizationController>("LocalizationController"));
		Show(Root<HOTweenController>("HOTweenController"));
		Show(Root<ScreenshotTaker>("ScreenshotTaker"));

		SplashController splash = Root<SplashController>("Splash");
		// Set before Show with a real sprite name, so Fill leaves icon alone and fills only
		// SplashController's other empty fields.
		splash.icon = Sprite(splash.gameObject, "icon", "Splash_Icon").gameObject;
		Show(splash);
	}

	// ---- Play

	static void Play()
	{
		UIViewController ui = BuildUI();
		GameController game = BuildGame(ui);
		// The game wakes after the UI: the UI sees OnGameBegin first, so a bonus round's banner
		// stays up until the round begins.
		ui.gameObject.SetActive(true);
		// GameController is woken without Fill, so only the four labels BuildGame assigns are set
		// on it.
		game.gameObject.SetActive(true);
		Show(BuildCat());
		Show(Root<RaffleDrawController>("RaffleDrawController"));
		Show(BuildCoins());
		Show(BuildCollection());
		Show(Root<TouchGestureController>("TouchGestureController"));
		Show(Root<ShakeController>("ShakeController"));
		Show(Root<SwitchAnimationController>("SwitchAnimationController"));
		Show(Root<ReskinController>("ReskinController"));

		BlinkController blink = Root<BlinkController>("Decoration");
		// The sprite is on BlinkController's own object, not on a child; Show then fills the
		// script's remaining empty fields.
		blink.gameObject.AddComponent<UISprite>().spriteName = "MainP_Sparkle";
		Show(blink);
	}

	static UIViewController BuildUI()
	{
		UIViewController v = Root<UIViewController>("UI Root");
		GameObject ui = v.gameObject;

		// Cover, CountDown and Loading start inactive, so InView leaves them and their labels out
		// of look and click.
		v.Cover_Object = Child(ui, "Cover", false);
		v.Cover_UI = v.Cover_Object.AddComponent<UISprite>();
		v.CountDown_Object = Child(ui, "CountDown", false);
		v.CountDown_Label = Child<UILabel>(v.CountDown_Object, "CountDown_Label");
		v.CountDown_Label.gameObject.AddComponent<AnimatedAlpha>();
		v.Loading_Object = Child(ui, "Loading", false);
		v.Loading_Label = Child<UILabel>(v.Loading_Object, "Loading_Label");

		v.Main_Coins = Child(ui, "Main_Coins");
		v.Main_Coins.transform.localPosition = new Vector3(0, 280, 0);
		// Both fields refer to one object, the coin counter placed 280 units up.
		v.Main_Coins_Pos = v.Main_Coins.transform;
		v.Main_Coins_bg = Sprite(v.Main_Coins, "Main_Coins_bg", "MainP_CoinsBG");
		v.Main_Coins_Label = Child<UILabel>(v.Main_Coins, "Main_Coins_Label");

		v.Game_Tap = Child(ui, "Game_Tap");
		v.Game_TapsAmountLabel = Child<UILabel>(v.Game_Tap, "Game_TapsAmountLabel");
		v.Game_BestTap = Child(ui, "Game_BestTap");
		// This label is not stored on the view; BuildGame finds it as the only UILabel under
		// Game_BestTap, so index 0 is this one.
		Child<UILabel>(v.Game_BestTap, "Game_BestTapLabel");
		v.Game_Timer = Child(ui, "Game_Timer");
		v.Game_Timer_Label = Child<UILabel>(v.Game_Timer, "Game_Timer_Label");
		v.Game_Timer_Label.gameObject.AddComponent<AnimatedAlpha>();
		v.Game_Coins = Child(ui, "Game_Coins");
		v.Game_Coins_Label = Child<UILabel>(v.Game_Coins, "Game_Coins_Label");

		GameObject setting = Child(ui, "SettingPanel");
		// An offset of 1.2 screens reaches InView's limit of 1, so the closed settings and every
		// button under them count as off screen.
		setting.AddComponent<UIAnchor>().relativeOffset = new Vector2(0, 1.2f);
		v.settingPanel = new SettingPanel
		{
			Setting = setting,
			bg_soundOn = Sprite(setting, "bg_soundOn", "Setting_SoundOn"),
			Button = new[]
			{
				Button(setting, "Setting_Close", ButtonType.Setting, ButtonAction.Close),
				Button(setting, "Setting_Sound", ButtonType.General, ButtonAction.SwitchSound),
				Button(setting, "Setting_MoreApps", ButtonType.MunerisButton, ButtonAction.MoreApps),
				Button(setting, "Setting_RateUs", ButtonType.MunerisButton, ButtonAction.RateUs),
				Button(setting, "Setting_Support", ButtonType.MunerisButton, ButtonAction.CustomerSupport),
			}
		};
		// These two are parented to the panel but not listed in SettingPanel.Button.
		Button(setting, "Setting_PrivacyPolicy", ButtonType.MunerisButton, ButtonAction.PrivacyPolicy);
		Button(setting, "Setting_Restore", ButtonType.MunerisButton, ButtonAction.Restore);

		v.HomeSlidePanel = Child(ui, "HomeSlidePanel");
		v.HomeSlidePanel.AddComponent<UIAnchor>().relativeOffset = new Vector2(-0.14f, 0);
		v.HomeSlidePanel_Switch = Sprite(v.HomeSlidePanel, "HomeSlidePanel_Switch", "MainP_ArrowFalse");
		// The switch's sprite and its ButtonScript share one object, so click SlidePanel Switch
		// reaches the arrow itself.
		ButtonScript slide = v.HomeSlidePanel_Switch.gameObject.AddComponent<ButtonScript>();
		slide.type = ButtonType.SlidePanel;
		slide.action = ButtonAction.Switch;
		GameObject[] slid =
		{
			Button(v.HomeSlidePanel, "Button_Setting", ButtonType.Setting, ButtonAction.Open),
			Button(v.HomeSlidePanel, "Button_Leaderboard", ButtonType.Leaderboard, ButtonAction.Open),
			Button(v.HomeSlidePanel, "Button_Achievement", ButtonType.Achievement, ButtonAction.Open),
			Button(v.HomeSlidePanel, "Button_Collection", ButtonType.CollectionList, ButtonAction.Open),
		};
		// Places across the panel: the switch within its first 0.14 of the screen's width, in view
		// at rest (-0.14); the buttons beyond it and within 0.49, in view only when slid out (-0.49).
		v.HomeSlidePanel_Switch.transform.localPosition = new Vector3(0.07f * Screen.width, 0, 0);
		// Traced through InView at rest: the switch gives -0.14 + 0.07 = -0.07, in view; the first
		// button gives -0.14 + 0.2 = 0.06, out. Slid to -0.49: the first button gives -0.29 and
		// the last, at 0.44, gives -0.05, so all four are in view.
		for (int i = 0; i < slid.Length; i++) slid[i].transform.localPosition = new Vector3((0.2f + 0.08f * i) * Screen.width, 0, 0);
		Button(ui, "Button_Play", ButtonType.Home, ButtonAction.EnterPlay);

		v.GameEndBlinkWhiteBG = Sprite(ui, "GameEndBlinkWhiteBG", "WhiteBG").gameObject;
		// Alpha 0 makes InView skip this widget even though it is active.
		v.GameEndBlinkWhiteBG.GetComponent<UISprite>().alpha = 0;
		v.PauseButton = Button(ui, "PauseButton", ButtonType.Play, ButtonAction.ResumePlay, false);

		v.FaiChun = Child(ui, "FaiChun", false);
		v.FaiChun_label = Child<UILabel>(v.FaiChun, "FaiChun_label");
		LocalizationFont font = v.FaiChun_label.gameObject.AddComponent<LocalizationFont>();
		font.lang = new List<LocalizationFont.UILabelAttribute>();
		int size = 40;
		// One attribute per LabelLang name in enum order, the first argument rising by one each
		// time: the first name gets 40, the second 41; the third argument is 8 for names that
		// start with Chinese and 4 otherwise.
		foreach (string lang in Enum.GetNames(typeof(LocalizationFont.LabelLang)))
			font.lang.Add(new LocalizationFont.UILabelAttribute(size++, 2, lang.StartsWith("Chinese") ? 8 : 4) { id = lang });

		v.Button_LuckyBell = Button(ui, "Button_LuckyBell", ButtonType.LuckyDraw, ButtonAction.Open, false);
		v.RafflingAnimator = Child(ui, "RafflingAnimator", false);
		Animation anim = v.RafflingAnimator.AddComponent<Animation>();
		anim.length = 3f;
		anim.events.Add(Tuple.Create(0.1f, "PlaySfx", "raffle_shake"));
		anim.events.Add(Tuple.Create(2.5f, "PlaySfx", "raffle_result"));
		// The end event falls at 2.9 s, inside the 3 s length; the two PlaySfx strings match clip
		// names put in SoundController's container in Splash.
		anim.events.Add(Tuple.Create(2.9f, "RafflingAnimationEnded", (string)null));
		v.RafflingAnimator.AddComponent<AnimationEvent>();
		v.YuBaoAnimationPanel = Child(v.RafflingAnimator, "YuBaoAnimationPanel", false);
		v.RaffleResult = Child(v.RafflingAnimator, "RaffleResult", false);
		v.RaffleResult.AddComponent<UISprite>();

		v.TapCountPanel = Child(ui, "TapCountPanel");
		v.TapCountBar_Fill = Sprite(v.TapCountPanel, "TapCountBar_Fill", "Play_TapBar");
		v.TapCountLevelIcon = new GameObject[3];
		v.TapCountLevelText = new UILabel[3];
		for (int i = 0; i < 3; i++)
		{
			// Icon and label arrays share index i, and sprite names run Play_CoinLevel0 to
			// Play_CoinLevel2.
			v.TapCountLevelIcon[i] = Sprite(v.TapCountPanel, "TapCountLevelIcon_" + i, "Play_CoinLevel" + i).gameObject;
			v.TapCountLevelText[i] = Child<UILabel>(v.TapCountPanel, "TapCountLevelText_" + i);
		}

		v.Button_CoinReward = Button(ui, "Button_CoinReward", ButtonType.VideoAd, ButtonAction.Open, false);
		v.BonusEvent_Objects = Child(ui, "BonusEvent_Objects");
		v.BonusIcon_Object = Sprite(v.BonusEvent_Objects, "BonusIcon", "Bonus_Icon").gameObject;
		v.BonusMessage_Label = Child<UILabel>(v.BonusEvent_Objects, "BonusMessage_Label");
		Button(v.BonusEvent_Objects, "Button_BonusPlay", ButtonType.BonusEvent, ButtonAction.EnterPlay);
		v.BonusParticle_Object = Child(ui, "BonusParticle_Object");
		// Runs last, so it fills only the fields left null above; run first, it would make
		// children that the hand-set values then leave behind.
		Fill(v, ui);
		return v;
	}

	/// <summary>Shares the UI's score labels, as the scene does.</summary>
	static GameController BuildGame(UIViewController v)
	{
		GameController game = Root<GameController>("GameController");
		// The game gets the very label objects the UI holds, so both write into the same text.
		game.Game_TimerLabel = v.Game_Timer_Label;
		game.Game_CoinsLabel = v.Game_Coins_Label;
		game.Game_TapsAmountLabel = v.Game_TapsAmountLabel;
		game.Game_BestTapLabel = v.Game_BestTap.GetComponentsInChildren<UILabel>(true)[0];
		return game;
	}

	static FortuneCatController BuildCat()
	{
		FortuneCatController c = Root<FortuneCatController>("FortuneCat");
		GameObject root = c.gameObject;
		UIAtlas[] catAtlases = new UIAtlas[4], pawAtlases = new UIAtlas[4];
		for (int i = 0; i < 4; i++)
		{
			catAtlases[i] = Child<UIAtlas>(root, "CatAtlas_" + i);
			pawAtlases[i] = Child<UIAtlas>(root, "PawAtlas_" + i);
		}
		UISprite body = Child<UISprite>(root, "Cat");
		c.cat = body.gameObject;
		c.catHandStandard = Child(c.cat, "CatHandStandard");
		// SpriteAnimationControl animates the UISprite on its own object, which is the Hand sprite
		// added to catHandStandard below.
		c.CatPawAnim = c.catHandStandard.AddComponent<SpriteAnimationControl>();
		c.catHandStandardLeftAnim = Child(c.cat, "CatHandLeft");
		c.catHandShake = Child(c.cat, "CatHandShake", false);
		c.CatShakeAnim = c.catHandShake.AddComponent<UISpriteAnimation>();
		UISprite[] parts =
		{
			body, c.catHandStandard.AddComponent<UISprite>(), c.catHandStandardLeftAnim.AddComponent<UISprite>(),
			Child<UISprite>(c.cat, "CatFace"), null, Child<UISprite>(c.catHandShake, "CatShakeHand")
		};
		string[] ids = { "Body", "Hand", "LeftHand", "Face", "PawAnimation", "ShakeHand" };
		c.sprites = new List<AtlasSet>();
		// parts and ids line up by index: index 4, the paw animation, has no sprite, uses
		// pawAtlases and is the only one with isAnim.
		for (int i = 0; i < 6; i++)
			c.sprites.Add(new AtlasSet { identifier = ids[i], atlas = i == 4 ? pawAtlases : catAtlases, numSetsPerAtlas = 4, sprite = parts[i], isAnim = i == 4 });
		c.CatDialog = Child(root, "CatDialog", false);
		c.CatDialogText = Child<UILabel>(c.CatDialog, "CatDialogText");
		return c;
	}

	static CoinsGenerateController BuildCoins()
	{
		CoinsGenerateController c = Root<CoinsGenerateController>("CoinsGenerate");
		c.CoinsType = new Material[3];
		// Three materials, named Coins_Level0 to Coins_Level2.
		for (int i = 0; i < 3; i++) c.CoinsType[i] = new Material { name = "Coins_Level" + i };
		c.FrontCoins = CoinBurst("FrontCoins");
		c.BackCoins = CoinBurst("BackCoins");
		return c;
	}

	static GameObject CoinBurst(string name)
	{
		GameObject prefab = Engine.Prefab(name);
		// ParticleEvents destroys its object once this ParticleSystem is no longer alive, so each
		// burst needs both on the same object.
		prefab.AddComponent<ParticleSystem>().duration = DataHelper.coins_particle_duration;
		prefab.AddComponent<Renderer>();
		prefab.AddComponent<ParticleEvents>();
		return prefab;
	}

	static CollectionUIViewController BuildCollection()
	{
		CollectionUIViewController c = Root<CollectionUIViewController>("Collection");
		// The collection camera starts inactive, so its lists and close button stay out of InView
		// until it is turned on.
		c.Camera_Collection = Child(c.gameObject, "Camera_Collection", false);
		c.CatCollectionsView = Child<UIScrollView>(c.Camera_Collection, "CatCollectionsView");
		c.CatCollections = Child<UIGrid>(c.CatCollectionsView.gameObject, "CatCollections");
		c.GreetingCollectionsView = Child<UIScrollView>(c.Camera_Collection, "GreetingCollectionsView");
		c.GreetingCollections = Child(c.GreetingCollectionsView.gameObject, "GreetingCollections");
		Button(c.Camera_Collection, "Collection_Close", ButtonType.CollectionList, ButtonAction.Close);

		GameObject cat = Engine.Prefab("CollectionItem_Cat");
		// CollectionItem draws a cat through catSprite and a greeting through greetingLabel, so
		// each prefab gets only the widget its type uses, on the tile's own object.
		cat.AddComponent<CollectionItem>().catSprite = cat.AddComponent<UISprite>();
		cat.AddComponent<UIDragScrollView>();
		c.CollectionItem_Cat = cat;
		GameObject greeting = Engine.Prefab("CollectionItem_Greeting");
		greeting.AddComponent<CollectionItem>().greetingLabel = greeting.AddComponent<UILabel>();
		greeting.AddComponent<UIDragScrollView>();
		c.CollectionItem_Greeting = greeting;
		return c;
	}
}
