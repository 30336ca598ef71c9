/*
 * Moves the player through one jump as an FSM state. On entry it finds the landing point a fixed
 * distance ahead, sweeps the path for the nearest obstacle other than the one underfoot, and sets
 * the arc height and landing from that obstacle's type. Each frame PerformAction moves the player
 * on a straight line from start to end plus a sine arc. Within 0.1 of the end z it calls
 * OnCollisionEnter(null) to land. Landings and real obstacle collisions both play an exit clip and
 * fire a transition.
 */
using System;
using UnityEngine;

internal class PlayerStateJump : FSMState
{
	private string currentAnimationname = string.Empty;

	private float currentAnimationlength = 1f;

	private const float PI = 3.1415927f;

	private Player player;

	private float elapsedTime;

	private float jumpDistance = 5f;

	private Obstacle futureObstacle;

	private Vector3 jumpStartPos;

	private Vector3 jumpEndPos;

	private Vector3 currentPos;

	private float jumpTime;

	private float jumpHeight;

	public PlayerStateJump(Player player)
	{
		stateID = StateID.Jump;
		this.player = player;
	}

	public override void DoBeforeEntering()
	{
		if (!player.isPlayerControlled)
		{
			jumpDistance = 5f;
		}
		jumpTime = 1f;
		jumpHeight = 1f;
		elapsedTime = 0f;
		jumpEndPos = (jumpStartPos = player.transform.position);
		futureObstacle = null;
		RaycastHit hitInfo;
		// Casts 20 units down from 6 above the start and jumpDistance ahead, so ground from 6
		// above to 14 below the start height counts as a landing.
		if (Physics.Raycast(jumpStartPos + new Vector3(0f, 6f, jumpDistance), Vector3.down, out hitInfo, 20f))
		{
			jumpEndPos = hitInfo.point;
		}
		else
		{
			// With no ground found, the state leaves at once and skips the rest of setup,
			// including GameManager.UpdateJump.
			Debug.LogError("ERROR WITH RAYCAST!THE HILL IS PROBABLY TOO STEEP");
			player.SetTransition(Transition.OnNoCollision);
			return;
		}
		GameManager.Instance.UpdateJump();
		// Sweeps a 0.2-radius sphere from the start toward the landing over jumpDistance, hitting
		// only the obstacle layer.
		RaycastHit[] array = Physics.SphereCastAll(jumpStartPos, 0.2f, jumpEndPos - jumpStartPos, jumpDistance, 1 << ObstacleManager.layer);
		if (array != null && array.Length > 0)
		{
			// Orders the hits by the ascending world z of each collider's transform.
			Array.Sort(array, (RaycastHit ray1, RaycastHit ray2) => ray1.collider.transform.position.z.CompareTo(ray2.collider.transform.position.z));
			GameObject gameObject = null;
			// A short ray down from 0.3 above the feet finds any obstacle the player stands on, so
			// that obstacle is not taken as the one to clear.
			if (Physics.Raycast(player.transform.position + new Vector3(0f, 0.3f, 0f), Vector3.down, out hitInfo, 1f, 1 << ObstacleManager.layer))
			{
				gameObject = hitInfo.collider.gameObject;
			}
			hitInfo = default(RaycastHit);
			// If the first hit is the obstacle underfoot, the second hit is used. If that is the
			// only hit, futureObstacle stays null and the jump is a plain ground jump.
			if (array.Length > 1 && array[0].collider.gameObject == gameObject)
			{
				hitInfo = array[1];
				futureObstacle = array[1].collider.gameObject.GetComponent<Obstacle>();
			}
			else if (array[0].collider.gameObject != gameObject)
			{
				hitInfo = array[0];
				futureObstacle = array[0].collider.gameObject.GetComponent<Obstacle>();
			}
			if ((bool)futureObstacle && (bool)hitInfo.collider)
			{
				if (futureObstacle.GetObstacleType() == Obstacle.Type.Smashable)
				{
					jumpHeight = 0.5f;
				}
				else if (futureObstacle.GetObstacleType() == Obstacle.Type.Jump)
				{
					// The arc reaches the obstacle's top. If the player is at or above the
					// obstacle's base, the height alone is used; otherwise the base difference is
					// added. Example: player y 0, obstacle y 1, height 2 gives 3.
					if (player.transform.position.y >= futureObstacle.transform.position.y)
					{
						jumpHeight = futureObstacle.GetHeight();
					}
					else
					{
						jumpHeight = futureObstacle.transform.position.y - player.transform.position.y + futureObstacle.GetHeight();
					}
					// A landing less than 2 units past the obstacle's z is moved to 3 past it, and
					// one less than 0.5 before it is moved to 3 before it. Example: obstacle z 10,
					// landing z 11 gives num 1, so the landing becomes 13.
					float num = jumpEndPos.z - futureObstacle.transform.position.z;
					if (num > 0f && num < 2f)
					{
						jumpEndPos.z = futureObstacle.transform.position.z + 3f;
					}
					else if (num <= 0f && num > -0.5f)
					{
						jumpEndPos.z = futureObstacle.transform.position.z - 3f;
					}
				}
				else if (futureObstacle.GetObstacleType() != Obstacle.Type.Duck && futureObstacle.GetObstacleType() != Obstacle.Type.Avoidable && futureObstacle.GetObstacleType() != Obstacle.Type.Stealth && futureObstacle.GetObstacleType() != Obstacle.Type.Smashable)
				{
					// Tall walk-over types with nothing underfoot get a low 0.5 arc, with no
					// landing on top.
					if ((futureObstacle.GetObstacleType() == Obstacle.Type.WalkOverH2D1 || futureObstacle.GetObstacleType() == Obstacle.Type.WalkOverH2D2) && gameObject == null)
					{
						Debug.Log("Obstacle is too tall");
						jumpHeight = 0.5f;
					}
					else if (Physics.Raycast(hitInfo.point + new Vector3(0f, 20f, 0.2f), Vector3.down, out hitInfo, 30f, 1 << ObstacleManager.layer))
					{
						Debug.Log("The wolf took the jump successfully");
						// Lands 0.05 above the obstacle surface found by casting down from 20
						// above and 0.2 past the sweep hit.
						jumpEndPos = new Vector3(hitInfo.point.x, hitInfo.point.y + 0.05f, hitInfo.point.z);
						jumpHeight = 1f;
					}
				}
			}
		}
		// Duration is forward distance over run speed, floored at 0.4 s. Example: 5 units at
		// runspeed 10 gives 0.5 s; at 20 it gives 0.25, which is raised to 0.4.
		jumpTime = (jumpEndPos.z - jumpStartPos.z) / player.runspeed;
		jumpTime = Mathf.Max(0.4f, jumpTime);
		player.currentAnimation.Play(getEnterAnimation());
		// Stretches the clip over the jump, so a 0.8 s clip over a 0.5 s jump plays at speed 1.6.
		player.currentAnimation.speed = currentAnimationlength / jumpTime;
		if (GameManager.Instance.audiomanager != null)
		{
			GameManager.Instance.audiomanager.playWolfSound(SwipeGestures.Gesture.SwipeUp);
		}
	}

