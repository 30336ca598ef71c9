using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LanesManagerStory : LanesManager 
{
    private Queue<Waypoint> npcPath;
    /// <summary>
    /// Starts at 1 to skip the waypoint at index 0.
    /// </summary>
    private int waypointIndexPlayer = 1;
	protected override void SetupWayPoints ()
	{
			//Create the Lane in the most initial way. Generating one of the "Variants" that are must have present in a track
		for (int i = 0; i < numLanes; i++)
		{
			
			// Unlike the endless setup, no lanetype is assigned here.
			lanesArray[i] = new GameObject().AddComponent<Lane>();
			
			GameObject trackPiece = startLaneTrackPiece[i];
			lanesArray[i].EnqueueTrack(trackPiece);

		}

		//This is where we actually use the premade track to generate waypoints.
		int len = lanesArray[0].previousTrack.trackPiecePositions.Length;
		for (int j = 0; j < len; j++)
			for (int i = 0; i < numLanes; i++)
				lanesArray[i].GenerateWaypoint(j);
	}
	public void InitialiseNPCPath(List<Waypoint> waypoints)
	{
		npcPath = new Queue<Waypoint>(waypoints);
	}
	public override Waypoint GetWayPoint(int lane, bool playercontrolled)
    {
        // The player, or any caller before an NPC path exists, reads lane waypoints by an index
        // instead of consuming them.
        if (playercontrolled || npcPath == null)
            return lanesArray[lane].PeekWayPointAt(waypointIndexPlayer);


        if (npcPath != null && npcPath.Count != 0)
        {
            // Each NPC call consumes one waypoint; an empty path yields null.
            return npcPath.Dequeue();
        }
        return null;
    }
    public override void DestroyWayPoint(bool playercontrolled, int rows = 1)
    {
        // Only the index moves forward; lane waypoints are never deleted in story mode.
        if (playercontrolled)
            waypointIndexPlayer ++;
    }
}
