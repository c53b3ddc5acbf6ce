/*
 * Spawns the TextEffect prefab from Resources at the given position and hands it the text,
 * duration and color to animate.
 */
using UnityEngine;

namespace Jaltanor
{
    public class Juice : MonoBehaviour
    {
        public static void ShowTextEffect(string text, Vector3 pos, float duration, Color color)
        {
            GameObject effect = Instantiate(Resources.Load("TextEffect")) as GameObject;
            effect.transform.position = pos;
            effect.GetComponent<TextEffect>().Show(text, duration, color);
        }
    }
}
