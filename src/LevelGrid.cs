/*
 * Shows the current pack's levels as pages of square buttons that slide sideways. Init builds a
 * fixed pool of level buttons once, and it must run before UpdateItems or UpdateLastLevel.
 * UpdateItems reads the pack's title, level count and '/'-separated page titles from the world
 * model, and picks a grid shape from levels per page. It then places every button, offsetting each
 * page by one screen width, and opens the page holding the player's last level. Only the shown
 * page's buttons stay active, and the page buttons swap pages while the whole grid tweens
 * horizontally.
 */
using System;
using UnityEngine;
using PersianSupportForSilverlight;
using DG.Tweening;

using UnityEngine.UI;
public class LevelGrid : MonoBehaviour {

	//references
	public ScreenManager screenManager;	
	public GameObject blackPanel;
	public GameObject levelItemPrefab;
	public Text titleText;
	public Text descriptionText;
	public Text pageTitleText;
	public GameObject pagePanelGO;
	public Text pageNumberText;
	public GameObject prevPageGo;
	public GameObject nextPageGo;


	//local
	int maxNumberOfLevels = 80;

	/// <summary>
	/// Pool shared by all packs; for a pack, pages times rows times columns must not exceed
	/// maxNumberOfLevels, because every index up to that product is laid out.
	/// </summary>
	GameObject[] levelItemGameObjectArray;
	LevelItem[] levelItemArray;
	Vector2[] levelItemPositionArray;	

	//level info
	int lastLevel;
	int numberOfLevels;
	int currentPack;
	int lastPack;
	int numberOfPages ;

	int numberOfCols ;
	int numberOfRows ;

	int currentPage;
	float itemWidth ;
	float itemHeight ;
		
	float positionStepCol ;
	float positionStepRow ;
	Vector2 levelItemRectSize;

	float offsetCol ;
	float offsetRow ;


	WorldModel cwm;
	PersianMaker persianMaker;
	string[] pageTitleArray;


	int previousPage;

	// Use this for initialization
	public void Init () {

		cwm = GameManager.Instance.CurrentWorldModel;

		persianMaker = new PersianMaker ();

		levelItemGameObjectArray = new GameObject[maxNumberOfLevels];
		levelItemArray = new LevelItem[maxNumberOfLevels];
		levelItemPositionArray = new Vector2[maxNumberOfLevels];

		// Buttons are square at 12% of screen width, and the 1.1 step leaves a gap of a tenth of a
		// button; a 1000 px screen gives 120 px buttons placed 132 px apart.
		itemWidth = Screen.width * 0.12f;
		itemHeight = itemWidth;
		positionStepCol = itemWidth * 1.1f;
		positionStepRow = itemHeight * 1.1f;
		levelItemRectSize = new Vector2 (itemWidth ,itemHeight);
		for(int i=0;i<maxNumberOfLevels;i++){

			levelItemGameObjectArray[i] = Global.InstantiatePrefab(levelItemPrefab,transform);
			levelItemGameObjectArray[i].GetComponent<RectTransform>().sizeDelta = levelItemRectSize;
			levelItemGameObjectArray[i].SetActive(false);
			levelItemArray[i] = levelItemGameObjectArray[i].GetComponent<LevelItem>();
			levelItemArray[i].init();			
		}	
	}

	/// <summary>
	/// Scratch index shared by UpdateItems, ActivatePage and DeactivatePage.
	/// </summary>
	int itemIndex;
	public void UpdateItems(){
		int packNumber = cwm.CurrentPack;

		titleText.text = cwm.PackTitleArray[packNumber];
		descriptionText.text = cwm.PackDescriptionArray[packNumber];

		numberOfLevels = cwm.PackNumberOfLevelsArray[packNumber];
		
		pageTitleArray = cwm.PackPageTitleArray[packNumber].Split('/');
		numberOfPages = pageTitleArray.Length;

		// Only the six counts below set the grid shape; any other count keeps the previous shape.
		// Example: 60 levels and 4 page titles give 15, a 5 by 3 grid.
		int levelsPerPage = numberOfLevels / numberOfPages;
		
		switch(levelsPerPage){			
			case 5 : numberOfCols = 5; numberOfRows = 1;break;
			case 12: numberOfCols = 4; numberOfRows = 3;break;
			case 15: numberOfCols = 5; numberOfRows = 3;break;
			case 16: numberOfCols = 4; numberOfRows = 4;break;
			case 20: numberOfCols = 5; numberOfRows = 4;break;
			case 25: numberOfCols = 5; numberOfRows = 5;break;
		}		

		itemIndex = 0;
		// The x multiplier is offsetCol + c - cols/2 with integer division, so 4 columns give
		// -1.5, -0.5, 0.5, 1.5 and 5 columns give -2 to 2. Rows use the opposite sign, so row 0 is
		// on top, and page i is shifted right by i screen widths.
		offsetCol = numberOfCols % 2 == 0? 0.5f:0;
		offsetRow =  numberOfRows % 2 == 0? 0.5f:0;
		for(int i=0;i<numberOfPages;i++){
			for(int r=0;r<numberOfRows;r++){
				for(int c=0;c<numberOfCols;c++){
					itemIndex = i*(numberOfRows*numberOfCols) + r * numberOfCols + c;
					levelItemPositionArray[itemIndex] = new Vector2( positionStepCol * ( offsetCol + c  - numberOfCols / 2) + i * Screen.width,
															  positionStepRow * ( numberOfRows / 2  - r - offsetRow));
					levelItemGameObjectArray[itemIndex].transform.localPosition = levelItemPositionArray[itemIndex];
					levelItemArray[itemIndex].UpdateItems(packNumber,itemIndex);	
				}
			}
		}
		// Every pooled item is hidden, including any left over from a larger pack, so that
		// ActivatePage then shows only the opened page.
		for(int i=0;i<maxNumberOfLevels;i++){
			levelItemGameObjectArray[i].SetActive(false);
		}	
	
		// Opens the page containing the stored last level. A finished pack yields numberOfPages,
		// which is clamped to the last page: with 15 per page, last level 60 of 60 gives 4, shown
		// as page 3.
		currentPage = cwm.GetLastLevelForPack(packNumber) / (numberOfRows*numberOfCols);
		if(currentPage == numberOfPages){
			currentPage--;
		}

		// The container is shifted left by whole screen widths so the chosen page sits at the
		// origin.
		transform.localPosition = new Vector2(-currentPage*Screen.width,0);
		
		
		ActivatePage(currentPage);
		if(numberOfPages == 1){
			pagePanelGO.SetActive(false);
		}else{
			pagePanelGO.SetActive(true);
			UpdatePagePanel();
		}
	}

