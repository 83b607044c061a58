/*
 * Data holder for one level: its answer words, an integer count and one letter string per selector
 * column, all set and read through plain properties.
 */
using UnityEngine;

public class LevelModel {
	private string[] answerArray;
	private int numberOfCoreWords;
	private string[] letterSelectorArray;


	public string[] AnswerArray
	{
		get
		{
			return answerArray;
		}
		set
		{
			answerArray = value;
		}
	}

	public int NumberOfCoreWords
	{
		get
		{
			return numberOfCoreWords;
		}
		set
		{
			numberOfCoreWords = value;
		}
	}

	public string[] LetterSelectorArray
	{
		get
		{
			return letterSelectorArray;
		}
		set
		{
			letterSelectorArray = value;
		}
	}
}
