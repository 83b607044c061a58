/*
 * Builds a 9 by 9 grid of number cells at scene start. Each cell is one prefab instance, placed
 * around this object's centre with its size scaled to screen width, then its LevelItem is
 * initialized.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SudokuTable : MonoBehaviour
{
    public GameObject numberItemPrefab;

    private GameObject[] levelItemGameObjectArray;
    private LevelItem[] levelItemArray;
    private Vector2[] levelItemPositionArray;

    // Use this for initialization
    void Start()
    {
        int n = 9 * 9;
        levelItemGameObjectArray = new GameObject[n];
        levelItemArray = new LevelItem[n];
        levelItemPositionArray = new Vector2[n];

        int rows = 9;
        int columns = 9;
        // A screen width of 1080 gives 108-unit cells spaced 118.8 apart, leaving 10.8 between
        // neighbours.
        float padding = Screen.width * 0.1f;
        float paddingV = padding;
        float paddingH = padding * 1.1f;
        float height = paddingV * 1.1f;
        Vector2 itemSize = new Vector2(padding, paddingV);

        int index = 0;

        float offsetX = (rows % 2 == 0) ? 0.5f : 0;
        float offsetY = (columns % 2 == 0) ? 0.5f : 0;

        for (int i = 0; i < columns; i++)
        {
            for (int j = 0; j < rows; j++)
            {
                index = (i * rows) + j;
                levelItemGameObjectArray[index] = Global.InstantiatePrefab(numberItemPrefab, transform);

                // Both counts are odd, so both offsets are 0 and rows / 2 is 4. Column 0 then sits
                // four spacings right of centre, row 0 sits four above it, and index 40 lands at
                // the centre.
                levelItemPositionArray[index] = new Vector2((paddingH) * ((rows / 2) - j - offsetX), (height) * ((columns / 2) - i - offsetY));

                levelItemGameObjectArray[index].transform.localPosition = levelItemPositionArray[index];
                levelItemGameObjectArray[index].GetComponent<RectTransform>().sizeDelta = itemSize;

                levelItemArray[index] = levelItemGameObjectArray[index].GetComponent<LevelItem>();
                levelItemArray[index].init();
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
