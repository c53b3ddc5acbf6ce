// Stand-in for TextMesh Pro (TMPro), which cannot be had here: texts keep their text and colour, and
// a new text is printed as OBJECT: TEXT, standing for the screen.
using System;
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : Component
    {
        string shown;
        public Color color;

        public string text
        {
            get => shown;
            set
            {
                if (value != shown) Console.WriteLine(gameObject.name + ": " + value);
                shown = value;
            }
        }
    }

    public class TextMeshPro : TMP_Text
    {
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
