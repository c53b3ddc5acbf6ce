/*
 * Deactivates this object once a collider tagged Player enters its trigger.
 */
using UnityEngine;

public class GroundTrigger : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            transform.gameObject.SetActive(false);
        }
    }
}
