/*
 * Holds the game manager and current world model for a dialog; Init fills them, and closing goes
 * through the screen manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateDialog : MonoBehaviour
{
    public ScreenManager screenManager;
    
    private GameManager gm;
    private WorldModel cwm;
    private int packPrice;
    
    public void Init()
    {
        gm = GameManager.Instance;
        cwm = gm.CurrentWorldModel;
    }
    
    public void UpdateItems()
    {
    }
    
    public void HideDialog()
    {
        screenManager.HideRateDialog();
    }
}
