using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;

/*************************************************************************************
 * NPC for the follow mode.                                                          *
 * Follows the player's path, duplicate obstacle-handling of the player.             *
 * Stops when caught.                                                                *
 ************************************************************************************/

public class NPCFollow : Player
{
    public enum FollowType
    {
        Flashlight,
        Wolf
    }

    [HideInInspector]
    public float maxSpeed;          // The top speed at which this NPC will run.

    public FollowType followtype;    // Follow mode of this NPC

    Waypoint playerlastWaypoint;    // Character's last waypoint, to determine whether character has moved to the next waypoint
    Waypoint npcslastWaypoint;      // Waypoint the character is presently on, to determine whether character has moved to the next waypoint
    Queue<Waypoint> followWaypoints; // All the waypoints this NPC will follow

    Obstacle obstacle;              // The obstacle attribute of the present waypoint

    // Use this for initialization
    public void Start()
    {
        followWaypoints = new Queue<Waypoint>();

        isPlayerControlled = false;

        // Stands still at first, then reaches full speed after 5 seconds, giving the player a
        // lead.
        runspeed = 0;

        if (followtype == FollowType.Flashlight)
        {
            // The Flashlight follower ignores obstacles entirely, so it is made invincible and
            // skips the obstacle handling below.
            playerIsInvincible = true;
        }

        Loading();

        this.DoAfterSeconds(5, () =>
        {
            runspeed = maxSpeed;
        });
    }

    // Update is called once per frame
    public override void Update()
    {
        if (fsm == null)
        {
            return;
        }

        // Add Waypoints to the queue.
        if (playerlastWaypoint != GameManager.Instance.player.nextWaypoint)
        {
            followWaypoints.Enqueue(GameManager.Instance.player.nextWaypoint);
        }
        playerlastWaypoint = GameManager.Instance.player.nextWaypoint;

        // Player has passed the NPC, so NPC is caught.
        if (transform.position.z - GameManager.Instance.player.nextWaypoint.position.z > 0.1f)
        {
            GameManager.Instance.playerLife = 0;
            GameManager.Instance.player.TriggerPlayerEnd();
            rigidbody.Sleep();
            enabled = false;
            return;
        }

        // If the NPC has crossed one of the waypoints, move on to the next, and destroy the first waypoint.
        if (nextWaypoint.position.z - transform.position.z < 0.01f)
        {
            // If the queue is empty it keeps the current waypoint and waits for the player to move
            // on.
            if (followWaypoints.Count > 0)
            {
                lastWaypoint = nextWaypoint;
                nextWaypoint = followWaypoints.Dequeue();
            }
        }

        // Obstacles are handled once per waypoint, when the follower first moves onto it.
        if (npcslastWaypoint != nextWaypoint && followtype != FollowType.Flashlight)
        {
            obstacle = nextWaypoint.occupiedBy == null ? null : nextWaypoint.occupiedBy.GetComponent<Obstacle>();

            if (obstacle != null)
            {
                if (obstacle.GetObstacleType() == Obstacle.Type.Duck)
                {
                    OnGesture(SwipeGestures.Gesture.SwipeDown);
                }
                else if (obstacle.GetObstacleType() == Obstacle.Type.WalkOverH1D1 ||
                        obstacle.GetObstacleType() == Obstacle.Type.WalkOverH1D2 ||
                        obstacle.GetObstacleType() == Obstacle.Type.Jump)
                {
                    OnGesture(SwipeGestures.Gesture.SwipeUp);
                }
                else if (obstacle.GetObstacleType() == Obstacle.Type.WalkOverH2D1 ||
                        obstacle.GetObstacleType() == Obstacle.Type.WalkOverH2D2 ||
                        obstacle.GetObstacleType() == Obstacle.Type.Avoidable ||
                        obstacle.GetObstacleType() == Obstacle.Type.Stealth)
                {
                    // Dodging only works while running; if a right switch is refused it tries left
                    // instead.
                    if (fsm.CurrentState.ID == StateID.Run)
                    {
                        if (!((PlayerStateRun)fsm.CurrentState).SwitchLane(SwipeGestures.Gesture.SwipeRight))
                        {
                            ((PlayerStateRun)fsm.CurrentState).SwitchLane(SwipeGestures.Gesture.SwipeLeft);
                        }
                    }
                }
                else if (obstacle.GetObstacleType() == Obstacle.Type.Smashable)
                {
                    OnGesture(SwipeGestures.Gesture.Tap);
                }
            }
            else
            {
                // With no obstacle, the follower changes lanes only when it is more than half a
                // unit sideways from the waypoint.
                if (fsm.CurrentState.ID == StateID.Run)
                {
                    if (Mathf.Abs(transform.position.x - nextWaypoint.position.x) > 0.5f)
                    {
                        if (transform.position.x < nextWaypoint.position.x)
                        {
                            ((PlayerStateRun)fsm.CurrentState).SwitchLane(SwipeGestures.Gesture.SwipeRight);
                        }
                        else if (transform.position.x > nextWaypoint.position.x)
                        {
                            ((PlayerStateRun)fsm.CurrentState).SwitchLane(SwipeGestures.Gesture.SwipeLeft);
                        }
                    }
                }
            }
        }

        npcslastWaypoint = nextWaypoint;

        fsm.CurrentState.PerformAction();
    }
}
