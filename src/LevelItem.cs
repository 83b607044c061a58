/*
 * A pooled level button that shows its one-based number and a state derived from the pack's stored
 * last level, and it forwards clicks to the parent LevelGrid. init must run first because the
 * world model it reads is fetched there.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class LevelItem : MonoBehaviour ,IPointerClickHandler {

	public Text numberText;
	public Image lockImage;
	public Image completeImage;

	//cwm

	WorldModel cwm;
	
	//local
	int packNumber;
	int levelNumber;
	int lastLevel ;

	bool isLock;

	public void init(){
		cwm = GameManager.Instance.CurrentWorldModel;		
	}

	public void UpdateItems(int pn,int ln){		
		packNumber  = pn;
		levelNumber = ln;
		numberText.text = (ln+1).ToString();		
		UpdateLastLevel();		
	}

	/// <summary>
	/// Levels before the last level are completed (number and complete mark), the last level is
	/// playable (number only), and later ones are locked (lock image only). Example: last level 4
	/// makes index 3 completed, 4 playable and 5 locked.
	/// </summary>
	public void UpdateLastLevel(){
		lastLevel = cwm.GetLastLevelForPack(packNumber);

		if(levelNumber < lastLevel){
			isLock = false;
			numberText.gameObject.SetActive(true);
			lockImage.gameObject.SetActive(false);
			completeImage.gameObject.SetActive(true);
			return;
		}if(levelNumber == lastLevel){
			isLock = false;
			numberText.gameObject.SetActive(true);
			lockImage.gameObject.SetActive(false);
			completeImage.gameObject.SetActive(false);
			return;
			
		}if(levelNumber > lastLevel){
			isLock = true;
			numberText.gameObject.SetActive(false);
			lockImage.gameObject.SetActive(true);
			completeImage.gameObject.SetActive(false);

		}
			
	}

	/// <summary>
	/// Locked items ignore clicks; the others pass their zero-based index.
	/// </summary>
	public void OnPointerClick(PointerEventData eventData)
    {
		if(!isLock){					
     		GetComponentInParent<LevelGrid>().OnLevelItemClicked(levelNumber);
		}
    }
}
