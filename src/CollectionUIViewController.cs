/*
 * Builds NGUI item lists for cats and greetings from DataHelper's unlock arrays, and shows or
 * hides the collection camera while changing the game state. Start fills both lists once. Each
 * later opening rebuilds only the greeting list, so the cat list stays as Start built it. Every
 * cat is listed and laid out by a grid, while greetings are listed only when unlocked and are
 * stacked by hand.
 */
using UnityEngine;
using System;

public class CollectionUIViewController : MonoBehaviour {
    public GameObject Camera_Collection;
    public UIScrollView CatCollectionsView;
    public UIScrollView GreetingCollectionsView;
    public UIGrid CatCollections;
    public GameObject GreetingCollections;
    public GameObject CollectionItem_Cat;
    public GameObject CollectionItem_Greeting;

    private static CollectionUIViewController _instance;
    public static Action<int> OnPlayerCharacterSkinChange;
    public static Action<CollectionItem.CollectionType, int> OnCollectionViewUpdate;

    public static CollectionUIViewController sharedInstance()
    {
        return _instance;
    }
    
    void Awake()
    {
        if (_instance != null)
        {
            // A second instance destroys its own GameObject and returns, so the first one stays
            // the shared instance.
            Destroy(gameObject);
            return;
        }
        _instance = this;
    }

	// Use this for initialization
	void Start () {
        GenerateCollctionListUI(CollectionType.All);
	}

    public void ShowCollectionListUI()
    {
        GenerateCollctionListUI(CollectionType.Greetings);
        Camera_Collection.SetActive(true);
        GameController.sharedInstance().changeGameState(GameState.Collection);
    }

    public void CloseCollectionListUI()
    {
        Camera_Collection.SetActive(false);
        GameController.sharedInstance().changeGameState(GameState.Home);
    }

    void GenerateCollctionListUI(CollectionType type)
    {
        switch (type)
        {
            case CollectionType.Cat:
                // One item is made per status entry, locked cats included; the item id is i + 1,
                // so cats are numbered from 1.
                for (int i = 0; i < DataHelper.CharactersUnlockStatusList.Length; i++)
                {
                    bool unlockStatus = DataHelper.CharactersUnlockStatusList[i];
                    GameObject TmpCollectionItem = NGUITools.AddChild(CatCollections.gameObject, CollectionItem_Cat);
                    TmpCollectionItem.GetComponent<CollectionItem>().InitItem(CollectionItem.CollectionType.Cat, i + 1, unlockStatus);
                    TmpCollectionItem.GetComponent<UIDragScrollView>().scrollView = CatCollectionsView;
                    string indexNum = i.ToString();
                    // Pads the suffix to two digits: i = 3 gives "_03", i = 10 gives "_10". The
                    // suffix is the 0-based index, one less than the item id.
                    if (i < 10)
                    {
                        indexNum = "0" + indexNum;
                    }
                    TmpCollectionItem.name += "_" + indexNum;
                }
                CatCollections.Reposition();
                CatCollections.repositionNow = true;
                CatCollectionsView.UpdatePosition();
                break;

            case CollectionType.Greetings:
               // Passing true also finds inactive items, so every old greeting item is removed
               // before the rebuild.
               CollectionItem[] items = GreetingCollections.gameObject.GetComponentsInChildren<CollectionItem>(true);
                //remove all children
               foreach (CollectionItem item in items)
               {
                   GameObject.Destroy(item.gameObject);
               }

               // Counts only placed items, so skipped locked greetings leave no gap in the stack.
               int counter = 0;
               for (int i = 0; i < DataHelper.GreetingsUnlockStatusList.Length; i++)
                {
                    bool unlockStatus = DataHelper.GreetingsUnlockStatusList[i];
                    if (!unlockStatus) continue;

                    GameObject TmpCollectionItem = NGUITools.AddChild(GreetingCollections.gameObject, CollectionItem_Greeting);
                    // Greeting ids are the 0-based index i, unlike cat ids.
                    TmpCollectionItem.GetComponent<CollectionItem>().InitItem(CollectionItem.CollectionType.Greeting, i, unlockStatus);
                    TmpCollectionItem.GetComponent<UIDragScrollView>().scrollView = GreetingCollectionsView;
                    TmpCollectionItem.name += "_" + i;

                    // Items stack downward 460 units apart: the first at 0, the second at -460,
                    // the third at -920.
                    FastTransform.PositionY(TmpCollectionItem, -460 * counter, true);
                    counter += 1;
                }
                   
                break;
            case CollectionType.All:
                GenerateCollctionListUI(CollectionType.Cat);
                GenerateCollctionListUI(CollectionType.Greetings);
                    break;

        }
    }

    /// <summary>
    /// Private and separate from CollectionItem.CollectionType; All builds cats first, then
    /// greetings.
    /// </summary>
    enum CollectionType
    {
        All, Cat, Greetings
    }
}