	public override void DoBeforeLeaving()
	{
	}

	public override void PerformAction()
	{
		elapsedTime += Time.smoothDeltaTime;
		// num goes from 0 at entry to 1 at jumpTime and is not clamped.
		float num = elapsedTime / jumpTime;
		currentPos = jumpStartPos + (jumpEndPos - jumpStartPos) * num;
		// sin(num·π) is 0 at both ends and 1 halfway, so the arc peaks at jumpHeight at the
		// midpoint.
		currentPos.y += Mathf.Sin(num * PI) * jumpHeight;
		player.transform.position = currentPos;
		if (jumpEndPos.z - player.transform.position.z < 0.1f)
		{
			OnCollisionEnter(null);
		}
	}

	public override void WaypointPassed()
	{
	}

	public override void OnCollisionEnter(Collision collision)
	{
		// A null collision means the scripted landing from PerformAction.
		if (collision == null)
		{
			player.currentAnimation.Play(getExitAnimation());
			player.currentAnimation.speed = currentAnimationlength;
			player.SetTransition(Transition.OnNoCollision);
		}
		else
		{
			if (collision.gameObject.layer != ObstacleManager.layer)
			{
				return;
			}
			// An obstacle positioned more than 1 unit below the player counts as landed on; any
			// other counts as a hit.
			if (collision.collider.gameObject.transform.position.y < player.transform.position.y - 1f)
			{
				player.SetTransition(Transition.OnNoCollision);
			}
			else
			{
				player.SetTransition(Transition.OnCollision);
			}
			player.currentAnimation.Play(getExitAnimation());
			player.currentAnimation.speed = currentAnimationlength;
		}
	}

	private string getExitAnimation()
	{
		if ((bool)futureObstacle)
		{
			currentAnimationname = "hitObstacleTop";
		}
		else
		{
			currentAnimationname = "hitGround";
		}
		currentAnimationlength = 0.233f;
		return currentAnimationname;
	}

	private string getEnterAnimation()
	{
		if ((bool)futureObstacle)
		{
			currentAnimationname = "jumpObstacle";
			currentAnimationlength = 0.83f;
		}
		else
		{
			currentAnimationname = "jumpGround";
			currentAnimationlength = 0.8f;
		}
		return currentAnimationname;
	}
}