	void Update () {	
		if(Input.GetKeyDown(KeyCode.Escape)){
			screenManager.BackFromLevelsPanel();
		}
	}

	/// <summary>
	/// Refreshes the lock marks on every laid-out item, then jumps without animation to the page
	/// holding CurrentLevel, swapping the active items if the page changed.
	/// </summary>
	public void UpdateLastLevel(){
		
		for(int i=0;i<(numberOfPages*numberOfRows*numberOfCols);i++){
			levelItemArray[i].UpdateLastLevel();	
		}

		previousPage = currentPage;
		currentPage = cwm.CurrentLevel / (numberOfRows*numberOfCols);
		if(previousPage != currentPage){
			DeactivatePage(previousPage);
			ActivatePage(currentPage);
		}

		transform.localPosition = new Vector2(-currentPage*Screen.width,0);
		
		if(numberOfPages == 1){
			pagePanelGO.SetActive(false);
		}else{
			pagePanelGO.SetActive(true);
			UpdatePagePanel();
		}
	}

	public void OnLevelItemClicked(int number){
		cwm.CurrentLevel = number;
		cwm.LastActivePack = cwm.CurrentPack;
		screenManager.ShowGamePanelFromLevelsPanel();
	}

	void UpdatePagePanel(){
		// Shows total pages, a slash, the one-based current page and a converted label with its
		// first character dropped; the arrows hide on the first and last page.
		pageNumberText.text = numberOfPages.ToString() + " / " + (currentPage+1).ToString() + persianMaker.ToPersian("صفحه  ").Substring(1);
		nextPageGo.SetActive(!(currentPage == numberOfPages - 1));
		prevPageGo.SetActive(!(currentPage == 0));
	}

	public void OnPrevPageButtonClicked(){
	
		// The incoming page is activated before the 0.4 s slide so it is visible as it enters. The
		// outgoing page is hidden after 0.35 s unless the player has come back to it by then,
		// which the captured leftPage checks. At the first page the tween still runs and simply
		// settles on the current position.
		if(currentPage > 0){
			currentPage--;
			ActivatePage(currentPage);
			int leftPage = currentPage + 1;

			Sequence mySequence = DOTween.Sequence();
			mySequence.AppendInterval(0.35f);
			mySequence.AppendCallback(() => {
				if(leftPage != currentPage) DeactivatePage(leftPage);
			});
			UpdatePagePanel();
		}
		transform.DOLocalMoveX(-currentPage*Screen.width,0.4f);	
	}

	public void OnNextPageButtonClicked(){
		// Mirror of the previous-page handler moving right; past the last page only the tween to
		// the current position runs.
		if(currentPage < numberOfPages - 1){
			currentPage++;
			ActivatePage(currentPage);
			int leftPage = currentPage - 1;
			Sequence mySequence = DOTween.Sequence();
			mySequence.AppendInterval(0.35f);
			mySequence.AppendCallback(() => {
				if(leftPage != currentPage) DeactivatePage(leftPage);
			});

			UpdatePagePanel();
		}
		transform.DOLocalMoveX(-currentPage*Screen.width,0.4f);	
	}

	/// <summary>
	/// Sets the page title and activates the page's items, whose indices start at p times items per
	/// page.
	/// </summary>
	void ActivatePage(int p){
		pageTitleText.text = persianMaker.ToPersian(pageTitleArray[p]).Substring(1) ;		
		for(int r=0;r<numberOfRows;r++){
			for(int c=0;c<numberOfCols;c++){
				itemIndex = p*(numberOfRows*numberOfCols) + r * numberOfCols + c;
				levelItemGameObjectArray[itemIndex].SetActive(true);	
			}
		}
	}

	void DeactivatePage(int p){
		for(int r=0;r<numberOfRows;r++){
			for(int c=0;c<numberOfCols;c++){
				itemIndex = p*(numberOfRows*numberOfCols) + r * numberOfCols + c;
				levelItemGameObjectArray[itemIndex].SetActive(false);	
			}
		}
	}
}
