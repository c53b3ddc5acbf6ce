/*
 * Loads the scene named "ColorJump" when LoadGame is called.
 */
using UnityEngine;

public class TutSceneManager : MonoBehaviour
{
    public void LoadGame()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("ColorJump");
    }
}
