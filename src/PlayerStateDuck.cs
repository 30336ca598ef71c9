/*
 * Duck state of the runner's state machine, a slide that breaks nothing. On entry it places an end
 * point duckDistance ahead, moved onto any surface found by a downward ray. If the nearest
 * obstacle ahead at head height is a Duck type, it turns off that obstacle's collider so the slide
 * passes under. The slide clip is sped up to end at that point, and particles and a sound start.
 * Each frame the rigidbody moves at a fixed velocity. Reaching the end returns to Run; touching
 * any other obstacle goes to Hit. Particles stop whichever way the state is left.
 */
using UnityEngine;

class PlayerStateDuck : FSMState
{
    Player player;
    float elapsedTime = 0f;
    RaycastHit ray;
    Vector3 duckEndPos;
    Vector3 constantVelocity;

    string currentAnimationname = string.Empty;
    float currentAnimationlength = 1f;
    float duckDistance = 4f;

    public PlayerStateDuck(Player player)
    {
        stateID = StateID.Duck;
        this.player = player;
    }

    public override void DoBeforeEntering()
    {
        elapsedTime = 0;

        if (!player.isPlayerControlled)
        {
            duckDistance = 4f;
        }

        Vector3 position = player.transform.position;
        // calculate duck end point
        duckEndPos = position + new Vector3(0, 0, duckDistance);
        // check if there are any platforms to stand on
        if (Physics.Raycast(duckEndPos + new Vector3(0, 2f, 0), Vector3.down, out ray, 4f, ~(1 << ObstacleManager.layer)))
        {
            duckEndPos = ray.point;
        }

        // check if there are any obstacles
        if (Physics.Raycast(new Vector3(player.transform.position.x, player.transform.position.y + 1f, player.transform.position.z), Vector3.forward, out ray, duckDistance, 1 << ObstacleManager.layer))
        {
            Obstacle obs = ray.collider.GetComponent<Obstacle>();
            if (obs.GetObstacleType() == Obstacle.Type.Duck)
            {
                // With its collider off, the obstacle raises no collision, so the slide ends at
                // the end point instead of in Hit.
                obs.collider.enabled = false;
            }
        }

        // switch over to animation
        player.currentAnimation.Play(getEnterAnimation());

        // calculate needed speed for animation to fit distance
        constantVelocity = (duckEndPos - position).normalized * player.runspeed;

        // Example: runspeed 4 on flat ground gives endTime 4 / 4 = 1 s, so the 0.933 clip plays at
        // speed 0.933.
        float endTime = (duckEndPos.z - position.z) / constantVelocity.z;

        player.currentAnimation.speed = currentAnimationlength / endTime;

        if (GameManager.Instance.wolfparticles != null)
        {
            GameManager.Instance.wolfparticles.StartEmission(Wolfparticles.EmissionType.duck);
        }

        if (GameManager.Instance.audiomanager != null)
        {
            GameManager.Instance.audiomanager.playWolfSound(SwipeGestures.Gesture.SwipeDown);
        }
    }

    public override void DoBeforeLeaving()
    {
        // Stops the particles started on entry, for both the Run and the Hit exit.
        if (GameManager.Instance.wolfparticles != null)
        {
            GameManager.Instance.wolfparticles.StopEmission();
        }
    }

    public override void PerformAction()
    {
        elapsedTime += Time.deltaTime;

        player.rigidbody.velocity = constantVelocity;
        if (duckEndPos.z - player.transform.position.z < 0.1f)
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
            // Ground and other non-obstacle contacts are ignored.
            if (collision.gameObject.layer != ObstacleManager.layer)
            {
                return;
            }
            player.SetTransition(Transition.OnCollision);
        }
    }

    string getEnterAnimation()
    {
        currentAnimationname = "slide";

        currentAnimationlength = 0.933f;
        return currentAnimationname;
    }

}
