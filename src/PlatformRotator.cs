/*
 * Spins its platform about the y axis at speed degrees per second, stopping at game over or once
 * the sibling PlatformManager starts exploding.
 */
using UnityEngine;

public class PlatformRotator : MonoBehaviour
{
    public float speed = 1f;

    PlatformManager manager;

    void Start()
    {
        manager = GetComponent<PlatformManager>();
    }

    // Update is called once per frame
    void Update()
    {
        if(ColorJumpManager.Instance.status != GameStatus.gameover && !manager.exploding)
        {
            transform.Rotate(0, (speed * Time.deltaTime), 0);
        }
    }
}
