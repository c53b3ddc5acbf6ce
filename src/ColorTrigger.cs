/*
 * One colored segment of a platform, deciding what happens when the player passes through it. A
 * player on fire explodes the platform for 500 points, and fire ends. A matching color marks the
 * platform passed for 100 points. A different color while not on fire kills the player, spawns a
 * death effect and triggers game over. ChangeColor stores the color and registers it with the
 * parent PlatformManager.
 */
using UnityEngine;
using Jaltanor;
using DG.Tweening;

public class ColorTrigger : MonoBehaviour
{
    public Color myColor;
    public LevelManager myManager;
    public PlatformManager parentPlatform;
    public Renderer myRenderer;
    public MeshCollider myCol ;

    private void Awake()
    {
        myRenderer = GetComponent<Renderer>();
        myCol = GetComponent<MeshCollider>();
    }
    public void DoChangeColor(Color color, float duration)
    {
        myRenderer.material.DOColor(color, duration);
    }

    /// <summary>
    /// myColor is stored at once, so matching uses the target color even while a longer tween is
    /// still running.
    /// </summary>
    public void ChangeColor( Color color, float duration=0)
    {
        
        DoChangeColor(color, duration);
        myColor = color;

        // Scored depends on myManager, so a part must have gone through ChangeColor before the
        // player can score on it.
        myManager =GameObject.FindWithTag("LevelManager").GetComponent<LevelManager>();

        parentPlatform = transform.parent.gameObject.GetComponent<PlatformManager>();
        parentPlatform.AddColor(color);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (!parentPlatform.exploding)
            {
                PlayerJump player = ColorJumpManager.Instance.player;
                // playerPassed keeps a platform from paying out twice, and the early return skips
                // the color checks below.
                if (player.onFire && !parentPlatform.playerPassed)
                {
                    parentPlatform.Explode();
                    Juice.ShowTextEffect("Perfect", new Vector3(Random.Range(-0.5f, 0.5f), transform.position.y + 3, -5),8,myColor);
                    Scored(500);
                    // Because fireHit is incremented just before the check, any starting value of
                    // 0 or more turns fire off here.
                    player.fireHit++;
                    if (player.fireHit >= 1)
                    {
                        player.OnFireOff();
                    }

                    return;
                }

                if (ColorJumpManager.Instance.status != GameStatus.gameover && !parentPlatform.playerPassed && player.myColor.Equals(myColor))
                {
                    player.Passed();
                    parentPlatform.playerPassed = true;
                    Scored(100);

                }
                // This check does not look at playerPassed, so a mismatch kills even on a platform
                // already passed.
                if (!player.myColor.Equals(myColor))
                {
                    if (!player.onFire)
                    {
                        player.dead = true;
                        DeathEffect();
                        PlayersDeath();
                    }
                }
            }
        }
    }

    void PlayersDeath()
    {
        GameObject player = ColorJumpManager.Instance.player.gameObject;
        // The player is snapped to the platform's height before game over; the killer platform is
        // recorded after GameOver returns, ready for Respawn.
        player.transform.position = new Vector3(player.transform.position.x, parentPlatform.transform.position.y, player.transform.position.z);
        ColorJumpManager.Instance.GameOver();
        ColorJumpManager.Instance.platformThatKilledPlayer = this.gameObject;


    }

    void DeathEffect()
    {
        // The Death prefab is loaded from Resources on each death and colored with this part's
        // color at the player's position.
        GameObject deathObject = Instantiate(Resources.Load("Death")) as GameObject;

        Color effectColor = myColor;
        effectColor.a = 255;
        ParticleSystem deathEffect = deathObject.GetComponent<ParticleSystem>();
        var particleMains = deathEffect.main;
        particleMains.startColor = effectColor;
        deathEffect.transform.position = ColorJumpManager.Instance.player.transform.position;
        deathObject.SetActive(true);
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {

            // Leaving a part with a matching color also marks the platform passed, without points,
            // which rules out later scoring or a fire explosion on it.
            if (!parentPlatform.playerPassed)
            {
                if (ColorJumpManager.Instance.status != GameStatus.gameover)
                {
                    if (ColorJumpManager.Instance.player.myColor.Equals(myColor))
                    {
                        
                        parentPlatform.playerPassed = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The score is added first, then the level manager refreshes percentage and score, then
    /// floating text shows the points.
    /// </summary>
    void Scored(int score)
    {
        ColorJumpManager.Instance.AddScore(score);
        myManager.GetPercentageOfLevel();
        myManager.GetScore();
        Juice.ShowTextEffect(score.ToString(), new Vector3(Random.Range(-0.5f, 0.5f), transform.position.y + 3, -4.2f), 4,myColor);

    
    }
}
