/*
 * Holds one world's pack catalogue and the player's stored progress. The constructor reads a text
 * resource with one line per pack and splits each line on '-' into title, description, level
 * count, price and a '/'-separated page-title list. It converts the title and description with
 * PersianMaker and drops their first character. Setting CurrentLevel loads that level's line from
 * the current pack's resource and fills a reused LevelModel. Progress, last pack and unlock flags
 * live in PlayerPrefs under keys prefixed with the world value, and these getters read PlayerPrefs
 * on each call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PersianSupportForSilverlight;

public class WorldModel{

	//references
	public GameManager.World world;
	
	//local data
	int numberOfPacks = 10;
	string[] packTitleArray;	
	string[] packDescriptionArray;
	int[] packNumberOfLevelsArray ;
	string[] packPageTitleArray;	
	int[] packPriceArray;

	private TextAsset packTextAsset;
	private string[] lineArray;
	private string[] tempArray;

	private int currentPack;
	private int currentLevel;
	private LevelModel currentLevelModel;

	private int lastActivePack;
	private int lastPack;
	private int lastLevel;

	private string mhKey = "mh2134";

	public WorldModel(GameManager.World w)
	{
		world = w;
		TextAsset worldTextAsset = Resources.Load<TextAsset>("T"); 
		string[] packArray = worldTextAsset.ToString().Split('\n');
		// The pack count follows the number of lines in the resource, replacing the initial 10.
		numberOfPacks = packArray.Length;

		
		PersianMaker pm = new PersianMaker();
		packTitleArray = new string[numberOfPacks];		
		packDescriptionArray = new string[numberOfPacks];
		packNumberOfLevelsArray = new int[numberOfPacks];
		packPriceArray = new int[numberOfPacks];
		packPageTitleArray= new string[numberOfPacks];
		string[] temp;
		for(int i=0;i<packArray.Length;i++){			
			temp = packArray[i].Split('-');
			packTitleArray[i] = pm.ToPersian(temp[0]).Substring(1);
			packDescriptionArray[i] = pm.ToPersian(temp[1]).Substring(1);
			packNumberOfLevelsArray[i] = int.Parse(temp[2]);
			packPriceArray[i] = int.Parse(temp[3]);
			packPageTitleArray[i]= temp[4];
		}
	}

	public int NumberOfPacks{
		get{ return numberOfPacks;}
	}

	public string[] PackTitleArray{
		get{return packTitleArray;}
	}

	public string[] PackDescriptionArray{
		get{return packDescriptionArray;}
	}

	public int[] PackNumberOfLevelsArray{
		get{return packNumberOfLevelsArray;}
	}	

	public string[] PackPageTitleArray{
		get{return packPageTitleArray;}
	}	

	public int[] PackPriceArray{
		get{return packPriceArray;}
	}

	public int CurrentPack{
		get{return currentPack;}
		set{currentPack = value;}
	}

	public int CurrentLevel{
		get{return currentLevel;}
		// CurrentPack must be set first because the pack file is chosen from it; an index equal to
		// the pack count maps to the last pack, and pack 3 loads the world's pack03. The level's
		// line is split on '-': field 0 holds the core answers, field 1 the letter selectors, and
		// an optional field 2 extra answers appended after the core ones. Example: 'a b-x y z-c'
		// gives answers a, b, c with two core words.
		set{
			currentLevel = value;
			int v = currentPack;
			if(v == numberOfPacks){
				v--;
			}
			packTextAsset = Resources.Load(world + "/pack"+v.ToString("00")) as TextAsset;
			string[] lineArray = packTextAsset.text.Split('\n');
			string line = lineArray [currentLevel];
			if(currentLevelModel == null){
				currentLevelModel = new LevelModel ();
			}
			tempArray = line.Split ('-');

			string[] coreWords = tempArray[0].Split (' ');

			currentLevelModel.NumberOfCoreWords = coreWords.Length;

			if(tempArray.Length == 2){
				currentLevelModel.AnswerArray = coreWords;
			}else{
				string[] extraWords = tempArray[2].Split (' ');
				string[] allWords = new string[coreWords.Length + extraWords.Length];
				coreWords.CopyTo (allWords, 0);
				extraWords.CopyTo (allWords,coreWords.Length);
				currentLevelModel.AnswerArray = allWords;
			}		
			currentLevelModel.LetterSelectorArray = tempArray[1].Split (' ');			
		}
	}
	public LevelModel CurrentLevelModel{get{return currentLevelModel;}}

	public int LastActivePack{
		get{lastActivePack = PlayerPrefs.GetInt(world+"-lastactivepack",0); return lastActivePack;}
		set {PlayerPrefs.SetInt(world+"-lastactivepack",value); lastActivePack = value;}
	}

	public int GetLastLevelForPack(int i){
		// Keys append the two-digit pack index, as in the world value followed by
		// -lastlevelinpack03; a pack with no stored value reads as 0.
		return PlayerPrefs.GetInt(world + "-lastlevelinpack" + i.ToString("00"), 0);
	}
	public void IncreaseLastLevelForPack(int i){
		PlayerPrefs.SetInt(world + "-lastlevelinpack" + i.ToString("00"),GetLastLevelForPack(i) + 1);
	}

	public int LastPack{
		get{lastPack = PlayerPrefs.GetInt(world+"-lastpack",0); return lastPack;}
		set {PlayerPrefs.SetInt(world+"-lastpack",value); lastPack = value;}
	}

	public int LastLevel{
		get{lastLevel = PlayerPrefs.GetInt(world+"-lastlevel",0); return lastLevel;}
		set {PlayerPrefs.SetInt(world+"-lastlevel",value); lastLevel = value;}
	}

	/// <summary>
	/// Returns true only when the mhKey-prefixed value and the world-prefixed unlock value agree
	/// and equal 1, and UnlockPack writes 1 to both. The mhKey entry carries no world prefix, so
	/// every world shares it.
	/// </summary>
	public bool IsPackUnlocked(int packNumber){
		if( PlayerPrefs.GetInt(mhKey+packNumber.ToString("00"),0) == PlayerPrefs.GetInt(world+"-unlockpack" + packNumber.ToString("00"),0)){
			return (PlayerPrefs.GetInt(world+"-unlockpack" + packNumber.ToString("00"),0) == 1);
		}
		return false;
	}
	public void UnlockPack(int packNumber){
		PlayerPrefs.SetInt(world+"-unlockpack" + packNumber.ToString("00"),1);
		PlayerPrefs.SetInt(mhKey+packNumber.ToString("00"),1);
	}	

}
