/*
 * Places the player at its lane's waypoint as the opening FSM state. It plays the howl, falls back
 * to lane 0 if the lane is out of range, and discards waypoints: one for the player, and one or
 * two for others (two in Chase story mode). It then puts the rigidbody to sleep and notifies the
 * camera, the shadow projector, the game-ready hook and audio. Nothing more happens until
 * StartRunning fires the run transition.
 */
using UnityEngine;
using zenrara;

internal class PlayerStateStart : FSMState
{
	private string currentAnimationname = string.Empty;

	private Player player;

	public PlayerStateStart(Player player)
	{
		stateID = StateID.Start;
		this.player = player;
	}

	public override void DoBeforeEntering()
	{
		player.currentAnimation.Play(getEnterAnimation());
		player.currentAnimation.speed = 1f;
		if (player.currentLane > GameManager.Instance.lanesmanager.laneCount - 1)
		{
			player.currentLane = 0;
		}
		// lastWaypoint is read before waypoints are destroyed and nextWaypoint after, so the two
		// can differ.
		player.lastWaypoint = player.GetWayPoint(player.currentLane);
		if (player.isPlayerControlled)
		{
			player.DestroyWayPoint();
		}
		else
		{
			float num = 1f;
			if (GameManagerStory.Instance != null)
			{
				GameManagerStory.StoryMode storymode = GameManagerStory.Instance.storymode;
				if (storymode == GameManagerStory.StoryMode.Chase)
				{
					num = 2f;
				}
			}
			for (; num > 0f; num -= 1f)
			{
				player.DestroyWayPoint();
			}
		}
		player.nextWaypoint = player.GetWayPoint(player.currentLane);
		player.transform.position = player.nextWaypoint.position;
		if (GameManagerEndless.Instance != null)
		{
			// In endless mode the starting z becomes the distance offset.
			GameManagerEndless.Instance.distanceOffset = player.transform.position.z;
		}
		player.rigidbody.Sleep();
		if (player.isPlayerControlled)
		{
			CameraControl.Instance.setWolfPos(player);
		}
		ProjectorShadow componentInChildren = player.GetComponentInChildren<ProjectorShadow>();
		if (componentInChildren != null)
		{
			componentInChildren.GetComponent<Projector>().ignoreLayers = 1342177279;
		}
		if (ZenraRaManager.Instance != null && player.isPlayerControlled)
		{
			ZenraRaManager.Instance.GameReady();
		}
		if (GameManager.Instance.audiomanager != null)
		{
			GameManager.Instance.audiomanager.playStartSound();
		}
	}

	public override void DoBeforeLeaving()
	{
	}

	public override void PerformAction()
	{
	}

	public override void WaypointPassed()
	{
	}

	private string getEnterAnimation()
	{
		currentAnimationname = "howl";
		return currentAnimationname;
	}

	public void StartRunning()
	{
		player.SetTransition(Transition.OnRun);
	}
}
