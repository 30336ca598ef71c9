/*
 * Provides the shared lane setup. Loading finds every TrackRoot in the scene, with one lane per
 * start piece, and sizes lanesArray. It then calls the subclass's SetupWayPoints, which must fill
 * lanesArray. Lane-swap checks use a downward raycast at the target lane, and after a swap the
 * player's lane index is resynced from its x position.
 */
using UnityEngine;
using System.Linq;

public abstract class LanesManager : MonoBehaviour 
{
	#region VARIABLES

	// The current number of lanes in our game
    protected int numLanes;
    protected Lane[] lanesArray;
    protected GameObject[] startLaneTrackPiece;
    #endregion

    #region ABSTRACT METHODS
	protected abstract void SetupWayPoints();
	#endregion
	#region INHERITED METHODS
	public virtual void Loading()
	{
		TrackRoot[] sceneStartTracks = FindStartTracksInScene();
		
		startLaneTrackPiece = System.Array.ConvertAll(sceneStartTracks, (go => go.gameObject));
		if (startLaneTrackPiece.Length > 1) 
		{
			// Sorting by world x makes lane 0 the leftmost start piece, so lane indices run left
			// to right.
			startLaneTrackPiece = startLaneTrackPiece.OrderBy (vec => vec.gameObject.transform.position.x).ToArray ();
		}
		numLanes = startLaneTrackPiece.Length;
		
		lanesArray = new Lane[numLanes];

		SetupWayPoints();
	}
	#endregion
	private TrackRoot[] FindStartTracksInScene()
	{
		return FindObjectsOfType(typeof(TrackRoot)) as TrackRoot[];
	}
	#region PROPERTIES
	public int laneCount
	{
		get {return numLanes;}
	}
	#endregion
	#region PUBLIC METHODS

	// Called when changing lanes
	RaycastHit hitFutureLanePos;
	public bool AllowLaneSwap(Player player, int wantedLane)
	{
		// Only player-controlled movers are checked; any other mover may always swap.
		if (!player.isPlayerControlled)
			return true;

		// The ray starts above the player at the target lane's x and the player's current z, so it
		// tests the ground the player would land on.
		Vector3 origin = new Vector3 (lanesArray [wantedLane].transform.position.x, player.gameObject.transform.position.y + GameManager.Instance.castRayUpBy, player.gameObject.transform.position.z);
		Physics.Raycast (origin, Vector3.down, out hitFutureLanePos, GameManager.Instance.castRayDownBy);
		// A swap is refused when the ray hits nothing within castRayDownBy or hits an object on
		// the obstacle layer.
		if (hitFutureLanePos.collider != null && hitFutureLanePos.collider.gameObject.layer != ObstacleManager.layer)
			return true;
		else
			return false;
	}

	// Called after lane has been swapped. This is necessary because the MoveSide cannot be 100% certain that player is lined up with the lane it assumes
	public void VertifyPlayerAndLanePosition(Player player, float positionX)
	{
		for (int i = 0; i < laneCount; i++) 
		{
			// A lane matches when it is within 0.05 units in x; if none matches, currentLane keeps
			// its old value.
			if (Mathf.Abs(lanesArray[i].transform.position.x - positionX) < 0.05f) 
			{
				player.currentLane = i;
				break;
			}
		}
	}
    public virtual Waypoint GetWayPoint(int lane, bool playercontrolled)
    {
        return lanesArray[lane].PeekWayPoint();
    }
	public Vector3 GetWayPointAheadOfCurrentWaypoint(int lane, int aheadOfCurrentWaypoint = 1)
    {
		return lanesArray[lane].PeekWayPointAt(aheadOfCurrentWaypoint).position;
    }
    public virtual void DestroyWayPoint(bool playercontrolled, int rows = 1)
    {
        // Every lane drops the same number of rows, so the lanes' waypoint queues stay in step.
        foreach (Lane lane in lanesArray)
            lane.DeleteWayPoint(rows);
    }
	#endregion
}
