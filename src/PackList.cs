/*
 * Builds a vertical, scrollable list with one entry per pack in the current world model and routes
 * a click on an entry to the levels panel or the unlock dialog. Init must run before UpdateItems
 * or OnItemClick, because it caches the world model and fills the arrays they read.
 */
using UnityEngine;
using UnityEngine.UI;

public class PackList : MonoBehaviour
{
    public LevelGrid levelGrid;
    public ScreenManager screenManager;
    public GameObject packItemPrefab;
    public GameObject parentGameObject;
    public Scrollbar scrollbar;
    public TextAsset packInfoTextAsset;
    private GameObject[] packItemGameObjectArray;
    private PackItem[] packItemArray;
    private Vector2[] packItemPositionArray;
    private float positionStep;
    private int numberOfItems;

    private WorldModel cwm;
    
    public void Init()
    {
        cwm = GameManager.Instance.CurrentWorldModel;
        numberOfItems = cwm.NumberOfPacks;
        packItemGameObjectArray = new GameObject[numberOfItems];
        packItemArray = new PackItem[numberOfItems];
        packItemPositionArray = new Vector2[numberOfItems];
        // Entries are 80% of the screen width and a fifth of that tall, so a 1000-pixel screen
        // gives 800 by 160.
        float w = Screen.width * 0.8f;
        float h = w * 0.2f;
        // The step is the row height plus a 10% gap, made negative so each later entry sits lower:
        // 160 gives -176.
        positionStep = h * 1.1f * -1;
        Vector2 size = new Vector2(w, h);
        for (int i = 0; i < numberOfItems; i++)
        {
            packItemGameObjectArray[i] = Global.InstantiatePrefab(packItemPrefab, parentGameObject.transform);
            // Entry centres start half a row below the top, so i=0 sits at -80 and i=1 at -256.
            packItemPositionArray[i] = new Vector2(0, h * 0.5f * -1 + positionStep * i);
            packItemGameObjectArray[i].transform.localPosition = packItemPositionArray[i];
            packItemGameObjectArray[i].GetComponent<RectTransform>().sizeDelta = size;
            packItemArray[i] = packItemGameObjectArray[i].GetComponent<PackItem>();
            packItemArray[i].Init(i);
        }
        // The content is as tall as its entries; positionStep is negative, so its sign is flipped.
        parentGameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(w, numberOfItems * -positionStep);
        parentGameObject.GetComponent<RectTransform>().localPosition = new Vector2(parentGameObject.GetComponent<RectTransform>().localPosition.x, numberOfItems * positionStep);
    }

    public void UpdateItems()
    {
        for (int i = 0; i < numberOfItems; i++)
        {
            packItemArray[i].UpdateItems();
        }
    }

    public void OnItemClick(int packNumber)
    {
        // CurrentPack is set before either branch runs, so whichever screen opens sees the clicked
        // pack.
        cwm.CurrentPack = packNumber;
        // A zero price opens the levels panel at once; a priced pack shows the unlock dialog until
        // it is unlocked.
        if (cwm.PackPriceArray[packNumber] != 0)
        {
            if (cwm.IsPackUnlocked(packNumber))
            {
                screenManager.ShowLevelsPanel();
            }
            else
            {
                screenManager.ShowUnlockPackDialog();
            }
        }
        else
        {
            screenManager.ShowLevelsPanel();
        }
    }

    public void OnValueChange()
    {
    }
}
