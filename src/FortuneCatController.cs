/*
 * Drives the fortune cat: it reskins the cat's sprite parts by skin index, speeds up a paw
 * animation when coins are collected, and shakes the cat with greetings. Awake registers the
 * shared instance and subscribes to the skin-change, coin-collect and shake events, and OnDestroy
 * removes these subscriptions. catMode is the shared state between these paths. While it is Shake,
 * paw and shake requests are ignored until resetCatMode runs when the shake tween completes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;
using Holoville.HOTween;


/// <summary>
/// Ties one UISprite to its atlases. Skin indices start at 1 and are grouped numSetsPerAtlas to an
/// atlas.
/// </summary>
[System.Serializable]
public class AtlasSet{
    public string identifier;
    public UIAtlas[] atlas;
    public int numSetsPerAtlas;

    public UISprite sprite;

    public bool isAnim;

    public void setSprite(int index, string spriteName){
        if(atlas.Length > 1){
            // With numSetsPerAtlas 4, index 6 gives (6-1)/4 = 1 in integer division, which selects
            // the second atlas.
            sprite.atlas = atlas[(int)Mathf.Floor((index-1)/numSetsPerAtlas)] ;
        }
        // The face part is shown only for skin index 1, and later skins hide it.
        if(spriteName.EndsWith("Face") && index > 1){
            sprite.gameObject.SetActive(false);
        }else{
            sprite.gameObject.SetActive(true);
        }
        // An empty name leaves the sprite name unchanged, but the atlas and visibility are still
        // updated.
        if(spriteName != string.Empty)
            sprite.spriteName = spriteName;
    }
}

public class FortuneCatController : MonoBehaviour {
	private static FortuneCatController _instance = null;
  public CatMode catMode;
  public enum CatMode{
    None,
    Shake
  }

  // == Cat Skin data

  public int catIndex;
  [Header("Cat Parts GameObject")]
  public GameObject cat;
  public GameObject catHandShake;
  public GameObject catHandStandard;
  public GameObject catHandStandardLeftAnim;

  public GameObject CatDialog;
  public UILabel CatDialogText;

  [Header("Sprites")]
  public List<AtlasSet> sprites;

  public SpriteAnimationControl CatPawAnim;
  public UISpriteAnimation CatShakeAnim;

	/// <summary>
	/// Returns the instance registered by the latest Awake, or null with a warning if no Awake has
	/// run yet.
	/// </summary>
	public static FortuneCatController sharedInstance()
	{
		
		if (_instance == null)
		{
			Debug.LogWarning("FortuneCatController not Initialized"); // for both Editor and Android
		}

		return _instance;
	}

	void Awake()
	{
		_instance = this;
    addListener();
	}

  private void addListener(){
    CollectionUIViewController.OnPlayerCharacterSkinChange += onPlayerCharacterSkinChange;
    GameController.OnCoinsCollect += onCoinsCollect;
    ShakeController.OnShakeDetected += onShakeDetected;
  }
  void OnDestroy(){
    removeListener();
  }

  private void removeListener(){
    CollectionUIViewController.OnPlayerCharacterSkinChange -= onPlayerCharacterSkinChange;
    GameController.OnCoinsCollect -= onCoinsCollect;
    ShakeController.OnShakeDetected -= onShakeDetected;
  }

  Holoville.HOTween.TweenParms shakeRotateZ;
  void Start(){
    // Built once and reused by every shakeCat; it targets rotation with a 20-degree Z vector.
    shakeRotateZ = new Holoville.HOTween.TweenParms().Prop("rotation", new Vector3(0,0,20));
  }

  private void onCoinsCollect(){
    StartPawAnim();
  }
  private void StartPawAnim(){
    // Pawing is skipped while the cat is in Shake mode.
    if(FortuneCatController.sharedInstance().catMode == FortuneCatController.CatMode.None){
      // Restarting the coroutine by name gives each collect a fresh fast window of 7/12 s (about
      // 0.58 s), so an older timer cannot end it early.
      StopCoroutine("PawingSpeedUp");
      StartCoroutine("PawingSpeedUp");
      CatPawAnim.StartAnimation();
      CatPawAnim.isFast = true;
    }
  }

  private IEnumerator PawingSpeedUp(){
    yield return new WaitForSeconds(7/12f);
    CatPawAnim.isFast = false;
  }

  private void onPlayerCharacterSkinChange(int index){
    setCat(index);
  }

  public void setCat(int _index){
    // save current character skin.
    DataHelper.CurrentCharacter = _index;

    // The saved value is the chosen skin, but everything below uses the index returned by
    // ReskinController.
    _index = ReskinController.OnGraphicIndexLoading(_index);
    catIndex = _index;

    // The list is read by position, from entry 0 to entry 5. Entry 4 supplies only the paw
    // animation atlas.
    sprites[0].setSprite(_index, "MainP_Cat"+_index+"Color");
    sprites[1].setSprite(_index, "MainP_Cat"+_index+"hand");
    sprites[2].setSprite(_index, "MainP_Cat"+_index+"Lhand");
    sprites[3].setSprite(_index, "MainP_Cat"+_index+"Face");

    // Uses the same atlas grouping as AtlasSet.setSprite.
    CatPawAnim.IdleAtlas = 
      sprites[1].atlas[(int)Mathf.Floor((_index-1)/sprites[1].numSetsPerAtlas)];
    CatPawAnim.animationAtlas =
      sprites[4].atlas[(int)Mathf.Floor((_index-1)/sprites[4].numSetsPerAtlas)];

    CatPawAnim.BeginSprite = "MoneyCat"+_index+"_Paw_1";
    CatPawAnim.IdleSpriteName = "MainP_Cat"+_index+"hand";
    CatPawAnim.namePrefix = "MoneyCat"+_index+"_";

    sprites[5].setSprite(_index, "MoneyCat"+_index+"_ShakeHand_1");
    CatShakeAnim.namePrefix = "MoneyCat"+_index+"_";
  }

  private void onShakeDetected(){
    // Device shakes act only on Home, while shakeCat itself also accepts RaffleGreetings.
    if(GameController.sharedInstance().currentGameState == GameState.Home)
      shakeCat();
  }

  public void shakeCat(int greetingsId=0){

    if(GameController.sharedInstance().currentGameState == GameState.Home || GameController.sharedInstance().currentGameState == GameState.RaffleGreetings){
      	if(catMode == FortuneCatController.CatMode.None){
          // Random.Range with int arguments excludes the maximum, so this plays cat_voice_1 to
          // cat_voice_3.
          SoundController.sharedInstance().PlaySFX("cat_voice_"+Random.Range(1,4));
          catHandShake.SetActive(true);
          catHandStandard.SetActive(false);
          UIViewController.sharedInstance().ShowHomeSlideSwitch(false, true);
          UIViewController.sharedInstance().ShowGreetings(greetingsId);
          ShowCatDialog(false);
          UIViewController.sharedInstance().ShowLuckyBell(false);
          catMode = FortuneCatController.CatMode.Shake;
          Handheld.Vibrate();
          // Shakes the rotation for 4 seconds; resetCatMode must run on completion or
          // the cat stays in Shake mode and ignores further shakes and paws.
          HOTween.Shake(cat.transform, 4, shakeRotateZ, 0.1f, 12/100f)
          .ApplyCallback(CallbackType.OnComplete, resetCatMode);
      }
    }
  
  }

  public void resetCatMode(){
    UIViewController.sharedInstance().ShowGreetings(-1);
    catMode = FortuneCatController.CatMode.None;
    catHandShake.SetActive(false);
    catHandStandard.SetActive(true);
    // Raffle listeners are notified after every shake, including shakes started from Home.
    RaffleDrawController.OnRaffleGreetingsDrawEnded();
  }

  public void ShowCatDialog(bool isShow, string key = ""){
    // Hides the dialog only when it is currently active, and always applies a show.
    if(!isShow && CatDialog.active || isShow)
      CatDialog.SetActive(isShow);
    // The key is localized only when showing, so it is ignored on hide.
    if(isShow)
      CatDialogText.text = Localization.Get(key);
  }

}
