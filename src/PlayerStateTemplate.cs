/// <summary>
/// A skeleton FSM state with NullStateID. Entering plays an empty clip name and leaving plays run,
/// both setting animation speed to the stored length of 0. Each waypoint passed fires
/// NullTransition, and nothing happens per frame.
/// </summary>
internal class PlayerStateTemplate : FSMState
{
	private string currentAnimationname = string.Empty;

	private float currentAnimationlength = 1f;

	private Player player;

	public PlayerStateTemplate(Player player)
	{
		stateID = StateID.NullStateID;
		this.player = player;
	}

	public override void DoBeforeEntering()
	{
		player.currentAnimation.Play(getEnterAnimation());
		player.currentAnimation.speed = currentAnimationlength;
	}

	public override void DoBeforeLeaving()
	{
		player.currentAnimation.Play(getExitAnimation());
		player.currentAnimation.speed = currentAnimationlength;
	}

	public override void PerformAction()
	{
	}

	public override void WaypointPassed()
	{
		player.SetTransition(Transition.NullTransition);
	}

	private string getEnterAnimation()
	{
		currentAnimationname = string.Empty;
		currentAnimationlength = 0f;
		return currentAnimationname;
	}

	private string getExitAnimation()
	{
		currentAnimationname = "run";
		currentAnimationlength = 0f;
		return currentAnimationname;
	}
}
