// Stand-in for DoozyUI, which cannot be had here: shows or hides the scene's UIElement of a name and
// category, and prints what it did.
using System;
using UnityEngine;

namespace DoozyUI
{
    public class UIElement : MonoBehaviour
    {
        public string elementName, elementCategory;
    }

    public static class UINavigation
    {
        public static void ShowUiElement(string elementName, string elementCategory, bool instantAction = false, bool triggerEvents = true) => Set(elementName, elementCategory, true);

        public static void HideUiElement(string elementName, string elementCategory, bool instantAction = false, bool triggerEvents = true) => Set(elementName, elementCategory, false);

        static void Set(string elementName, string elementCategory, bool show)
        {
            foreach (UIElement e in UnityEngine.Object.FindObjectsOfType<UIElement>(true))
            {
                if (e.elementName == elementName && e.elementCategory == elementCategory) e.gameObject.SetActive(show);
            }
            Console.WriteLine((show ? "show " : "hide ") + elementName);
        }
    }
}
