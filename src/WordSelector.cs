using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs one level: lays out up to 9 letter columns, checks the shown row against the level's
/// answers, and tracks progress, time and the hint word.
/// </summary>
public class WordSelector : MonoBehaviour
{
    public ScreenManager screenManager;     // ScreenManager Script for managing interscene transitions
    public AnswerContainer answerContainer; // AnswerContainer Script containing answer string

    public HintWord hintWord;            // HintWord Script managing HintWord
    public FinishPanel finishPanel;      // FinishPanel Script managing FinishPanel

    public GameObject letterSelectorPrefab;        // Prefab for LetterSelector
    public RectTransform topShadowPanelRectTransform;       // Panel on top of letter selectors to create effect
    public RectTransform bottomShadowPanelRectTransform;    // Panel on bottom of letter selectors to create effect

    public Text userAnsewrText; // User Answer Text Label
    public Text progressText;   // Progress Percentage Text Label

    public Text titleText;      // Title text label

    public Color letterDefaultColor;    // Default Color for displaying regular letter
    public Color letterCorrectColor;    // Default Color for displaying correct letter (answer)

    public Text timerText;              // Timer text label

    private WorldModel cwm;             // Current world model

    private string[] letterSelectorStringArray;                 // String for each column of letters to be displayed and selected
    private GameObject[] letterSelectorGameObjectArray;         // Prefab of each colomn of letters
    private LetterSelector[] letterSelectorArray;               // Script controlling each column of letters
    private Vector2[] letterSelectorPositionArray;              // Local positions of each column of letters
    private float letterSelectorWidth;                          // Width of each column of letters
    private float positionStep;                                 // positionStep * (numberOfCols - 1) is distance between first column of letters and last column of letters
    private Vector2 letterSelectorRectSize;                     // Size of each column of letters
    private int[] letterSelectorInitialIndexArray;              // Initial index of each letter selector

    private int maxNumberOfCols;                                // Maximum number of columns
    private int numberOfCols;                                   // Current number of columns from the model

    private PersianSupportForSilverlight.PersianMaker persianMaker; // Converts Arabic String To Persian

    private string[] answerStringArray;                         // Array of all answers
    private char[] userAnswer;                                  // Current answer by user

    private int maxNumberOfAnswers;                             // Maximum nubmer of answers
    private int numberOfAnswers;                                // Current number of answers from the model
    private int numberOfCorrectAnswers;                         // Number of answers correctly answered by user

    private int[] answerMapArray;                               // Each answers point to this array to register wether it's correctly answered or not (to prevent multiple correct answer of the same answer)

    private int numberOfLetters;                                // Number of letters in list
    private int numberOfCorrectLetters;                         // Number of letters selected correctly by user

    private string hintWordString;                              // Current hint word string

    private float time;                                         // Timer variable
    private bool isRunning = false;                             // if set to true timer will run

    private bool initialized;                                   // Detects wether WordSelector script is initilaized or not

    private int rateDialogRoll;
    private string userAnswerString;                            // Current user answer string
    private bool isWrong;                                       // true if current user answer is not a new correct answer
    private bool isHintWordSelected;                            // true if current hint word is already selected
    private int hintStartIndex;                                 // Random start index for choosing hint word
    private bool isHintWordFound;                               // true if a hint word is found

