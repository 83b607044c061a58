/*
 * Builds a grid of answer slots from an array of strings and later reveals them one at a time.
 * Init sizes every slot from the screen width, places the slots four to a row centred on the
 * container, and leaves each one blank. ShowAnswer then fills slot i with its converted string.
 * The slot arrays share the input array's indices, so ShowAnswer needs Init to have run and i to
 * be in range.
 */
using UnityEngine;

public class AnswerContainer : MonoBehaviour
{
    public GameObject answerPrefab;

    private string[] answerStringArray;
    private int numberOfAnswers;
    private GameObject[] answerGameObjectArray;
    private Answer[] answerArray;
    private Vector2[] answerPositionArray;

    private float positionStepCol;
    private float positionStepRow;

    public void Init(string[] aa)
    {
        answerStringArray = aa;
        numberOfAnswers = answerStringArray.Length;

        answerGameObjectArray = new GameObject[numberOfAnswers];
        answerArray = new Answer[numberOfAnswers];
        answerPositionArray = new Vector2[numberOfAnswers];

        int numberOfCols = 4;
        // Rounds the row count up, so 6 answers give 2 rows and 9 give 3.
        int numberOfRows = (numberOfAnswers % numberOfCols == 0) ? (numberOfAnswers / numberOfCols) : ((numberOfAnswers / numberOfCols) + 1);

        int numberOfItemsInLastRow = numberOfAnswers % numberOfCols;

        float width = Screen.width * .22f;
        float height = width * .4f;


        // Both operands are integers, so the column step is a whole-pixel quotient.
        positionStepCol = Screen.width / (numberOfCols);
        positionStepRow = height * 1.1f;


        Vector2 size = new Vector2(width , height );

        int k = 0;

        float colOffset = (numberOfCols % 2 == 0) ? 0.5f : 0;
        float rowOffset = (numberOfRows % 2 == 0) ? 0.5f : 0;

        float lastRowOffset = (numberOfItemsInLastRow % 2 == 0) ? 0.5f : 0;//for empty spaces in last row

        for (int y = 0; y < numberOfRows; y++)
        {
            for (int x = 0; x < numberOfCols; x++)
            {
                k = y * numberOfCols + x;

                if (k == numberOfAnswers) break;

                answerGameObjectArray[k] = Global.InstantiatePrefab(answerPrefab, transform);

                // For example, with 6 answers the full first row gets x steps 1.5, 0.5, -0.5 and
                // -1.5, and the two-item last row gets 0.5 and -0.5. Index 0 sits rightmost, each
                // row is centred, and the rows sit at +0.5 and -0.5 row steps.
                if (y == numberOfRows - 1 && numberOfItemsInLastRow !=0)
                {
                    answerPositionArray[k] = new Vector2(positionStepCol * ((numberOfItemsInLastRow / 2) - x - lastRowOffset), positionStepRow * ((numberOfRows / 2) - y - rowOffset));
                }
                else 
                {
                    answerPositionArray[k] = new Vector2(positionStepCol * ((numberOfCols / 2) - x - colOffset), positionStepRow * ((numberOfRows / 2) - y - rowOffset));
                }

                answerGameObjectArray[k].transform.localPosition = answerPositionArray[k];

                answerGameObjectArray[k].GetComponent<RectTransform>().sizeDelta = size;

                answerArray[k] = answerGameObjectArray[k].GetComponent<Answer>();

                answerArray[k].SetText(string.Empty);
            }
        }
    }

    public void ShowAnswer(int i)
    {
        PersianSupportForSilverlight.PersianMaker persianMaker = new PersianSupportForSilverlight.PersianMaker();
        // Drops the first character of the converted string, as the finish panels also do.
        answerArray[i].SetText(persianMaker.ToPersian(answerStringArray[i]).Substring(1));
    }

    public void Finish()
    {
    }

    private void DestroyAllChildren()
    {
        foreach (GameObject answer in answerGameObjectArray)
        {
            Destroy(answer);
        }
    }
}
