using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base runner shared by the player and computer runners; its state machine turns gestures,
/// waypoints and collisions into movement.
/// </summary>
public class Player : MonoBehaviour
{
    #region Global Declaration

    /// <summary>
    /// Lane index where 1 is the middle lane.
    /// </summary>
    public int currentLane = 1;             // Character starts at the middle lane
    public float runspeed = 2f;             // Character's forward speed

    [HideInInspector]
    public Waypoint nextWaypoint;
    [HideInInspector]
    public Waypoint lastWaypoint;
    [HideInInspector]
    public bool isPlayerControlled = true;  // Is the player controlled by the user? For npc.
    [HideInInspector]
    public Animator currentAnimation;
    [HideInInspector]
    public FSMSystem fsm;                   // Main Finite State Machine for the player.
    [HideInInspector]
    public bool playerIsInvincible;         // Is the player invulnerable to all dangers?
    /// <summary>
    /// Makes sure TriggerPlayerEnd runs only once per run.
    /// </summary>
    bool hasBeenTriggered = false;          // Triggers if the player has been caught.

    #endregion

    /// <summary>
    /// Subclasses call this from their own Start once their fields are set up.
    /// </summary>
    public void Loading()
    {
        currentAnimation = gameObject.GetComponent<Animator>();
        currentAnimation.enabled = true;
        

        rigidbody.useGravity = true;

        SkinnedMeshRenderer skinnedmeshrenderer = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
        if (skinnedmeshrenderer != null)
        {
			skinnedmeshrenderer.renderer.sharedMaterial.shader = Shader.Find("Mobile/VertexLit (Only Directional Lights)");
        }

        InstantiateFSM();
        ActivateGestureListener(true);

        // The state machine starts in Start and switches to running after one second.
        this.DoAfterSeconds(1, () =>
        {
            ((PlayerStateStart)fsm.CurrentState).StartRunning();
        });

        // Flashlight runners keep ignoring collisions with obstacles; every other runner has them
        // turned back on here.
        if (gameObject.layer != LayerMask.NameToLayer("Flashlight"))
        {
            Physics.IgnoreLayerCollision(gameObject.layer, ObstacleManager.layer, false);
        }
    }

    #region Finite State Machine

    /// <summary>
    /// Builds the states and their allowed transitions; a transition a state does not list is not
    /// taken.
    /// </summary>
    protected void InstantiateFSM()
    {
        /// Declare the initial state. In this case, start state is the beginning of every run ( the player runs from the platform )
        PlayerStateStart startState = new PlayerStateStart(this);
        // This call happens by hand because the first state is not entered through a transition.
        startState.DoBeforeEntering();
        startState.AddTransition(Transition.OnRun, StateID.Run);

        PlayerStateRun runState = new PlayerStateRun(this);
        runState.AddTransition(Transition.OnSwipeUp, StateID.Jump);
        runState.AddTransition(Transition.OnSwipeDown, StateID.Duck);
        runState.AddTransition(Transition.OnTap, StateID.Barge);
        runState.AddTransition(Transition.OnCollision, StateID.Hit);
        runState.AddTransition(Transition.OnGameEnd, StateID.End);

        PlayerStateJump jumpState = new PlayerStateJump(this);
        jumpState.AddTransition(Transition.OnNoCollision, StateID.Run);
        jumpState.AddTransition(Transition.OnCollision, StateID.Hit);
        jumpState.AddTransition(Transition.OnGameEnd, StateID.End);

        PlayerStateDuck duckState = new PlayerStateDuck(this);
        duckState.AddTransition(Transition.OnNoCollision, StateID.Run);
        duckState.AddTransition(Transition.OnCollision, StateID.Hit);
        duckState.AddTransition(Transition.OnGameEnd, StateID.End);

        PlayerStateBarge bargeState = new PlayerStateBarge(this);
        bargeState.AddTransition(Transition.OnNoCollision, StateID.Run);
        bargeState.AddTransition(Transition.OnCollision, StateID.Hit);
        bargeState.AddTransition(Transition.OnGameEnd, StateID.End);

        PlayerStateHit hitState = new PlayerStateHit(this);
        hitState.AddTransition(Transition.OnRun, StateID.Run);
        hitState.AddTransition(Transition.OnGameEnd, StateID.End);

        PlayerStateEnd endState = new PlayerStateEnd(this);
        endState.AddTransition(Transition.OnGameEnd, StateID.End);

        fsm = new FSMSystem();

        fsm.AddState(startState);
        fsm.AddState(runState);
        fsm.AddState(jumpState);
        fsm.AddState(duckState);
        fsm.AddState(bargeState);
        fsm.AddState(hitState);
        fsm.AddState(endState);
    }

    /// <summary>
    /// Relay gesture messages for state machine, like jump and slide to the state machine
    /// </summary>
    /// <param name="gesture">Incoming gesture</param>
    public virtual void OnGesture(SwipeGestures.Gesture gesture)
    {
        if (fsm == null)
        {
            return;
        }

        // A gesture during Hit first sends the runner back to Run, so the same gesture can then
        // act on it.
        if (fsm.CurrentStateID == StateID.Hit)
        {
            SetTransition(Transition.OnRun);
        }

        if (fsm.CurrentStateID == StateID.Run)
        {
            // Lane changes stay inside the Run state and are not a transition.
            if (gesture == SwipeGestures.Gesture.SwipeRight || gesture == SwipeGestures.Gesture.SwipeLeft)
            {
                ((PlayerStateRun)fsm.CurrentState).SwitchLane(gesture);
            }
            else if (gesture == SwipeGestures.Gesture.SwipeUp)
            {
                SetTransition(Transition.OnSwipeUp);
            }
            else if (gesture == SwipeGestures.Gesture.SwipeDown)
            {
                SetTransition(Transition.OnSwipeDown);
            }
            else if (gesture == SwipeGestures.Gesture.Tap)
            {
                SetTransition(Transition.OnTap);
            }

            // Sound plays only for gestures received while in Run.
            if (GameManager.Instance.audiomanager != null)
            {
                GameManager.Instance.audiomanager.playGestureSound(gesture);
            }
        }
    }