    void Update()
    {
        // Finish clears isRunning, which freezes the timer and stops the back key from being
        // handled here.
        if (isRunning)
        {
            // Update timer every frame if it's running
            timerText.text = time.ToString("00.0");
            time += Time.deltaTime;

            // Listen for back button inside WordSelector
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnBackButtonClicked();
            }
        }
    }

    /// <summary>
    /// Initializes WordSelector
    /// </summary>
    public void Init()
    {
        // Runs only once, so the 9 column objects are created once and reused by every level.
        if (initialized)
        {
            return;
        }
        initialized = true;

        persianMaker = new PersianSupportForSilverlight.PersianMaker();
        cwm = GameManager.Instance.CurrentWorldModel;

        #region ANSWER ARRAY INIT
        // A level may have at most 20 answers. This array is indexed by answer number and never
        // grows.
        maxNumberOfAnswers = 20;
        answerMapArray = new int[maxNumberOfAnswers];
        for (int i = 0; i < maxNumberOfAnswers; i++)
        {
            answerMapArray[i] = 0;
        }
        #endregion
        #region LETTER SELECTOR INIT
        // A level may have at most 9 columns. All per-column arrays, including userAnswer, are
        // sized to this.
        maxNumberOfCols = 9;
        userAnswer = new char[maxNumberOfCols];

        letterSelectorGameObjectArray = new GameObject[maxNumberOfCols];
        letterSelectorArray = new LetterSelector[maxNumberOfCols];
        letterSelectorPositionArray = new Vector2[maxNumberOfCols];
        letterSelectorInitialIndexArray = new int[maxNumberOfCols];

        for (int i = 0; i < maxNumberOfCols; i++)
        {
            // All 9 columns are created up front and hidden. UpdateItems shows only as many as the
            // level uses.
            letterSelectorGameObjectArray[i] = Global.InstantiatePrefab(letterSelectorPrefab, transform);
            letterSelectorGameObjectArray[i].SetActive(false);
            letterSelectorArray[i] = letterSelectorGameObjectArray[i].GetComponent<LetterSelector>();
            // Each column keeps its index, so ChangeLetter can write the matching slot of
            // userAnswer.
            letterSelectorArray[i].Init(this, i);
        }
        #endregion

        hintWord.Init(maxNumberOfCols);
    }


    /// <summary>
    /// Updates items from current level model
    /// </summary>
    public void UpdateItems()
    {
        #region TIMER INIT
        time = 0;
        timerText.text = time.ToString("00.0");
        isRunning = true;
        #endregion


        // The first level of a pack logs a pack start. Level indexes ending in 5 (5, 15, 25) log a
        // level start. "00" pads the numbers, so pack 3 gives "StartPack03".
        if (cwm.CurrentLevel == 0)
        {
            Amplitude.Instance.logEvent("StartPack" + cwm.CurrentPack.ToString("00"));
        }
        else if (cwm.CurrentLevel % 10 == 5)
        {
            Amplitude.Instance.logEvent("StartLevel" + cwm.CurrentLevel.ToString("00") + "OfPack" + cwm.CurrentPack.ToString("00"));
        }

        // rateDialogRoll is 0 to 999. Before any Rate call, the dialog can appear on level indexes
        // 3, 8, 13 and so on, with an even roll (half the time). After a Rate call it can appear
        // only on level index 8, with rateDialogRoll % 8 == 0 (125 of 1000 values).
        rateDialogRoll = Random.Range(0, 1000);
        if (PlayerPrefs.GetInt("RateCall") == 0)
        {
            if ((cwm.CurrentLevel % 5 == 3) && (rateDialogRoll % 2 == 0))
            {
                Amplitude.Instance.logEvent("ShowRateDialogInLevel");
                screenManager.ShowRateDialog();
            }
        }
        else
        {
            if ((cwm.CurrentLevel == 8) && (rateDialogRoll % 8 == 0))
            {
                Amplitude.Instance.logEvent("ShowRateDialogInLevel");
                screenManager.ShowRateDialog();
            }
        }

        // The level number is shown 1-based. The first character of ToPersian's output is dropped,
        // as in UpdateUserAnswerText.
        titleText.text = cwm.PackNumberOfLevelsArray[cwm.CurrentPack] + (persianMaker.ToPersian(" از ")).Substring(1) + (cwm.CurrentLevel + 1).ToString() + " - " + cwm.PackTitleArray[cwm.CurrentPack];


        numberOfCorrectLetters = 0;                                             // Cancel previous correct letters
        answerStringArray = cwm.CurrentLevelModel.AnswerArray;                  // Load new Answer Array
        numberOfAnswers = answerStringArray.Length;                             // Number of new Answer Array
        numberOfCorrectAnswers = 0;                                             // Number of correctly answered
        numberOfLetters = 0;                                                    // Number of letters in list
        // Only the entries for this level's answers are cleared, because only those are read
        // later.
        for (int i = 0; i < numberOfAnswers; i++)
        {
            answerMapArray[i] = 0;
        }
        letterSelectorStringArray = cwm.CurrentLevelModel.LetterSelectorArray;  // Load new Letter Selector Array
        numberOfCols = letterSelectorStringArray.Length;                        // Number of new Letter Selectors

        #region INIT LETTER INDEX ARRAY
        // Each column starts at its middle letter (length 5 or 4 gives index 2). If that row
        // already spells an answer, one column is turned one letter per pass. Columns are taken in
        // turn from index 3 % numberOfCols. noAnswerMatched is never set back to true, so after the
        // first match all 20 passes run. Each pass that still spells an answer turns one more column.
        bool noAnswerMatched = true;
        int index = 2;

        for (int i = 0; i < numberOfCols; i++)
        {
            letterSelectorInitialIndexArray[i] = (int)(letterSelectorStringArray[i].Length * 0.5f);
        }

        for (int i = 0; i < 20; i++)
        {

            string word = string.Empty;
            for (int j = 0; j < numberOfCols; j++)
            {
                word += letterSelectorStringArray[j][letterSelectorInitialIndexArray[j]];
            }

            for (int j = 0; j < answerStringArray.Length; j++)
            {
                if (answerStringArray[j].Equals(word))
                {
                    noAnswerMatched = false;
                    index = (index + 1) % numberOfCols;
                    letterSelectorInitialIndexArray[index] = (letterSelectorInitialIndexArray[index] + 1) % letterSelectorStringArray[index].Length;
                }
            }
            if (noAnswerMatched)
            {
                break;
            }
        }
        #endregion

        #region SET LETTER SELECTORS POSITIONS
        // Width shrinks with the square root of the column count. Example: 1080 px wide with 4
        // columns gives 1080 / 2 * 0.3 = 162.
        float letterSelectorWidth = (Screen.width / Mathf.Sqrt(numberOfCols)) * 0.3f;
        positionStep = letterSelectorWidth;
        letterSelectorRectSize = new Vector2(letterSelectorWidth, Screen.height * 0.7f);

        // Each shadow panel is (H - step) / 2 high and centred at ±((H - step) / 4 + step / 2).
        // This leaves a clear band exactly one column width high at the centre. Example: H = 1920,
        // step = 162 gives panels 879 high at ±520.5.
        float actualHeight = ((Screen.height - positionStep) * 0.25f) + (positionStep * 0.5f);

        topShadowPanelRectTransform.localPosition = new Vector2(0, actualHeight);
        topShadowPanelRectTransform.sizeDelta = new Vector2(0, (Screen.height - positionStep) / 2.0f);
        bottomShadowPanelRectTransform.localPosition = new Vector2(0, -actualHeight);
        bottomShadowPanelRectTransform.sizeDelta = new Vector2(0, (Screen.height - positionStep) / 2.0f);

        // Columns are centred on x = 0, and column 0 is on the right. With 5 columns the offsets
        // are 2, 1, 0, -1, -2 steps. With 4 they are 1.5, 0.5, -0.5, -1.5, since numberOfCols / 2
        // is integer division.
        float offset = numberOfCols % 2 == 0 ? 0.5f : 0;
        for (int i = 0; i < numberOfCols; i++)
        {
            letterSelectorGameObjectArray[i].SetActive(true);
            letterSelectorPositionArray[i] = new Vector2(positionStep * (numberOfCols / 2 - offset - i), 0);
            letterSelectorGameObjectArray[i].transform.localPosition = letterSelectorPositionArray[i];
            letterSelectorGameObjectArray[i].GetComponent<RectTransform>().sizeDelta = letterSelectorRectSize;

            // The total letter count is the denominator of the progress percentage.
            numberOfLetters += letterSelectorStringArray[i].Length;                                                         // Counting total number of letters in letter selectors

            letterSelectorArray[i].UpdateItems(letterSelectorStringArray[i].ToCharArray(), letterSelectorInitialIndexArray[i], letterSelectorWidth, letterDefaultColor, letterCorrectColor);
            // userAnswer is seeded from each column after its UpdateItems, so the first check sees
            // the starting row.
            userAnswer[i] = letterSelectorArray[i].GetCurrentLetter();
        }
        #endregion

        // Columns left over from a level with more columns are hidden.
        for (int i = numberOfCols; i < maxNumberOfCols; i++)
        {
            letterSelectorGameObjectArray[i].SetActive(false);
        }

        progressText.text = "0%";

        // This also checks the starting row against the answers and plays the select sound if it
        // spells none.
        UpdateUserAnswerText();

        hintWord.UpdateItems(numberOfCols, letterSelectorWidth);
        ChangeHintWord();
    }
    public void updateCoin()
    {

        hintWord.updateCoin();
    }

    /// <summary>
    /// Change each letter of the list separently
    /// </summary>
    /// <param name="index">index of LetterSelector (column) that has changed</param>
    /// <param name="letter">new letter selected in that column</param>
    public void ChangeLetter(int index, char letter)
    {
        userAnswer[index] = letter;

        UpdateUserAnswerText();
    }

    /// <summary>
    /// Update user answered text label
    /// </summary>
    private void UpdateUserAnswerText()
    {
        userAnswerString = ConvertArrayToString(userAnswer);
        userAnsewrText.text = (persianMaker.ToPersian(userAnswerString)).Substring(1);

        // Re-spelling an answer that was already found counts as wrong, because its map entry is
        // 1.
        isWrong = true;  // Prediction is wrong, unless predicted correctly in the following cycles

        for (int i = 0; i < answerStringArray.Length; i++)
        {
            if (answerStringArray[i].Equals(userAnswerString))         // Check for correct answer
            {
                // 0 means not yet found and 1 means found. FinishPanel receives this map as is.
                if (answerMapArray[i] == 0)
                {
                    isWrong = false;                                                                                // if sucsessfully predicted change isWrong to false
                    AnswerIsCorrect();                                                                              // Disabling inputs on letter selectors

                    answerMapArray[i] = 1;                                                                          // Point to the correct answer to prevent double detection
                    numberOfCorrectAnswers++;                                                                       // increase number of correct words predicted

                    // Progress counts correct letters, not found words, and is summed again over
                    // the visible columns each time.
                    numberOfCorrectLetters = 0;
                    for (int j = 0; j < numberOfCols; j++)
                    {
                        numberOfCorrectLetters += letterSelectorArray[j].GetNumberOfCorrectLetters();        // increase number of correct letters predicted
                    }

                    // Example: 7 of 30 letters gives 23.33, shown as "23%".
                    progressText.text = (((numberOfCorrectLetters * 100f) / numberOfLetters)).ToString("###") + "%";// update progress text label

                    // The level ends when every letter in every column is correct, not when every
                    // answer is found.
                    if (numberOfCorrectLetters == numberOfLetters)
                    {
                        GameManager.Instance.AudioManager.PlayFinishLevelAudio();
                        Finish();
                    }
                    else
                    {
                        GameManager.Instance.AudioManager.PlayCorrectAnswerAudio();
                        UpdateHintWord();
                    }
                    // At most one answer is registered per letter change.
                    break;
                }
            }
        }

        if (isWrong)
        {
            GameManager.Instance.AudioManager.PlaySelectAnswerAudio();
        }
    }

    /// <summary>
    /// Disable inputs on letter selectors and flash a correct color
    /// </summary>
    private void AnswerIsCorrect()
    {
        for (int i = 0; i < numberOfCols; i++)
        {
            letterSelectorArray[i].AnswerIsCorrect();
        }
    }

    /// <summary>
    /// Converts char array to string
    /// </summary>
    /// <param name="array">char array</param>
    /// <returns>converted user answer string</returns>
    private string ConvertArrayToString(char[] array)
    {
        string word = string.Empty;
        // Only the first numberOfCols characters are used, so slots left from a wider level are
        // ignored.
        for (int i = 0; i < numberOfCols; i++)
        {
            word += array[i];
        }
        return word;
    }

    /// <summary>
    /// Finish level
    /// </summary>
    private void Finish()
    {
        isRunning = false;
        finishPanel.UpdateItems(answerStringArray, answerMapArray);                                             // Passing all answers to FinishPanel script
        screenManager.ShowFinishPanel();                                                                        // Switching active panel to FinishPanel
    }

    /// <summary>
    /// if current hint word is predicted, new word will be selected to show to user
    /// </summary>
    private void UpdateHintWord()
    {
        // The hint changes only once every one of its letters is marked correct in its column.
        isHintWordSelected = IsWordSelected(hintWordString);
        if (isHintWordSelected)
        {
            hintWord.Clear();
            ChangeHintWord();
        }
    }

    /// <summary>
    /// Detects wether input word is selected by user or not
    /// </summary>
    /// <param name="word">string to be evaluated</param>
    /// <returns>true if it's correct answer</returns>
    private bool IsWordSelected(string word)
    {
        // word must have at least numberOfCols characters. Each column is asked whether that
        // letter is correct, not whether it is currently shown.
        for (int i = 0; i < numberOfCols; i++)
        {
            if (!letterSelectorArray[i].IsCorrectLetter(word[i]))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Select new word for hint if possible
    /// </summary>
    public void ChangeHintWord()
    {
        isHintWordFound = false;
        // The walk starts at a random answer and wraps round once, picking the first answer not
        // fully found. With 4 answers and hintStartIndex = 2 it checks 2, 3, 0, 1. If all are found
        // the hint is set empty.
        hintStartIndex = Random.Range(0, numberOfAnswers);
        for (int i = hintStartIndex; i < hintStartIndex + numberOfAnswers; i++)
        {
            if (!IsWordSelected(answerStringArray[i % numberOfAnswers]))
            {
                isHintWordFound = true;
                hintWordString = answerStringArray[i % numberOfAnswers];
                break;
            }
        }

        if (isHintWordFound)
        {
            hintWord.SetHintWord(hintWordString);
        }
        else
        {
            hintWord.SetHintWord(string.Empty);
        }
    }

    /// <summary>
    /// Scroll all letter selectors to input word
    /// </summary>
    /// <param name="word">word to be scrolled to</param>
    public void ScrollToWord(char[] word)
    {
        Debug.Log("Scroll to word");
        for (int i = 0; i < numberOfCols; i++)
        {
            // word must have at least numberOfCols characters.
            letterSelectorArray[i].ScrollToLetter(word[i]);
        }
    }

    public void ShareScreenShot()
    {
        StartCoroutine(Global.ShareImage());
    }

    public int GetTime()
    {
        // Mathf.RoundToInt rounds halves to even: 12.5 gives 12 and 13.5 gives 14.
        return Mathf.RoundToInt(time);
    }

    /// <summary>
    /// Save game state
    /// </summary>
    public void SaveState()
    {

    }

    /// <summary>
    /// Load game state
    /// </summary>
    public void LoadState()
    {

    }

    /// <summary>
    /// Script for back button
    /// </summary>
    public void OnBackButtonClicked()
    {
        screenManager.BackFromGamePanel();
    }
}
