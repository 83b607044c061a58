using UnityEngine;

/// <summary>
/// How to play. ScreenManager slides it in over the home or the game screen and back.
/// </summary>
public class HelpPanel : MonoBehaviour
{
}
