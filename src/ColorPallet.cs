/*
 * Editor-created asset with a level's platform colors, background and pole color.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Pallet", menuName = "Color Phase/Color Pallet")]

public class ColorPallet : ScriptableObject
{
    public List<Color> colorOptions;
    public Color background;
    public Color pole;

}
