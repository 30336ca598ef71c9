/*
 * Keeps the player running forward in its lane as an FSM state. Each frame PerformAction sets z
 * velocity to runspeed and steers x toward newX, the x of the target lane's waypoint. SwitchLane
 * changes newX after a swipe when the lane manager allows it. Collision callbacks fire the
 * collision transition when an obstacle blocks the way ahead, and play a drop clip when leaving a
 * walk-over obstacle. Entry starts step sounds and run particles, and exit stops them.
 */
using System;
using UnityEngine;

internal class PlayerStateRun : FSMState
{
	private string currentAnimationname = string.Empty;

	private float currentAnimationlength = 1f;

	private Player player;

	private float elapsedTime;

	private float newX;

	private Vector3 newVelocity;

	private bool switchLane;

	public PlayerStateRun(Player player)
	{
		stateID = StateID.Run;
		this.player = player;
	}

	public override void DoBeforeEntering()
	{
		// With no life left, entering run ends the game and skips all run setup.
		if (GameManager.Instance.playerLife <= 0)
		{
			player.TriggerPlayerEnd();
			return;
		}
		player.currentAnimation.Play(getEnterAnimation());
		// Animation speed scales with runspeed and is 1 at runspeed 8.
		player.currentAnimation.speed = player.runspeed / 8f;
		newX = player.lastWaypoint.position.x;
		GameManager.Instance.lanesmanager.VertifyPlayerAndLanePosition(player, newX);
		elapsedTime = 0f;
		if (GameManager.Instance.wolfparticles != null)
		{
			GameManager.Instance.wolfparticles.StartEmission(Wolfparticles.EmissionType.run);
		}
		if (GameManager.Instance.audiomanager != null)
		{
			// Step interval scales the run clip length the same way: 0.533·8/runspeed, which is
			// 0.533 s at runspeed 8 and about 0.267 s at 16.
			GameManager.Instance.audiomanager.playWolfStepSound(currentAnimationlength * 8f / player.runspeed);
		}
	}

	public override void DoBeforeLeaving()
	{
		if (GameManager.Instance.audiomanager != null)
		{
			GameManager.Instance.audiomanager.playWolfStepSoundOff();
		}
		if (GameManager.Instance.wolfparticles != null)
		{
			GameManager.Instance.wolfparticles.StopEmission();
		}
	}

	public override void PerformAction()
	{
		elapsedTime += Time.smoothDeltaTime;
		newVelocity = player.rigidbody.velocity;
		// Steering is proportional to the gap: x velocity is the x gap times 1.5·runspeed.
		// Example: a gap of 2 at runspeed 8 gives 24, falling to zero at the lane center.
		newVelocity.x = (newX - player.transform.position.x) * player.runspeed * 1.5f;
		newVelocity.z = player.runspeed;
		// The lane switch counts as finished once the player is centered (|vx| under 0.05) and no
		// obstacle lies within 0.5.
		if (switchLane && Physics.OverlapSphere(player.transform.position, 0.5f, 1 << ObstacleManager.layer).Length == 0 && Mathf.Abs(newVelocity.x) < 0.05f)
		{
			switchLane = false;
		}
		player.rigidbody.velocity = newVelocity;
	}

	public override void WaypointPassed()
	{
		elapsedTime = 0f;
	}

	public override void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.layer != ObstacleManager.layer)
		{
			return;
		}
		RaycastHit hitInfo;
		// Only an obstacle hit by a 2-unit forward ray, cast from 1 behind and 0.5 up, counts as
		// blocking; touches from the side or below are ignored.
		if (Physics.Raycast(player.transform.position + new Vector3(0f, 0.5f, -1f), Vector3.forward, out hitInfo, 2f, 1 << ObstacleManager.layer))
		{
			player.SetTransition(Transition.OnCollision);
		}
	}

	public override void OnCollisionExit(Collision collision)
	{
		if (collision.gameObject.layer == ObstacleManager.layer)
		{
			// Returns early while jumpDown is already playing, so the drop is not restarted.
			if (player.currentAnimation.GetCurrentAnimatorStateInfo(0).IsName("jumpDown"))
			{
				return;
			}
			switch (collision.gameObject.GetComponent<Obstacle>().GetObstacleType())
			{
			case Obstacle.Type.WalkOverH1D1:
			case Obstacle.Type.WalkOverH1D2:
			case Obstacle.Type.WalkOverH2D1:
			case Obstacle.Type.WalkOverH2D2:
				RaycastHit hitInfo;
				// The drop clip plays only when an obstacle lies within 2 units below a point
				// slightly behind and above the player.
				if (Physics.Raycast(player.transform.position + new Vector3(0f, 0.3f, -0.3f), Vector3.down, out hitInfo, 2f, 1 << ObstacleManager.layer))
				{
					player.currentAnimation.Play(getJumpDownAnimation());
					player.currentAnimation.speed = currentAnimationlength;
					if (GameManager.Instance.audiomanager != null)
					{
						GameManager.Instance.audiomanager.playWolfStepSoundOff();
						// Step sounds pause during the drop and resume after 1 s at the run's pace, if
						// the wolf still runs.
						player.DoAfterSeconds(1f, delegate
						{
							if (player.fsm.CurrentState != this)
								return;
							// This call resets currentAnimationlength to the run clip's 0.533,
							// which the step interval needs after jumpDown set it to 1.6.
							getEnterAnimation();
							GameManager.Instance.audiomanager.playWolfStepSound(currentAnimationlength * 8f / player.runspeed);
						}, false);
					}
				}
				break;
			}
		}
	}

	private string getSwapAnimation()
	{
		// The sign of the x gap picks the clip, so newX must already hold the new lane.
		if (newX - player.transform.position.x < 0f)
		{
			currentAnimationname = "swapLaneLeft";
			currentAnimationlength = 0.46f;
		}
		else
		{
			currentAnimationname = "swapLaneRight";
			currentAnimationlength = 0.46f;
		}
		return currentAnimationname;
	}

	private string getJumpDownAnimation()
	{
		currentAnimationname = "jumpDown";
		currentAnimationlength = 1.6f;
		return currentAnimationname;
	}

	private string getEnterAnimation()
	{
		currentAnimationname = "run";
		currentAnimationlength = 0.533f;
		return currentAnimationname;
	}

	public bool SwitchLane(SwipeGestures.Gesture gesture)
	{
		int num = player.currentLane;
		// Cleared first, so a refused swipe returns false.
		switchLane = false;
		if (gesture == SwipeGestures.Gesture.SwipeRight)
		{
			// Clamping to 0..laneCount-1 makes a swipe past an edge leave num equal to
			// currentLane, so no swap happens.
			num = Mathf.Clamp(++num, 0, GameManager.Instance.lanesmanager.laneCount - 1);
		}
		else if (gesture == SwipeGestures.Gesture.SwipeLeft)
		{
			num = Mathf.Clamp(--num, 0, GameManager.Instance.lanesmanager.laneCount - 1);
		}
		if (num != player.currentLane && GameManager.Instance.lanesmanager.AllowLaneSwap(player, num))
		{
			player.currentLane = num;
			newX = player.GetWayPoint(num).position.x;
			player.currentAnimation.Play(getSwapAnimation());
			switchLane = true;
			if (GameManager.Instance.audiomanager != null)
			{
				GameManager.Instance.audiomanager.playWolfSound(gesture);
			}
		}
		return switchLane;
	}
}
