/*
 * Gives a runner a timed power-up. SetToBeInvincible adds 2 to the runner's speed, turns off
 * gesture input, sets its invincible flag and starts the coroutine; it must run first because it
 * fills player and poweruptrails. For time seconds the coroutine ignores collisions with obstacles
 * and blinks the mesh. It then stops the trail, restores speed and input and clears the flag. A
 * further 2 seconds of slower blinking follow, with obstacles still ignored, before collisions
 * return and onEnd fires.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerAutomode : MonoBehaviour
{
    public delegate void OnEventReceived();
    /// <summary>
    /// Invoked only after the 2-second grace period; left null, nothing is notified.
    /// </summary>
    public OnEventReceived onEnd;

    /// <summary>
    /// The runner's own speed from before this power-up, restored when it ends.
    /// </summary>
    float oldSpeed = 0;
    Player player;
    PowerupTrails poweruptrails;
    float elapsedTime = 0;

    public void SetToBeInvincible(float time, PowerupTrails moonpathtrails)
    {
        player = gameObject.GetComponent<Player>();
        oldSpeed = player.runspeed;
        // Example: runspeed 6 becomes 8 for the power-up and is set back to 6 when it ends.
        player.runspeed += 2f;

        player.ActivateGestureListener(false);
        player.playerIsInvincible = true;
        poweruptrails = moonpathtrails;

        StartCoroutine("AnimateInvincibility", time);
    }

    IEnumerator AnimateInvincibility(float time)
    {
        SkinnedMeshRenderer playermesh = GetComponentInChildren<SkinnedMeshRenderer>();
        // Applies to the whole layer pair, so every object on this runner's layer passes through
        // obstacles.
        Physics.IgnoreLayerCollision(gameObject.layer, ObstacleManager.layer, true);

        int alphaDelay = 0;
        elapsedTime = 0;
        while (elapsedTime < time)
        {
            elapsedTime += Time.deltaTime;
            alphaDelay ++;
            // alphaDelay counts frames, so the mesh toggles every 11th frame here and every 21st
            // frame in the grace loop.
            if (alphaDelay > 10)
            {
                playermesh.enabled = !playermesh.enabled;
                alphaDelay = 0;
            }
            yield return null;
        }

        poweruptrails.StopTrail();
        player.runspeed = oldSpeed;
        player.ActivateGestureListener(true);

        player.playerIsInvincible = false;

        alphaDelay = 0;
        elapsedTime = 0;
        while (elapsedTime < 2f)
        {
            elapsedTime += Time.deltaTime;
            alphaDelay ++;
            if (alphaDelay > 20)
            {
                playermesh.enabled = !playermesh.enabled;
                alphaDelay = 0;
            }
            yield return null;
        }

        // Forced on because the toggling can leave the mesh hidden.
        playermesh.enabled = true;
        Physics.IgnoreLayerCollision(gameObject.layer, ObstacleManager.layer, false);

        if (onEnd != null)
        {
            onEnd();
        }
    }
}
