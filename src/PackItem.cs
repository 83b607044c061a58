/*
 * Renders one pack card with title, description, progress bar and price line, used in the pack
 * list or on the home panel. State comes from the pack's stored last level: 0 is not started, a
 * value below the level count is in progress, and anything else is complete. Init caches the
 * pack's static data and draws the card. UpdateItems redraws the card from current progress and
 * also hides the price once the pack is unlocked, so Init must run first. Clicks go to the parent
 * PackList or HomePanel according to packItemType.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class PackItem : MonoBehaviour ,IPointerClickHandler {
	

	public enum PackItemType{FORLIST,HOME};
	private enum State{Complete,InProgress,NotStarted};

	public PackItemType packItemType;
	public Text titleText;
	public Text descriptionText;
	public Text progressText;
	public Text priceText;
	public Image progressImage;

	public string priceLabelString;
	public string numberOfLevelsLabelString;
	public string progressLabelString;
	public Color progressDefaultColor;
	public Color progressCompleteColor;

	//references
	WorldModel cwm;
	//local
	int packNumber;
	string title;
	string description;
	int numberOfLevels;
	int price;
	int lastLevel;

	float progress;
	State state;

	 
	 public void Init (int pn) {
		cwm = GameManager.Instance.CurrentWorldModel;

		packNumber = pn;
		title = cwm.PackTitleArray[pn];
		titleText.text = title;
		description = cwm.PackDescriptionArray[pn];
		descriptionText.text = description;
		numberOfLevels = cwm.PackNumberOfLevelsArray[pn];
		price = cwm.PackPriceArray[pn];
		// A stored last level at or above the level count also counts as complete.
		if(cwm.GetLastLevelForPack(packNumber) == 0){
			state = State.NotStarted;
		}else if(cwm.GetLastLevelForPack(packNumber) < cwm.PackNumberOfLevelsArray[packNumber]){
			state = State.InProgress;
		}else{
			state = State.Complete;
		}

		// Complete cards get the complete colour, a full bar and 100 percent, with no price.
		if(state == State.Complete){
			lastLevel = cwm.PackNumberOfLevelsArray[packNumber];
			progressImage.color = progressCompleteColor;
			progress = 1;
			progressText.text = progressLabelString + "100";
			priceText.text = string.Empty;
			
		}else if(state == State.InProgress){
			lastLevel = cwm.GetLastLevelForPack(packNumber);
			progressImage.color = progressDefaultColor;
			// Progress is the share of levels passed; 6 of 20 gives 0.3, shown as 30, and the
			// '###' format rounds to a whole number.
			progress = lastLevel / (float) numberOfLevels;
			if(lastLevel > 0){
				progressText.text = progressLabelString + (progress*100).ToString("###");
				priceText.text = string.Empty;
			}else{
				if(price == 0){
					priceText.text = string.Empty;
				}else{
					priceText.text = priceLabelString + price.ToString();
					progressText.text = numberOfLevelsLabelString + numberOfLevels.ToString();
				}
			}
		}else{
			// Not-started cards show an empty bar. A paid pack replaces the progress line with its
			// level count and shows its price, while a free pack shows neither.
			lastLevel = 0;
			progress = 0;
			progressText.text = string.Empty ;

			if(price == 0){
				priceText.text = string.Empty;
			}else{
				priceText.text = priceLabelString + price.ToString();
				progressText.text = numberOfLevelsLabelString + numberOfLevels.ToString();
			}

		}		
		progressImage.fillAmount = progress;
	}

	/// <summary>
	/// Redraws after Init to reflect changed progress, using the price and numberOfLevels that Init
	/// cached.
	/// </summary>
	public void UpdateItems(){
		lastLevel = cwm.GetLastLevelForPack(packNumber);

		progress = lastLevel / (float) numberOfLevels;
		progressImage.fillAmount = progress;

		if(cwm.GetLastLevelForPack(packNumber) == 0){
			state = State.NotStarted;
		}else if(cwm.GetLastLevelForPack(packNumber) < cwm.PackNumberOfLevelsArray[packNumber]){
			state = State.InProgress;
		}else{
			state = State.Complete;
		}

		if(state == State.Complete){
			lastLevel = cwm.PackNumberOfLevelsArray[packNumber];
			progressImage.color = progressCompleteColor;
			progress = 1;
			progressText.text = progressLabelString + "100";
			priceText.text = string.Empty;
			
		}else if(state == State.InProgress){
			lastLevel = cwm.GetLastLevelForPack(packNumber);
			progressImage.color = progressDefaultColor;
			progress = lastLevel / (float) numberOfLevels;
			if(lastLevel > 0){
				progressText.text = progressLabelString + (progress*100).ToString("###");
				priceText.text = string.Empty;
			}else{
				// Unlike in Init, an unlocked paid pack hides its price here.
				if(price == 0 || cwm.IsPackUnlocked(packNumber)){
					priceText.text = string.Empty;
				}else{
					priceText.text = priceLabelString + price.ToString();
					progressText.text = numberOfLevelsLabelString + numberOfLevels.ToString();
				}
			}
		}else{
			lastLevel = 0;
			progress = 0;
			progressText.text = string.Empty ;

			if(price == 0 || cwm.IsPackUnlocked(packNumber)){
				priceText.text = string.Empty;
			}else{
				priceText.text = priceLabelString + price.ToString();
				progressText.text = numberOfLevelsLabelString + numberOfLevels.ToString();
			}

		}
		progressImage.fillAmount = progress;
	}

    /// <summary>
    /// FORLIST cards report to an ancestor PackList and HOME cards to an ancestor HomePanel,
    /// passing the pack index.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
		if(packItemType == PackItemType.FORLIST){
     		GetComponentInParent<PackList>().OnItemClick(packNumber);
		}else if(packItemType == PackItemType.HOME){
			GetComponentInParent<HomePanel>().OnItemClick(packNumber);
		}
    }
}
