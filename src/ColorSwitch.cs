/*
 * A pickup that cycles through its platform's colors every 0.1 seconds, recoloring its material
 * and both particle systems. When the player touches it, the player gets the color currently shown
 * and the pickup destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ColorSwitch : MonoBehaviour
{
    public Color myColor;
    public PlatformManager platformParent;
    public Renderer myRenderer;
    public ParticleSystem starsParticle;
    public ParticleSystem circleParticle;

    public void Awake()
    {
        myRenderer = GetComponent<Renderer>();
    }

    public void StartColorSwitching()
    {
        StartCoroutine (ColorSwitchLoop());
    }
    IEnumerator ColorSwitchLoop()
    {
        int colorIndex = 0;
        
        while(gameObject)
        {
           // platformParent.myColors must be filled before StartColorSwitching is called.
           myColor = platformParent.myColors[colorIndex];
           myRenderer.material.SetColor(IDCache.matColor, myColor);
           // The main module is a struct, but writes through it reach the particle system, so one
           // variable serves both systems.
           var particleMains = starsParticle.main;
           particleMains.startColor = myColor;
           particleMains = circleParticle.main;
           particleMains.startColor = myColor;
            colorIndex++;
            // The index wraps to 0 after the last color; with three colors it runs 0, 1, 2, 0.
            if (colorIndex > platformParent.myColors.Count - 1) { colorIndex = 0; }
            yield return new WaitForSeconds(0.1f);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            PlayerJump player = other.GetComponent<PlayerJump>();
            // The player takes whichever color is showing at the moment of contact.
            player.SetColor(myColor);
            Destroy(this.gameObject);
        }
    }
}
