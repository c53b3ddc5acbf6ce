/*
 * Tracks the distinct colors of one platform, decides whether to spawn a color-changer prefab
 * above it, and breaks it apart. Explode shakes the camera and tweens each part sideways, then
 * hides it. The exploding flag makes Explode run once and is read by PlatformRotator to stop the
 * spin.
 */
using System.Collections.Generic;
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;

public class PlatformManager : MonoBehaviour
{
    public bool playerPassed = false;
    public List<Color> myColors;
    public ColorMe colorManager;
    public bool exploding;

    private void Awake()
    {
        colorManager = GetComponent<ColorMe>();
    }

    public void AddColor(Color color)
    {
        // Duplicates are skipped, so Count is the number of distinct colors.
        if (!myColors.Contains(color))
        {
            myColors.Add(color);
        }
    }

    public void Phased()
    {
    }

    public void AddColorSwitch()
    {
        // Fewer than three colors always spawns a changer; otherwise Random.value must exceed 0.8,
        // so about one call in five does.
        if(myColors.Count < 3)
        {
            SpawnColorChanger();
        }
        else
        {
            if (Random.value > .8f)
            {
                SpawnColorChanger();
            }
        }
    }

    private void SpawnColorChanger()
    {
        GameObject colorChanger = Instantiate(Resources.Load("ColorChanger")) as GameObject;
        // The changer floats 1.75 units above the platform, at the player's depth.
        colorChanger.transform.position = new Vector3(transform.position.x, transform.position.y + 1.75f, -.67f);
        ColorSwitch colorSwitchScript = colorChanger.GetComponent<ColorSwitch>();
        colorSwitchScript.platformParent = this;
        colorSwitchScript.StartColorSwitching();
    }

    public void Explode()
    {
        if (!exploding)
        {
            exploding = true;
            ProCamera2DShake.Instance.Shake("DestroyPlatform");
            foreach (ColorTrigger t in colorManager.parts)
            {
                int direction = 1;
                if(Random.value < 0.5)
                {
                    direction = -1;
                }
                // Each part goes 20 units left or right, keeps its height and is pushed 5 to 9
                // units along z (the integer Random.Range excludes 10), over 1.2 s.
                t.transform.DOMove(new Vector3((direction*20), t.transform.position.y, Random.Range(5,10)), 1.2f).OnComplete(() =>
                {
                    t.gameObject.SetActive(false);
                }
                );
            }
        }
    }

}