    /// <summary>
    /// Actions to update fsm of the player.
    /// </summary>
    public virtual void Update()
    {
        if (fsm == null)
        {
            return;
        }

        /// Checks whether the player has passed the the next waypoint. Automatically snaps the the next wayspoints once passed
        /// Then calls the WaypointPassed function for the current state.
        if (nextWaypoint.position.z - transform.position.z < 0.01f)
        {
            lastWaypoint = nextWaypoint;
            // The passed waypoint is released before the next is fetched for the current lane.
            DestroyWayPoint();
            nextWaypoint = GetWayPoint(currentLane);
            fsm.CurrentState.WaypointPassed();
        }

        fsm.CurrentState.PerformAction();
    }

    /// <summary>
    /// Relaying collision messages to the state machine
    /// </summary>
    /// <param name="collision">Incoming collision</param>
    void OnCollisionEnter(Collision collision)
    {
        if (fsm == null)
        {
            return;
        }

        fsm.CurrentState.OnCollisionEnter(collision);
    }

    /// <summary>
    /// Relaying collision messages to the state machine
    /// </summary>
    /// <param name="collision">Incoming collision</param>
    void OnCollisionExit(Collision collision)
    {
        if (fsm == null)
        {
            return;
        }

        fsm.CurrentState.OnCollisionExit(collision);
    }

    /// <summary>
    /// Simple wrapper for the fsm transition (just for code readibility)
    /// </summary>
    /// <param name="transition"></param>
    public void SetTransition(Transition t)
    {
        fsm.PerformTransition(t);
    }

    #endregion

    /// <summary>
    /// Gets the distance between the current waypoint and the last waypoint
    /// </summary>
    /// <returns>Returns Z position difference of lastWaypoint and nextWaypoint</returns>
    public float GetLatestWaypointDistance()
    {
        // Fails if lastWaypoint is still unset, which happens before the first waypoint is passed.
        return nextWaypoint.position.z - lastWaypoint.position.z;
    }

    /// <summary>
    /// Ends the player run, and removes navigation from her.
    /// </summary>
    public void TriggerPlayerEnd()
    {
        if (hasBeenTriggered)
        {
            return;
        }

        hasBeenTriggered = true;

        if (SwipeGestures.Instance != null)
        {
            // Runs only for the first caught event; later calls return early.
            ActivateGestureListener(false);
        }

        // Stops any blinking and makes the mesh visible again so the end state is not shown with
        // the mesh hidden.
        StopCoroutine("AnimateInvincibility");
        SkinnedMeshRenderer playermesh = GetComponentInChildren<SkinnedMeshRenderer>();
        if (playermesh != null)
        {
            playermesh.enabled = true;
        }

        SetTransition(Transition.OnGameEnd);
    }

    /// <summary>
    /// Makes the player have visual effects for her invincibility
    /// </summary>
    public void SetToBeInvincible()
    {
        if (playerIsInvincible)
        {
            return;
        }
        playerIsInvincible = true;
        // Started by name so TriggerPlayerEnd can stop it by the same name.
        StartCoroutine("AnimateInvincibility");
    }

    IEnumerator AnimateInvincibility()
    {
        // Animating invincibility
        SkinnedMeshRenderer playermesh = GetComponentInChildren<SkinnedMeshRenderer>();
        // Obstacle collisions are off for the whole blink, about 1.5 seconds (15 toggles at 0.1s).
        Physics.IgnoreLayerCollision(gameObject.layer, ObstacleManager.layer, true);
        for (int i = 0; i < 15; i++)
        {
            playermesh.enabled = !playermesh.enabled;
            yield return new WaitForSeconds(0.1f);
        }

        // Collisions come back only when no obstacle lies within 0.4, so the runner is not hit by
        // something it is standing inside.
        while (Physics.OverlapSphere(gameObject.transform.position, 0.4f, 1 << ObstacleManager.layer).Length > 0)
        {
            yield return new WaitForEndOfFrame();
        }

        playermesh.enabled = true;
        Physics.IgnoreLayerCollision(gameObject.layer, ObstacleManager.layer, false);
        playerIsInvincible = false;
    }

    public void DestroyWayPoint()
    {
        // The lanes manager keeps separate lists for the player and for computer runners, chosen
        // by isPlayerControlled.
        GameManager.Instance.lanesmanager.DestroyWayPoint(isPlayerControlled, 1);
    }

    public Waypoint GetWayPoint(int lane)
    {
        return GameManager.Instance.lanesmanager.GetWayPoint(lane, isPlayerControlled);
    }
    /// <summary>
    /// Turns on/off the gestures listener
    /// </summary>
    /// <param name="val">Should it be on?</param>
    public void ActivateGestureListener(bool val)
    {
        // Computer runners never take the shared gesture callback.
        if (SwipeGestures.Instance != null && isPlayerControlled)
        {
            if (val)
            {
                SwipeGestures.Instance.OnGestureCallback = OnGesture;
            }
            else
            {
                SwipeGestures.Instance.OnGestureCallback = null;
            }
        }
    }
}
