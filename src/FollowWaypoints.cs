/*
 * Moves this object ahead of the player along the track, easing from its last position toward a
 * waypoint a few steps ahead in the middle lane. It pauses the particle system found on it or a
 * parent whenever the player is not running.
 */
using UnityEngine;

public class FollowWaypoints : MonoBehaviour
{

    float elapsedTime;
    public int followWaypointsAhead = 4;


    /// <summary>
    /// -1000 marks the starting height as not yet read; the first retarget stores it, and every
    /// target adds it.
    /// </summary>
    float originalY = -1000f;
    Vector3 currentWaypointPosition = Vector3.zero;
    Vector3 moveTowardsWaypointPosition = Vector3.zero;
    Vector3 lastWaypoint = Vector3.zero;

    private void Update()
    {
        if (GameManager.Instance == null || GameManager.Instance.player==null)
        {
            return;
        }

        elapsedTime += Time.deltaTime;
        if (currentWaypointPosition != GameManager.Instance.player.nextWaypoint.position)
        {

            if (originalY == -1000f)
            {
                originalY = transform.position.y;
            }

            moveTowardsWaypointPosition = GameManager.Instance.lanesmanager.GetWayPointAheadOfCurrentWaypoint(
            (int)(GameManager.Instance.lanesmanager.laneCount * 0.5f), followWaypointsAhead);

            moveTowardsWaypointPosition.y = moveTowardsWaypointPosition.y + originalY;
            lastWaypoint = transform.position;
            currentWaypointPosition = GameManager.Instance.player.nextWaypoint.position;

            elapsedTime = 0f;

        }
        // The blend reaches the target once elapsed time times runspeed times 0.5 reaches 1, for
        // example after 0.5 s at runspeed 4.
        transform.position = Vector3.Lerp(lastWaypoint, moveTowardsWaypointPosition, elapsedTime * GameManager.Instance.player.runspeed * 0.5f);

        var particles = gameObject.GetComponentInParent<ParticleSystem>();
        if (particles != null)
        {
            if (GameManager.Instance.player.fsm.CurrentStateID != StateID.Run)
                particles.Pause();
            else
                particles.Play();
        }
    }
}
