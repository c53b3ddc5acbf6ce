/*
 * Picks a palette by level number with modulo, so palettes repeat in a cycle; for example, with 4
 * palettes level 5 gets index 1.
 */
using UnityEngine;

public class PalletSwapManager : MonoBehaviour
{
    public ColorPallet[] colorPallets;

    public ColorPallet GetThisLevelPallet()
    {
        int palletID = ColorJumpManager.Instance.Level % colorPallets.Length;
        return colorPallets[palletID];
    }
    public ColorPallet GetThisLevelPallet(int i)
    {
        int palletID = i % colorPallets.Length;
        return colorPallets[palletID];
    }

}
