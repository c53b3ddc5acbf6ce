// Stand-in for Energy Bar Toolkit, which cannot be had here: a bar that keeps its value within 0 to
// 100, and the renderer that keeps its colour.
using System;
using UnityEngine;

public class EnergyBar : MonoBehaviour
{
    public int valueCurrent;

    public void SetValueCurrent(int value) => valueCurrent = Math.Clamp(value, 0, 100);
}

namespace EnergyBarToolkit
{
    public class FilledRendererUGUI : MonoBehaviour
    {
        public Color spriteBarColor;
    }
}
