using UnityEngine;
using Pathfinding;
/// <summary>
/// Script to perform Player animation and actions using FSM patters when player has hit an obstacle.This class can be used for both Story and Endless modes.
/// </summary>
internal class PlayerStateHit : FSMState
{
    Player player;
    float elapsedTime = 0f;
    string currentAnimationname = string.Empty;
    float currentAnimationlength = 1f;
    float pushBackLength = 1f;
    float distanceToCollider;
    Vector3 moveBackwards = Vector3.zero;


    /// <summary>
    /// Initializes a new instance of the <see cref="PlayerStateHit"/> class.
    /// </summary>
    /// <param name="player">Owner instance.</param>
    public PlayerStateHit(Player player)
    {
        stateID = StateID.Hit;
        this.player = player;
    }

    /// <summary>
    /// Actions to perform just before this state is Entered.
    /// </summary>
    public override void DoBeforeEntering()
    {

        // The life is taken before the check below, so the hit that removes the last life also
        // saves the endgame values.
        GameManager.Instance.UpdateLife(player);
        if (GameManager.Instance.playerLife <= 0)
        {
            GameManager.Instance.SaveEndgameValues();

        }
        elapsedTime = 0f;
        moveBackwards = Vector3.zero;
        distanceToCollider = -1f;
        // Only colliders on the obstacle layer within one unit of the runner are found, and the
        // first one found decides the push back and the tooltip.
        var colliderarray = Physics.OverlapSphere(player.transform.position, 1.0f, 1 << ObstacleManager.layer);
        if (colliderarray.Length > 0)
        {
            distanceToCollider = colliderarray[0].transform.position.z - player.transform.position.z;
            moveBackwards = player.lastWaypoint.position;
            // The target lies pushBackLength behind the runner along z. For example, with the
            // waypoint at z 10, the runner at 12 and a length of 1, the target is 10 - (1 - 2) =
            // 11.
            moveBackwards.z -= (pushBackLength - (player.transform.position.z - moveBackwards.z));
            if (GameManagerEndless.Instance != null)
            {
                GameManagerEndless.Instance.showTooltipForObstacletype = colliderarray[0].gameObject.GetComponent<Obstacle>().GetObstacleType();
            }
        }

        player.currentAnimation.Play(getEnterAnimation());
        // The clip length of 1 is used as the playback speed, so the clip plays at normal speed.
        player.currentAnimation.speed = currentAnimationlength;

        if (GameManager.Instance.audiomanager != null)  // удар
        {
            GameManager.Instance.audiomanager.playImpactSound();
        }
            
        if(GameManagerEndless.Instance!=null && GameManagerEndless.Instance.collectionmanager!=null){ 
            GameManagerEndless.Instance.collectionmanager.InterruptPowerUpShield();
        }
        if (player.isPlayerControlled)
        {
            CameraControl.Instance.Shake();
        }

    }

    /// <summary>
    /// Actions to perform just before this state is Exited.
    /// </summary>
    public override void DoBeforeLeaving()
    {
        player.SetToBeInvincible();
    }

    /// <summary>
    /// Actions to perform in the Perform Phase of the FSM.
    /// </summary>
    public override void PerformAction()
    {
        // Push back happens only when the obstacle is ahead of the runner or level with it. With
        // no obstacle found, there is no push back.
        if (distanceToCollider > -0.01f) {
            player.GetComponent<Rigidbody>().velocity = (moveBackwards - player.transform.position).normalized * player.runspeed;
			// The runner stops once it is within 0.1 of the target along z.
			if (player.transform.position.z - moveBackwards.z < 0.1f) {
				player.GetComponent<Rigidbody> ().velocity = Vector3.zero;
			}
        }
        else
        {
            player.GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
        elapsedTime += Time.deltaTime;
        // The runner returns to running after the hit time has passed, whether or not it reached
        // the push back target.
        if (elapsedTime > currentAnimationlength) {
            player.SetTransition(Transition.OnRun);
        }

    }

    /// <summary>
    /// Actions to perform when a new waypoint is passed.
    /// </summary>
    public override void WaypointPassed()
    {
    }



    /// <summary>
    /// returns animation name to play based on availlable animations
    /// </summary>
    /// <returns>The enter animation.</returns>
    string getEnterAnimation()
    {
        currentAnimationname = "hitObstacle";
        currentAnimationlength = 1f;
        return currentAnimationname;
    }
}
