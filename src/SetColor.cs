/*
 * Applies the inspector-set color to this object's material once on start.
 */
using UnityEngine;

public class SetColor : MonoBehaviour
{
    public Color myColor;

    void Start()
    {
        gameObject.GetComponent<Renderer>().material.SetColor(IDCache.matColor, myColor);
    }
}
