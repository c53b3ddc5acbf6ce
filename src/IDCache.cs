/*
 * Hashes the shader color property and the bounce animator state once, for reuse by other code.
 */
using UnityEngine;

public static class IDCache
{
    public static readonly int matColor = Shader.PropertyToID("_Color");
    public static readonly int bounceAnimation = Animator.StringToHash("Bounce");
}
