/*
 * Barge state of the runner's state machine. DoBeforeEntering plans the move: an end point
 * bargeDistance ahead, lowered or raised onto any surface found by a downward ray, and a forward
 * ray that finds the nearest obstacle and marks the barge successful only when it is Smashable. It
 * picks a random clip and scales its playback speed so the clip ends as the runner reaches the end
 * point. PerformAction then drives the rigidbody at a fixed velocity, and OnCollisionEnter leaves
 * the state: a null collision or a smashed obstacle goes back to Run, any other obstacle to Hit.
 */
using UnityEngine;

class PlayerStateBarge : FSMState
{
    Player player;
    float elapsedTime = 0;
    RaycastHit ray;
    Obstacle obs = null;
    Vector3 bargeEndPos;
    Vector3 constantVelocity;
    bool willBargeSuccessful = false;

    string currentAnimationname = string.Empty;
    float currentAnimationlength = 1f;
    float bargeDistance = 5f;

    public PlayerStateBarge(Player player)
    {
        stateID = StateID.Barge;
        this.player = player;
    }

    public override void DoBeforeEntering()
    {
        willBargeSuccessful = false;

        elapsedTime = 0;

        Vector3 position = player.transform.position;
        // calculate end point
        bargeEndPos = position + new Vector3(0, 0, bargeDistance);
        
        // Called on every barge, whether or not anything is hit.
        GameManager.Instance.UpdateSmash();

        obs = null;
        // check if there are any platforms to stand on
        if (Physics.Raycast(bargeEndPos + new Vector3(0, 2f, 0), Vector3.down, out ray, 4f, ~(1 << ObstacleManager.layer)))
        {
            bargeEndPos = ray.point;
        }

        // check if there are any obstacles
        if (Physics.Raycast(new Vector3(player.transform.position.x, player.transform.position.y + 0.5f, player.transform.position.z), Vector3.forward, out ray, bargeDistance, 1 << ObstacleManager.layer))
        {
            obs = ray.collider.GetComponent<Obstacle>();
            if (obs.GetObstacleType() == Obstacle.Type.Smashable)
            {
                if (GameManager.Instance.wolfparticles != null)
                {
                    GameManager.Instance.wolfparticles.StartEmission(Wolfparticles.EmissionType.smash);
                }

                willBargeSuccessful = true;
            }
        }

        // switch over to animation
        player.currentAnimation.Play(getEnterAnimation());

        // calculate needed speed for animation to fit distance
        constantVelocity = (bargeEndPos - position).normalized * player.runspeed;

        // if there is an obstacle, end the barge at it
        if (obs != null)
        {
            // Only z is shortened; the velocity stays aimed at the original landing point.
            bargeEndPos.z = obs.transform.position.z;
        }

        // Example: runspeed 5 on flat ground gives endTime 5 / 5 = 1 s and speed 0.9; an obstacle
        // 2.5 ahead gives 0.5 s and speed 1.8.
        float endTime = (bargeEndPos.z - position.z) / constantVelocity.z;
        player.currentAnimation.speed = currentAnimationlength / endTime;

        if (GameManager.Instance.audiomanager != null)
        {
            GameManager.Instance.audiomanager.playGestureSound(SwipeGestures.Gesture.Tap);
        }
    }

    public override void PerformAction()
    {
        elapsedTime += Time.deltaTime;

        player.rigidbody.velocity = constantVelocity;
        // Getting within 0.1 of the end is handled as a null collision, returning to Run.
        if (bargeEndPos.z - player.transform.position.z < 0.1f)
        {
            OnCollisionEnter(null);
        }
    }

    public override void WaypointPassed()
    {
    }

    public override void OnCollisionEnter(Collision collision)
    {
        if (collision == null)
        {
            player.SetTransition(Transition.OnNoCollision);
        }
        else
        {
            // Contacts with non-obstacle layers such as the ground leave the state unchanged.
            if (collision.gameObject.layer != ObstacleManager.layer)
            {
                return;
            }

            if (willBargeSuccessful)
            {
                if (obs != null)
                {
                    // The collider is turned off so the runner passes through while the obstacle
                    // plays its animation.
                    collision.gameObject.collider.enabled = false;
                    obs.PlayAnimation();
                }
                else
                {
                    collision.gameObject.SetActive(false);
                }
                player.SetTransition(Transition.OnNoCollision);
            }
            else
            {
                player.SetTransition(Transition.OnCollision);
            }
        }
    }

    string getEnterAnimation()
    {
        if (Random.Range(0, 2) == 0) // hardcoded values ouch
        {
            currentAnimationname = "bargeLeft";
        }
        else
        {
            currentAnimationname = "bargeRight";
        }
        
        // One length is used for both clips.
        currentAnimationlength = 0.9f;
        return currentAnimationname;
    }
}
