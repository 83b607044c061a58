/*
 * Shows a vertical reel of up to seven letter tiles for one position in a word; the current letter
 * sits at local y 0 and the other tiles stack a positionStep apart. UpdateItems loads the letters
 * and clears letterMapArray, where 1 marks a letter confirmed correct. Swipes, drags, the
 * CurrentLetterIndex setter and ScrollToLetter all end in SwipeUp or SwipeDown. These clamp the
 * index, animate every tile, and report the chosen letter to WordSelector under this reel's index.
 * Init must run before UpdateItems.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class LetterSelector : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public GameObject letterPrefab;

	private WordSelector wordSelector;
	private int index; 
	private int currentLetterIndex;
	private Color correctAnswerColor;
	private char[] letterLabelArray;
	private GameObject[] letterGameObjectArray;
	private Letter[] letterArray;
	private Vector2[] letterPositionArray;
	private float letterSize;
	private float positionStep;
	private Vector2 letterRectSize;
	private int maxNumberOfLetters;
	private int numberOfLetters;
	private int[] letterMapArray;
	private bool initialized = false;
	private int numberOfCorrectLetters;
	private int preIndex;
	private Vector2 beginPosition;
	private float currentYPosition;
	private float yDrag;
	private float yDragPre;
	private float yPositionPre;
	

	public void Init (WordSelector ws, int ii)
	{
		if (initialized)
			return;

		initialized = true;

		wordSelector = ws;
		index = ii;

		// Fixed pool of seven tiles; the lla passed to UpdateItems must hold no more than seven
		// chars.
		maxNumberOfLetters = 7;

		letterGameObjectArray = new GameObject[maxNumberOfLetters];
		letterArray = new Letter[maxNumberOfLetters];
		letterPositionArray = new Vector2[maxNumberOfLetters]; 
		letterMapArray = new int[maxNumberOfLetters];
		for (int i = 0; i < maxNumberOfLetters; i++)
		{
			letterGameObjectArray[i] = Global.InstantiatePrefab(letterPrefab, transform);
			letterGameObjectArray[i].SetActive(false);
			letterArray[i] = letterGameObjectArray[i].GetComponent<Letter>();
		}
	}
	
	

	/// <summary>
	/// Here the parameter index is the letter to centre; the field index, the reel's number, is
	/// left unchanged.
	/// </summary>
	public void UpdateItems (char[] lla, int index, float width, Color dc, Color cc)
	{
		letterLabelArray = lla;
		numberOfLetters = letterLabelArray.Length;
		correctAnswerColor = cc;
		
		for (int i = 0; i < numberOfLetters; i++)
		{
			letterMapArray[i] = 0;
		}
		
		letterSize = width * 0.97f;
		positionStep = letterSize * 1.03f;

		Vector2 letterRectSize = new Vector2(letterSize, letterSize);

		currentLetterIndex = index;

		for (int i = 0; i < numberOfLetters; i++)
		{
			letterGameObjectArray[i].SetActive(true);
			// The y value is step times (i minus index). For index 2 and step 10, tiles 0 to 3 sit
			// at -20, -10, 0 and 10.
			letterPositionArray[i] = new Vector2(0.0f, positionStep*i - index*positionStep);
			letterGameObjectArray[i].transform.localPosition = letterPositionArray[i];
			letterGameObjectArray[i].GetComponent<RectTransform>().sizeDelta = letterRectSize;
			letterArray[i].SetLetter(letterLabelArray[i]);
			letterArray[i].SetColor(dc);
		}

		for (int i = numberOfLetters; i < maxNumberOfLetters; i++)
		{
			letterGameObjectArray[i].SetActive(false);
		}
	}

	public char GetCurrentLetter ()
	{
		return letterLabelArray[currentLetterIndex];
	}

	public void AnswerIsCorrect ()
	{
		letterMapArray[currentLetterIndex] = 1;
		letterArray[currentLetterIndex].RunCorrectAnimation(correctAnswerColor);
	}	

	/// <summary>
	/// Only the first tile holding the letter decides the result; later duplicates are never
	/// checked.
	/// </summary>
	public bool IsCorrectLetter (char letter)
	{
		for(int i=0;i<numberOfLetters;i++)
		{
			if (letter == letterArray[i].GetLetter())
			{
				if (letterMapArray[i] == 1)
					return true;
				else
					return false;
			}
		}

		return false;
	}

	public int GetNumberOfCorrectLetters ()
	{
		numberOfCorrectLetters = 0;
		for (int i = 0; i < numberOfLetters; i++)
		{
			numberOfCorrectLetters += letterMapArray[i];
		}

		return numberOfCorrectLetters;
	}

	public void SwipeUp (int c)
	{
		preIndex = currentLetterIndex;
		// Clamped at 0, and c becomes the distance actually moved. For current 1 and c 3, the
		// index becomes 0, c becomes 1, and the tiles rise one step.
		currentLetterIndex = (currentLetterIndex - c < 0) ? 0 : currentLetterIndex - c;
		c = preIndex - currentLetterIndex;

		for(int i = 0; i < numberOfLetters; i++)
		{
			letterPositionArray[i] = new Vector2(0.0f, (letterPositionArray[i].y + c*positionStep));
			letterGameObjectArray[i].transform.DOLocalMove(letterPositionArray[i], 0.2f);
		}

		wordSelector.ChangeLetter(index, letterLabelArray[currentLetterIndex]);
	}

	public void SwipeDown (int c)
	{
		preIndex = currentLetterIndex;
		// Clamped at the last letter, and c becomes the distance actually moved.
		currentLetterIndex = ((currentLetterIndex + c) > (numberOfLetters-1)) ? (numberOfLetters-1) : (currentLetterIndex + c);
		c = currentLetterIndex - preIndex;

		for(int i = 0; i < numberOfLetters; i++)
		{
			letterPositionArray[i] = new Vector2(0.0f, (letterPositionArray[i].y - c*positionStep));
			letterGameObjectArray[i].transform.DOLocalMove(letterPositionArray[i], 0.2f);
		}

		wordSelector.ChangeLetter(index, letterLabelArray[currentLetterIndex]);
	}

	public int[] LetterMapArray {
		get {return letterMapArray;}
		set {letterMapArray = value;}
	}

	/// <summary>
	/// Setting goes through the swipes, so the value is clamped and animated. Setting the same
	/// value calls SwipeUp(0), which still reports the letter.
	/// </summary>
	public int CurrentLetterIndex {
		get {return currentLetterIndex;}
		set 
		{
			if (value > currentLetterIndex)
				SwipeDown(value - currentLetterIndex);
			else
				SwipeUp(currentLetterIndex - value);
		}
	}

	public void ScrollToLetter (char letter)
	{
		// If no tile matches, this stays 0 and the reel scrolls to the first letter.
		int index = 0;
		for (int i = 0; i < numberOfLetters; i++)
		{
			if (letter == letterArray[i].GetLetter())
			{
				index = i;
				break;
			}
		}

		if (index > currentLetterIndex)
			SwipeDown(index - currentLetterIndex);
		else
			SwipeUp(currentLetterIndex - index);
	}

	public void OnBeginDrag(PointerEventData eventData)
    {
        yPositionPre = eventData.position.y;
        yDragPre = 0f;
        yDrag = 0f;	

        beginPosition = eventData.position;
        currentYPosition = 0f;
    }

    public void OnDrag (PointerEventData eventData)
    {
    	yDragPre = eventData.position.y - yPositionPre;
        yPositionPre = eventData.position.y;

        for (int i = 0; i < numberOfLetters; i++)
        {
        	// Tiles follow the finger by each frame's delta, but letterPositionArray keeps the
        	// resting positions that OnEndDrag snaps back from.
        	letterGameObjectArray[i].transform.localPosition = new Vector2(letterGameObjectArray[i].transform.localPosition.x, letterGameObjectArray[i].transform.localPosition.y + yDragPre);
        }

    }

    public void OnEndDrag(PointerEventData eventData)
    {
        yDrag = eventData.position.y - beginPosition.y;

        // Total drag is rounded to whole steps. With step 100, a drag of +160 gives SwipeUp(2),
        // and -40 gives SwipeDown(0), which snaps back.
        if (yDrag > 0)
            SwipeUp((int)(yDrag/positionStep + 0.5f)); 
        else
            SwipeDown((int)((-yDrag)/positionStep + 0.5f));
    }
}
