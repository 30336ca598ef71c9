using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*******************************************************************************************
 * NPC for the chase mode.                                                                  *
 ********************************************************************************************/

public class NPCChase : Player
{
    GameManagerStory.StoryMode storymode;
    Queue<NPCAction> npcactions;    // Actions to be performed.
    NPCAction actionToBePerformed;  // Action currently queued to be performed.
    Waypoint npcslastWaypoint;
    Obstacle obstacle;
    TextAsset recordedPath;         // Path the player recorded on his run.

    [HideInInspector]
    public float maxSpeed;          // Maximum running speed.

	// Use this for initialization
	public void Start () {
        isPlayerControlled = false;

        storymode = GameManagerStory.Instance.storymode;

        // The recording is looked up per level by name, e.g. "recordedPath_" plus the loaded level
        // name.
        recordedPath = (TextAsset)Resources.Load("recordedPath_" + Application.loadedLevelName, typeof(TextAsset));

        if (recordedPath == null)
        {
            // Chase and Race cannot run without a recording, so this runner removes itself; in
            // other modes it stays where it stands, with no path to run.
            if (storymode == GameManagerStory.StoryMode.Chase || storymode == GameManagerStory.StoryMode.Race)
            {
                Destroy(gameObject);
            }
            return;
        }
        WolfChaseRecording wolfchaserecording = new WolfChaseRecording();
        // Waypoints go to the lanes manager and actions to the queue, so the runner replays both
        // the route and the gestures from the recording.
        wolfchaserecording.PopulateFromJSON(new JSONWrapper(recordedPath.text));
        
        ((LanesManagerStory)GameManagerStory.Instance.lanesmanager).InitialiseNPCPath(wolfchaserecording.waypoints);

        npcactions = new Queue<NPCAction>(wolfchaserecording.actions);

        // Loading is called last, once the path exists, because it builds the state machine that
        // starts reading waypoints.
        Loading();
	}

    public override void Update()
    {
        // No waypoint means the path has not been handed out yet or has run out, so the base
        // update would fail on it.
        if (nextWaypoint == null)
        {
            return;
        }
        base.Update();
        // The base update can move onto a waypoint that is null once the recorded path ends.
        if (nextWaypoint == null)
        {
            return;
        }

        // Deque the actions.
        if (npcactions != null && npcactions.Count > 0 && actionToBePerformed == null)
        {
            actionToBePerformed = npcactions.Dequeue();
        }

        // Perform that action.
        if (actionToBePerformed != null)
        {
            // Fires when the runner reaches the recorded spot along z, with 0.1 of slack so a
            // frame that stops just short still counts.
            if (transform.position.z >= actionToBePerformed.positionOfAction.position.z - 0.1f)
            {
                OnGesture(actionToBePerformed.actionType);
                actionToBePerformed = null;
            }
        }

        npcslastWaypoint = nextWaypoint;

        // Just to aid the traveling animation.
        if (storymode == GameManagerStory.StoryMode.Race)
        {
            // Race mode keeps the runner about 2.5 ahead of the player, easing speed down by 0.1
            // per frame when further ahead and up when closer.
            if ((nextWaypoint.position.z - GameManager.Instance.player.nextWaypoint.position.z) > 2.5f)
            {
                runspeed -= 0.1f;
            }
            else
            {
                runspeed += 0.1f;
            }

            // Speed stays within 2 below maxSpeed, e.g. between 6 and 8 when maxSpeed is 8.
            runspeed = Mathf.Clamp(runspeed, maxSpeed - 2, maxSpeed);
        }
        else
        {
            // In other modes, getting more than 26 ahead of the player ends the game.
            if ((nextWaypoint.position.z - GameManager.Instance.player.nextWaypoint.position.z) > 26f)
            {
                GameManager.Instance.playerLife = 0;
                GameManager.Instance.player.TriggerPlayerEnd();
            }
        }
    }
}
