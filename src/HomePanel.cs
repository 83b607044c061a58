using UnityEngine;

/// <summary>
/// Home tab: the card of the last pack the player opened, with its progress. Tapping the card
/// opens that pack's levels.
/// </summary>
public class HomePanel : MonoBehaviour
{
    public ScreenManager screenManager;
    public PackItem packItem;

    private WorldModel cwm;

    public void Init()
    {
        cwm = GameManager.Instance.CurrentWorldModel;
    }

    public void UpdateItems()
    {
        packItem.Init(cwm.LastActivePack);
        packItem.UpdateItems();
    }

    public void OnItemClick(int packNumber)
    {
        cwm.CurrentPack = packNumber;
        screenManager.ShowLevelsPanel();
    }
}
