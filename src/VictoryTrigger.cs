/*
 * When the player enters while status is playing, sets status to win and freezes the player's
 * body. It then spawns the victory particle prefab at the player, fills the level bar and reports
 * the pass to the manager. Because status is no longer playing, later entries are ignored.
 */
using UnityEngine;

public class VictoryTrigger : MonoBehaviour
{

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && ColorJumpManager.Instance.status == GameStatus.playing)
        {
            ColorJumpManager manager = ColorJumpManager.Instance;
            manager.status = GameStatus.win;
            // Making the body kinematic stops the ball from falling further once the level is won.
            other.GetComponent<PlayerJump>().myBody.isKinematic = true;
            Victory();
            manager.levelManager.SetBarFull();
            ColorJumpManager.Instance.LevelPassed();
        }
    }

    private void Victory()
    {
        GameObject victoryEffect = Instantiate(Resources.Load("VictoryEffect")) as GameObject; //for the particles

        victoryEffect.transform.position = ColorJumpManager.Instance.player.transform.position;
    }

}
