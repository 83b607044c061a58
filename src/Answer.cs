/*
 * Puts a string into the answer's text and plays a brief vertical squash that springs back after a
 * short pause.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Answer : MonoBehaviour
{
    public Text answerText;

    public void SetText(string s)
    {
        Debug.Log(s);
        answerText.text = s;

        Sequence s2 = DOTween.Sequence();
        s2.Append(transform.DOScaleY(0.7f, 0.2f));
        s2.Insert(0.3f, transform.DOScaleY(1, 0.2f));
    }
}
