using UnityEngine;

public enum StateID
{
	/// <summary>
	/// Zero is pinned here so an unset StateID reads as NullStateID.
	/// </summary>
	NullStateID   = 0
	,Start 
	,Run  
	,Jump  
	,Hit  
	,Barge 
	,Duck
	,End
}

public enum Transition
{
	NullTransition  = 0          // Use this transition to represent a non-existing transition in your system
	,OnRun  
	,OnSwipeUp  
	,OnSwipeDown  
	,OnTap  
	,OnNoCollision  
	,OnCollision  
	,OnGameEnd 
}
