/*
 * When a collider tagged Player enters, ends the game through the manager and clears every running
 * DOTween tween.
 */
using UnityEngine;
using DG.Tweening;

public class LoseTrigger : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            ColorJumpManager.Instance.GameOver();
            DG.Tweening.DOTween.Clear();
        }
    }
}
