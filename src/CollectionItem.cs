using UnityEngine;

/// <summary>
/// One tile of the collection screen: a cat, locked or unlocked, or an unlocked greeting. Cats are
/// numbered from 1 and greetings by their key index from 0, as CollectionUIViewController gives
/// them.
/// </summary>
public class CollectionItem : MonoBehaviour {
	public enum CollectionType
	{
		Cat,
		Greeting
	}

	public UISprite catSprite;
	public UILabel greetingLabel;

	public CollectionType type;
	public int id;
	public bool isUnlocked;

	/// <summary>
	/// Listens from here rather than in Awake: tiles are made under the collection camera while it
	/// is inactive, and draws raise OnCollectionViewUpdate before the screen is first opened.
	/// </summary>
	public void InitItem(CollectionType _type, int _id, bool _isUnlocked){
		type = _type;
		id = _id;
		removeListener();
		addListener();
		show(_isUnlocked);
	}

	private void addListener(){
		CollectionUIViewController.OnCollectionViewUpdate += onCollectionViewUpdate;
	}
	void OnDestroy(){
		removeListener();
	}
	private void removeListener(){
		CollectionUIViewController.OnCollectionViewUpdate -= onCollectionViewUpdate;
	}

	private void onCollectionViewUpdate(CollectionType _type, int _id){
		if(_type == type && _id == id)
			show(true);
	}

	void show(bool _isUnlocked){
		isUnlocked = _isUnlocked;
		if(type == CollectionType.Cat)
			catSprite.spriteName = isUnlocked ? "CATS_" + ReskinController.OnGraphicIndexLoading(id) : "CATS_Locked";
		else
			greetingLabel.text = Localization.Get("Greetings_" + id);
	}

	// NGUI sends OnClick when the tile is tapped.
	void OnClick(){
		if(type != CollectionType.Cat)
			return;
		if(isUnlocked)
			CollectionUIViewController.OnPlayerCharacterSkinChange(id);
		else
			ButtonController.OnButtonClicked(ButtonType.CollectionList, ButtonAction.PurchaseCat, id);
	}
}
