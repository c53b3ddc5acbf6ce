/*
 * Sets the text and color, floats the object up 5 units over the duration with DOTween, then
 * deactivates it.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;


public class TextEffect : MonoBehaviour
{
    public TextMeshPro tm;
    
    public void Show(string text, float duration, Color color)
    {
        tm.text = text;
        tm.color = color;
        transform.DOMoveY(transform.position.y + 5, duration).OnComplete(Kill);
    }

    public void Kill()
    {
        gameObject.SetActive(false);
    }
}
