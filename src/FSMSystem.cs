using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A state of the player's finite state machine: a table of transitions to other states, and the
/// hooks the machine and the player call.
/// </summary>
public abstract class FSMState
{
	protected Dictionary<Transition, StateID> map = new Dictionary<Transition, StateID>();
	protected StateID stateID;

	public StateID ID { get { return stateID; } }

	public void AddTransition(Transition trans, StateID id)
	{
		map[trans] = id;
	}

	public StateID GetOutputState(Transition trans)
	{
		StateID id;
		return map.TryGetValue(trans, out id) ? id : StateID.NullStateID;
	}

	public virtual void DoBeforeEntering() { }

	public virtual void DoBeforeLeaving() { }

	public virtual void PerformAction() { }

	public virtual void WaypointPassed() { }

	public virtual void OnCollisionEnter(Collision collision) { }

	public virtual void OnCollisionExit(Collision collision) { }
}

/// <summary>
/// Holds the states; the first one added is the current one. A transition that the current state
/// has no entry for is ignored.
/// </summary>
public class FSMSystem
{
	private List<FSMState> states = new List<FSMState>();

	public FSMState CurrentState { get; private set; }

	public StateID CurrentStateID { get { return CurrentState == null ? StateID.NullStateID : CurrentState.ID; } }

	public void AddState(FSMState s)
	{
		if (states.Exists(state => state.ID == s.ID))
		{
			return;
		}
		states.Add(s);
		if (states.Count == 1)
		{
			CurrentState = s;
		}
	}

	public void PerformTransition(Transition trans)
	{
		if (trans == Transition.NullTransition || CurrentState == null)
		{
			return;
		}
		StateID id = CurrentState.GetOutputState(trans);
		FSMState next = states.Find(state => state.ID == id);
		if (id == StateID.NullStateID || next == null)
		{
			return;
		}
		// The new state is current before it is entered, since entering it may end the game.
		CurrentState.DoBeforeLeaving();
		CurrentState = next;
		next.DoBeforeEntering();
	}
}
