using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour
{
    [SerializeField] private Rigidbody myBody;
    [SerializeField] private float upForce;
    [SerializeField] private float downForce = -10f; // Adjust this value to control the speed of falling
    /// <summary>
    /// Scales downForce: -10 with gravity 2 gives 20 units/s² downward. Zero stops falling.
    /// </summary>
    [SerializeField] private float gravity;
    [SerializeField] private bool goingUp;

    private bool justCollided;

    // Start is called before the first frame update
    void Start()
    {
        myBody = GetComponent<Rigidbody>();
        myBody.useGravity = false; // Disable default gravity
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void FixedUpdate()
    {
        if (goingUp)
        {
            // Cleared first so each bounce gives one impulse; that step skips the downward
            // acceleration.
            goingUp = false;
            myBody.AddForce(Vector3.up * upForce, ForceMode.Impulse);
        }
        else
        {
            // Apply a constant downward force to create a smooth falling effect
            myBody.AddForce(Vector3.up * downForce * gravity, ForceMode.Acceleration);
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (!justCollided)
        {
            StartCoroutine(Bounce());
        }
    }

    IEnumerator Bounce()
    {
        // Blocks new bounces for 0.1 s so repeated contacts in one landing don't stack impulses.
        justCollided = true;
        goingUp = true;
        yield return new WaitForSeconds(.1f);
        justCollided = false;
    }
}
