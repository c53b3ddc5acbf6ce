/*
 * Gives each ColorTrigger child of a platform a random color from the current pallet at start, and
 * can tween all of them to one color. Each part registers its color with the PlatformManager
 * before the platform adds its color switch.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorMe : MonoBehaviour
{
    public List<ColorTrigger> parts;
    PlatformManager platformManager;
    // Start is called before the first frame update

    void Start()
    {
        platformManager = GetComponent<PlatformManager>();
        // Children are gathered last to first, and each must carry a ColorTrigger.
        for (int i = transform.childCount; i > 0; --i)
        {
            parts.Add(transform.GetChild(i - 1).GetComponent<ColorTrigger>());
        }
        ColorMyParts();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public Color PickColor()
    {
        List<Color> pallet = ColorJumpManager.Instance.pallet.colorOptions;
        return pallet[Random.Range(0, pallet.Count)];
    }

    public void ColorMyParts()
    {
        foreach (ColorTrigger part in parts)
        {
            part.ChangeColor(PickColor()); 
        }
        // Runs only after every part has registered its color through ChangeColor.
        platformManager.AddColorSwitch();
    }

    public void ChangeColor(Color color, float duration)  
    {
        foreach (ColorTrigger part in parts)
        {
            part.ChangeColor(color, duration);
        }
    }
}
