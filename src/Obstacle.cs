/*
 * An obstacle placed on lane waypoints. Its Type sets the clearance height and length that other
 * code reads. Enabling resets the collider, the idle animation and the smash icon. PlayAnimation
 * plays the smash with a sound chosen by object name, and Update periodically deactivates the
 * obstacle, or its Group parent, once the player is over 10 units past it in z.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class Obstacle : MonoBehaviour
{
	public enum Type
	{
		Jump = 0,
		Duck = 1,
		WalkOverH1D1 = 2,
		WalkOverH1D2 = 3,	// Running through 2 version
		Avoidable = 4,
		Smashable = 5,
		Stealth = 6,
		WalkOverH2D1 = 7,
		WalkOverH2D2 = 8,
	}
	// Informs the lane what to do with obstacles
	public Type type;

	// Reference to the animation clip
	public Animation animationclip;

	// Reference to the smash icon
	public Animation smashIcon;

	float elapsedTime;
	const float checkFrequency = 2;     // Position check to ensure obstacles get put away

	public GameManagerEndless.SingleObstacles.SingleObstacleTypeStruct scentgenerationinformation;

	/// <summary>
	/// A negative value means the per-type default. A value of zero or more overrides the height
	/// only for Jump and walk-over types.
	/// </summary>
	public float obstacleHeight = -1.0f;
	public Type GetObstacleType()
	{
		return type;
	}

	public float GetHeight()
	{
		// For example, WalkOverH2D1 returns 2 when obstacleHeight is -1 and 2.5 when it is 2.5.
		// Duck always returns 4.
		switch (type)
		{
			case Type.Jump:
				if (obstacleHeight < 0)
					return 1.8f;
				else return obstacleHeight;
			case Type.WalkOverH1D1:
			case Type.WalkOverH1D2:
				if (obstacleHeight < 0)
					return 1.3f;
				else
					return obstacleHeight;
			case Type.WalkOverH2D1:
			case Type.WalkOverH2D2:
				if (obstacleHeight < 0)
					return 2f;
				else return obstacleHeight;
			default:
				return 4.0f;
		}
	}

	public float GetLength()
	{
		switch (type)
		{
			// The D2 walk-overs span two, which matches Lane letting them claim the following
			// waypoint.
			case Type.WalkOverH1D2:
			case Type.WalkOverH2D2:
				return 2.0f;
			default:
				return 1.0f;
		}
	}

	void OnEnable()
	{
		collider.enabled = true;
		if (animationclip != null)
			animationclip.Play("idle");
		if (smashIcon != null)
			smashIcon.gameObject.SetActive(true);
	}

	public void PlayAnimation()
	{
		if (animationclip != null)
			animationclip.Play("smash");

		if (smashIcon != null)
			smashIcon.gameObject.SetActive(false);

		if(GameManager.Instance.audiomanager != null)
        {
            // The first matching case-sensitive substring wins in this order, so a name holding
            // both "fence" and "box" plays panel1.
            if(gameObject.name.IndexOf("fence") != -1)
                GameManager.Instance.audiomanager.playSmashSound("panel1");
            else if(gameObject.name.IndexOf("gate") != -1)
                GameManager.Instance.audiomanager.playSmashSound("fence");
            else if(gameObject.name.IndexOf("shrub") != -1)
                GameManager.Instance.audiomanager.playSmashSound("bush1");
            else if(gameObject.name.IndexOf("box") != -1)
                GameManager.Instance.audiomanager.playSmashSound("boxes");
			else if(gameObject.name.IndexOf("bin") != -1)
                GameManager.Instance.audiomanager.playSmashSound("barrels");
            else
                GameManager.Instance.audiomanager.playSmashSound("generic");
        }
	}

	void Update()
	{
		if (GameManager.Instance == null || GameManager.Instance.player == null)
			return;

		if (elapsedTime >= checkFrequency)
		{
			if (GameManager.Instance.player.transform.position.z > gameObject.transform.position.z + 10.0f)
			{
				// Members of a parent whose name contains "Group" deactivate the whole parent,
				// which hides their siblings too.
				if (gameObject.transform.parent != null && gameObject.transform.parent.name.IndexOf("Group") > -1)
				{
					gameObject.transform.parent.gameObject.SetActive(false);
				}
				else
				{
					gameObject.SetActive(false);
				}
			}

			elapsedTime = 0.0f;
		}
		// The timer is checked before it grows, so the first check comes about two seconds after
		// the obstacle starts updating.
		elapsedTime += Time.smoothDeltaTime;
	}
}
