/*
 * Holds one letter tile: a char shown in its Text, with a background Image that callers colour.
 * RunCorrectAnimation squashes the tile and restores it while fading it to a colour.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Letter : MonoBehaviour
{	
	public Text letterText;
	public Image imageComponent;

	char letter;
	
	public void SetLetter (char c)
	{
		letter = c;
		letterText.text = c.ToString();
	}
	
	public char GetLetter ()
	{
		return letter;
	}

	public void SetColor (Color c)
	{
		imageComponent.color = c;
	}
	
	public void RunCorrectAnimation (Color correctColor)
	{
		Sequence seq = DOTween.Sequence();		
		seq.Append(transform.DOScaleY(0.8f, 0.2f));
		seq.Insert(0.3f, transform.DOScaleY(1.0f, 0.2f));
		// At this point Duration() is 0.5 (restore starts at 0.3 and lasts 0.2), so the fade spans
		// both squash and restore.
		seq.Insert(0.0f, imageComponent.DOColor(correctColor, seq.Duration()));
	}
}
