/*
 * Controls the ball. A tap or click calls Jump, which acts only while the ball is neither frozen
 * nor on fire; the first jump in starting status makes the body dynamic and switches to playing.
 * Every bounce zeroes velocity before an upward impulse. Passed counts platforms passed without a
 * bounce and turns on fire at two. OnFireOff clears that state and bounces.
 */
using UnityEngine;

public class PlayerJump : MonoBehaviour
{
    public Color myColor;

    public Rigidbody myBody;
    public Renderer myRenderer;
    public SphereCollider myCol;
    public ParticleSystem myTrail;
    public Animator myAnim;

    public float upForce = 200;

    public bool onFire;
    public int bounce = 0;
    public int fireHit = 0;

    public int passedWithNoBounce = 0;

    public GameObject onFireParticles;

    /// <summary>
    /// Starts true; LevelManager clears it after its unfreeze delay.
    /// </summary>
    public bool cantDoAnything = true;

    public bool dead = false;

    private Vector3 startPos;

    void Start()
    {
        myBody = GetComponent<Rigidbody>();
        myCol = GetComponent<SphereCollider>();

        SetColor(ColorJumpManager.Instance.GetRandomColor()); //get and set initial color

        ColorJumpManager.Instance.player = this;

        startPos = this.transform.position; //used for respawn
    }

    
    void Update()
    {
        if((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) || Input.GetMouseButtonDown(0))
        {
            Jump();
        }
    }

    public void Jump()
    {
        if (!onFire && !cantDoAnything)
        {
            // This is the only place where starting turns into playing; any status other than
            // playing ends the jump below.
            if (ColorJumpManager.Instance.status == GameStatus.starting)
            {
                myBody.isKinematic = false;
                ColorJumpManager.Instance.status = GameStatus.playing;
            }

            if (ColorJumpManager.Instance.status != GameStatus.playing)
                return;

            if (myBody.isKinematic)
            {
                myBody.isKinematic = false;
            }
            ApplyForce();
        }
    }

    public void ApplyForce()
    {
        myAnim.Play(IDCache.bounceAnimation);
        bounce++;
        passedWithNoBounce = 0;
        // Velocity is zeroed before the impulse, so each bounce starts from rest and reaches the
        // same speed whatever the fall speed.
        myBody.velocity = Vector3.zero;
        myBody.AddForce(Vector3.up * (upForce), ForceMode.Impulse);
    }

    public void Passed()
    {
        if (!onFire)
        {
            // bounce is reset before the check below, so bounce == 0 always holds and every pass
            // while alive counts; two passes with no Jump between set onFire.
            bounce = 0;
            if (dead)
            {
                passedWithNoBounce = 0;
            }
            else
            {
                if (bounce == 0)
                {
                    passedWithNoBounce++;
                }
                if (passedWithNoBounce >= 2)
                {
                    OnFireOn();
                }
            }
        }
    }

    private void OnFireOn()
    {
        onFire = true;
        onFireParticles.SetActive(true);
    }

    public void OnFireOff()
    {
        onFire = false;
        onFireParticles.SetActive(false);

        // bounce goes up by two here, once directly and once inside ApplyForce.
        bounce++;
        passedWithNoBounce = 0;
        ApplyForce();
    }

    public void SetColor(Color color)
    {
        myColor = color;
        myRenderer.material.SetColor(IDCache.matColor, color);
    }
}
