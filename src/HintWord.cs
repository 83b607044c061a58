/*
 * Shows a hint row for the current word that can reveal it one letter at a time or all at once,
 * paying with coins held by GameManager, and manages a rewarded-ad button that earns more coins.
 * Init must run once first to build a pool of letter slots. UpdateItems then lays out and prices
 * each puzzle, and SetHintWord supplies the word that ShowLetter and ShowWord read. When coins run
 * short, both reveals bring in or bounce the shop button instead of revealing anything. Ad state
 * lives in the static fields available and ad, which RequestAd's callbacks and ShowAd set; a
 * rewarded view pays out through AddCoin's counting animation.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using PersianSupportForSilverlight;

public class HintWord : MonoBehaviour
{
	public ScreenManager screenManager;
	public GameObject letterPrefab;
	public WordSelector wordSelector;
	public GameObject hintPanel;
	public Text coinText;
	public GameObject showHintPanelButton;
	public GameObject showShopPanelButton;
	public GameObject showLetterButton;
	public GameObject showWordButton;
	public GameObject hintPanelArrow;
	public Text hintWordCoinText;
	public Text hintLetterCoinText;
	public Color letterColor;
	/// <summary>
	/// Shared by every HintWord. RequestAd's available callback sets it true, and the expiring
	/// callback and ShowAd set it false; UpdateItems reads it to decide whether to show the ad
	/// button or request a new ad.
	/// </summary>
	public static bool available = false;
	public GameObject adButton;

	private GameManager gm;
	private PersianMaker persianMaker;
	private GameObject[] letterGameObjectArray;
	private Letter[] letterArray;
	private Vector2[] letterPositionArray;
	private float letterWidth;
	private float letterSize;
	private float positionStep;
	private Vector2 letterRectSize;
	private int maxNumberOfLetters;
	private int numberOfLetters;
	private bool initialized = false;
	private bool isVisible = false;
	private bool isShopButtonVisible = false;
	private bool isAdButtonVisible = false;
	private Vector2 hintPanelInitialLocalPosition; 
	private int hintWordCoin;
	/// <summary>
	/// Slot of the next letter ShowLetter reveals; SetHintWord and a finished reveal set it back to
	/// 0.
	/// </summary>
	private int index; 
	private char[] word;
	/// <summary>
	/// Balance shown on the label during AddCoin's count-up, kept apart from the stored balance in
	/// GameManager.
	/// </summary>
	private int coin = 1;
	private int coinStepAmount = 1;

	public static TapsellSDK.TapsellAd ad = null;
	private bool isInShopPanel = false;

	/// <summary>
	/// Only the first call does anything. mnol fixes the pool size, so UpdateItems must never ask
	/// for more letters than that. It ends with ShowHideHintPanel while isVisible is false, so the
	/// panel is activated and slid into view.
	/// </summary>
	public void Init (int mnol)
	{
		if (initialized)
			return;

		initialized = true;

		gm = GameManager.Instance;

        persianMaker = new PersianMaker();

		hintLetterCoinText.text = gm.HintLetterCoin.ToString();

		maxNumberOfLetters = mnol;

		letterGameObjectArray = new GameObject[maxNumberOfLetters];
		letterArray = new Letter[maxNumberOfLetters];
		letterPositionArray = new Vector2[maxNumberOfLetters]; 
		
		for (int i = 0; i < maxNumberOfLetters; i++)
		{
			letterGameObjectArray[i] = Global.InstantiatePrefab(letterPrefab, transform);
			letterGameObjectArray[i].SetActive(false);
			letterArray[i] = letterGameObjectArray[i].GetComponent<Letter>();
			letterArray[i].SetColor(letterColor);
		}

		hintPanelInitialLocalPosition = new Vector2(0.0f, -0.6f*Screen.height);
		hintPanel.SetActive(false);
		hintPanel.transform.localPosition = hintPanelInitialLocalPosition;

		isShopButtonVisible = false;
		ShowHideHintPanel();		
	}

	/// <summary>
	/// Call this for each puzzle after Init: it shows nol slots sized from width, blanks them,
	/// reprices the word hint, and refreshes the coin label and the ad button.
	/// </summary>
	public void UpdateItems (int nol, float width)
	{
		numberOfLetters = nol;

		letterSize = width * 0.99f;
		positionStep = letterSize * 1.02f;

		Vector2 letterRectSize = new Vector2(letterSize, letterSize);
		// An odd count puts the middle slot at x 0, and an even count shifts the row by half a
		// step so it stays centred.
		float offset = ((numberOfLetters%2) == 0) ? 0.5f : 0.0f;

		for (int i = 0; i < numberOfLetters; i++)
		{
			letterGameObjectArray[i].SetActive(true);
			// Slot 0 is rightmost. For 4 letters (offset 0.5) the x values are 1.5, 0.5, -0.5 and
			// -1.5 steps; for 3 letters they are 1, 0 and -1.
			letterPositionArray[i] = new Vector2(positionStep*((numberOfLetters/2) - offset - i), 0.0f);
			letterGameObjectArray[i].transform.localPosition = letterPositionArray[i];
			letterGameObjectArray[i].GetComponent<RectTransform>().sizeDelta = letterRectSize;
			letterArray[i].SetLetter(' ');
		}

		for (int i = numberOfLetters; i < maxNumberOfLetters; i++)
		{
			letterGameObjectArray[i].SetActive(false);
		}

		// The whole word costs one letter less than revealing every letter: with HintLetterCoin 10
		// and 5 letters it costs 40.
		hintWordCoin = gm.HintLetterCoin*(numberOfLetters-1);

		hintWordCoinText.text = (hintWordCoin).ToString();

		coinText.text = gm.GetCoin().ToString();

		// If no ad is ready, the button slides off to the right and a new request is made;
		// RequestAd's available callback slides it back in.
		if(available)
		{
			ShowMessage("available ad");
			if(!isAdButtonVisible)
			{   
				isAdButtonVisible = true;
				adButton.transform.DOMoveX(0.85f*Screen.width, 0.2f);
			}
		}
		else
		{
			ShowMessage("not available ad");
			if(isAdButtonVisible)
			{  
				isAdButtonVisible = false;
				adButton.transform.DOMoveX(1.15f*Screen.width, 0.2f);
			}
			RequestAd(GameManager.GAME_ZONE_ID,false);
			
		}
	}

	/// <summary>
	/// An empty string hides both reveal buttons. Otherwise the word is stored and reveals restart
	/// at its first char. ShowWord reads one char per visible slot, so the word must be at least
	/// that long.
	/// </summary>
	public void SetHintWord (string w)
	{
		if(w == string.Empty)
		{
			Debug.Log("No Hint Word");
			showLetterButton.SetActive(false);
			showWordButton.SetActive(false);
		}
		else
		{
			Debug.Log("New Hint Word");
            showLetterButton.SetActive(true);
            showWordButton.SetActive(true);

            index = 0;
            word = w.ToCharArray();
		}		
	}

	public void ShowLetter ()
	{
		// With too few coins, the first tap slides the shop button in and later taps bounce it up
		// and back twice; nothing is revealed or charged.
		if(gm.GetCoin() < gm.HintLetterCoin) 
		{
			if(isShopButtonVisible)
			{
				Sequence seq = DOTween.Sequence();
				seq.Append(showShopPanelButton.transform.DOMoveY(0.24f*Screen.height, 0.09f));
				seq.Append(showShopPanelButton.transform.DOMoveY(0.22f*Screen.height, 0.09f));
				seq.Append(showShopPanelButton.transform.DOMoveY(0.22f*Screen.height, 0.04f));
				seq.SetLoops(2);
			}
			else
			{   
				isShopButtonVisible = true;
				showShopPanelButton.transform.DOMoveX(0.85f*Screen.width, 0.2f);
			}
			return;
		}

		if(index < numberOfLetters)
		{
			letterArray[index].SetLetter(word[index]);
			index++;

			// Once the last letter is out, the selectors scroll to the word, WordSelector picks
			// the next hint word, and the count restarts.
			if (index == word.Length)
			{
				wordSelector.ScrollToWord(word);
				index = 0;
				wordSelector.ChangeHintWord();
			}
		}

		gm.SubtractCoin(gm.HintLetterCoin);
		coinText.text = gm.GetCoin().ToString();		
	}

	public void ShowWord ()
	{
		if(gm.GetCoin() < hintWordCoin) 
		{
			if (isShopButtonVisible)
			{
				Sequence seq = DOTween.Sequence();
				seq.Append(showShopPanelButton.transform.DOMoveY(0.24f*Screen.height, 0.09f));
				seq.Append(showShopPanelButton.transform.DOMoveY(0.22f*Screen.height, 0.09f));
				seq.Append(showShopPanelButton.transform.DOMoveY(0.22f*Screen.height, 0.04f));
				seq.SetLoops(2);
			}
			else
			{   
				isShopButtonVisible = true;
				showShopPanelButton.transform.DOMoveX(0.85f*Screen.width, 0.2f);
			}
			return;
		}
	
		// Fills every visible slot at once and charges hintWordCoin; index is left as it was.
		for (int i = 0; i < numberOfLetters; i++)
		{
			letterArray[i].SetLetter(word[i]);
		}

		wordSelector.ScrollToWord(word);

		gm.SubtractCoin(hintWordCoin);
		coinText.text = gm.GetCoin().ToString();
	}

	/// <summary>
	/// Blanks only the visible slots; the stored word and index stay, so later reveals continue
	/// where they were.
	/// </summary>
	public void Clear ()
	{
		for (int i = 0; i < numberOfLetters; i++)
		{
			letterArray[i].SetLetter(' ');
		}
	}

	public void updateCoin()
	{
		coinText.text = gm.GetCoin().ToString();
	}

	/// <summary>
	/// Toggles on isVisible. Hiding moves the panel and its button down and turns the arrow back to
	/// 0 degrees; showing moves them up and turns it to 180. If the shop button is in use, it
	/// follows the panel off and on screen.
	/// </summary>
	public void ShowHideHintPanel ()
	{
		if (isVisible)
		{
			isVisible = false;
			Sequence seq = DOTween.Sequence();
			seq.Append(hintPanel.transform.DOMoveY(-0.1f*Screen.height, 0.2f));
			seq.Join(showHintPanelButton.transform.DOMoveY(0.05f*Screen.height, 0.2f));
			seq.Join(hintPanelArrow.transform.DORotate(new Vector3(0,0,0), 0.2f));
			if (isShopButtonVisible)
				showShopPanelButton.transform.DOMoveX(1.15f*Screen.width, 0.2f);
		}
		else
		{
			
			isVisible = true;
			hintPanel.SetActive(true);
			Sequence seq = DOTween.Sequence();
			seq.Append(hintPanel.transform.DOMoveY(0.1f*Screen.height, 0.2f));
			seq.Join(showHintPanelButton.transform.DOMoveY(0.22f*Screen.height, 0.2f));
			seq.Join(hintPanelArrow.transform.DORotate(new Vector3(0,0,180), 0.2f));
			if (isShopButtonVisible)
				showShopPanelButton.transform.DOMoveX(0.85f*Screen.width, 0.2f);
		}
	}

	public void ShowShopPanel ()
	{
        screenManager.ShowShopPanelInGameScreen();
	}

	/// <summary>
	/// The callbacks handle, in the order their logs name them: ad available, no ad, error, no
	/// network and expiring. Only the first and last change state. An expiring ad clears the static
	/// ad, hides the button and is requested again with cached true.
	/// </summary>
	private void RequestAd(string zone, bool cached)
	{
		ShowMessage("request ad");

		TapsellSDK.Tapsell.requestAd(zone, cached, 
	    (TapsellSDK.TapsellAd result) => {
	    	ShowMessage("onAdAvailable");
	        Debug.Log("Action: onAdAvailable");
	        available = true;
	        ad = result;
	        adButton.transform.DOMoveX(0.85f*Screen.width, 0.2f);
            isAdButtonVisible = true;
	    }
	    ,
	    (string zoneId) => { 
	        Debug.Log("No Ad Available");
	    }
	    ,
	    (TapsellSDK.TapsellError error) => {
	    	ShowMessage(error.error);
	        Debug.Log(error.error);
	    }
	    , 
	    (string zoneId) => {
	    	ShowMessage("No Network");
	        Debug.Log("No Network");
	    }
	    ,  
	   (TapsellSDK.TapsellAd result ) => {
	   		ShowMessage("Expiring");
	       Debug.Log("Expiring"); 
	       available = false;
	       ad = null;
	       adButton.transform.DOMoveX(1.15f*Screen.width, 0.2f);
	       isAdButtonVisible = false;
	       RequestAd(result.zoneId, true);
	   }
	   );
	}

	public void ShowAd()
	{
		// Stays false from here until RequestAd's callback reports a new ad.
		available = false;
		var showOptions = new TapsellSDK.TapsellShowOptions();
        showOptions.backDisabled = false;
        showOptions.immersiveMode = false;
        showOptions.rotationMode = TapsellSDK.TapsellShowOptions.ROTATION_LOCKED_PORTRAIT;
        showOptions.showDialog = true;
        TapsellSDK.Tapsell.showAd(ad, showOptions);

        // The listener is set after each showAd. The shown ad is used up however it ended, so the
        // button goes and a new ad is requested; coins follow only when it finished and rewarded.
        TapsellSDK.Tapsell.setRewardListener((TapsellSDK.TapsellAdFinishedResult result) => {
            adButton.transform.DOMoveX(1.15f*Screen.width, 0.2f);
            isAdButtonVisible = false;
            if (result.completed && result.rewarded) {
                AddCoin(gm.CoinForAd, 5);
                gm.IncreaseTotalAdCount();

            }
            RequestAd(result.zoneId, false);
        });
	}

	public static void ShowMessage(string s)
	{
		Debug.Log("=============================>> "+s);
	}

	/// <summary>
	/// amount must divide evenly by loops; otherwise an error is logged and no coins are added.
	/// </summary>
	public void AddCoin (int amount, int loops)
	{
		coinStepAmount = amount/loops;

		if (amount%loops != 0)
		{
			Debug.LogError("ADD COIN - amount and loops are not true");
			return;
		}

		// The old balance is read before GameManager adds the amount, so the label counts up from
		// it while the stored total is already final.
		coin = gm.GetCoin();
		gm.AddCoin(amount);

		Sequence seq = DOTween.Sequence();
		// Yoyo with loops*2 runs each grow step and its shrink; the callback runs on the grow
		// only, so 25 over 5 loops shows +5 five times and ends at the saved total.
		seq.SetLoops(loops * 2, LoopType.Yoyo);
		seq.Append(coinText.transform.DOScale(1.1f, 0.07f));
		seq.AppendCallback(() => {coin += coinStepAmount; coinText.text = coin.ToString();});
	}

}
