using UnityEngine;

/// <summary>
/// Options tab. ScreenManager initialises it once and refreshes it each time the tab opens;
/// nothing on it changes.
/// </summary>
public class OptionsPanel : MonoBehaviour
{
    public void Init()
    {
    }

    public void UpdateItems()
    {
    }
}
