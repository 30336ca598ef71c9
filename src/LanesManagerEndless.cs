using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class LanesManagerEndless : LanesManager 
{

    #region fields
    private int currentTracksInScene;
    private float currentFurthestTrackPoint;
    private TrackPoolManager poolmanager;
    #endregion

    #region variables
    public int optimise_maxTracksInLane = 3;
    #endregion
    #region statics
    [HideInInspector]
    public static string loadedTrackType = string.Empty;
    #endregion

    #region inherited methods
    public override void Loading()
    {
        poolmanager = gameObject.GetComponentInChildren<TrackPoolManager>();
        string[] tracktypes = new string[] { "River", "Dry", "Muddy" };
        // The int overload of Random.Range excludes the upper bound, so the index is 0, 1 or 2.
        int index = Random.Range(0,tracktypes.Length);
        GameObject[] unsortedTracks = Resources.LoadAll<GameObject>("Tracks/" + tracktypes[index]);
		// If the chosen folder is empty, the code falls back once to the first type; that folder
		// is not checked again.
		if (unsortedTracks.Length < 1){
			index = 0;
			unsortedTracks = Resources.LoadAll<GameObject>("Tracks/" + tracktypes[index]);
		}
        loadedTrackType = tracktypes[index];
        // Sorting by a fresh Guid per element shuffles the order.
        unsortedTracks = unsortedTracks.OrderBy(a => System.Guid.NewGuid()).ToArray();
        List<GameObject> trackSectionsToPool = new List<GameObject>();
        foreach (GameObject go in unsortedTracks)
        {
            go.transform.position = Vector3.zero;
            // Prefabs that carry a TrackRoot are start pieces, which come from the scene, so they
            // are not pooled.
            if (go.transform.GetComponent<TrackRoot>() != null){
                continue;
            }
            // Every other prefab must have at least three children; each child is pooled
            // separately, in child order.
            trackSectionsToPool.Add(go.transform.GetChild(0).gameObject);
            go.transform.GetChild(0).gameObject.transform.position = Vector3.zero;
            trackSectionsToPool.Add(go.transform.GetChild(1).gameObject);
            go.transform.GetChild(1).gameObject.transform.position = Vector3.zero;
            trackSectionsToPool.Add(go.transform.GetChild(2).gameObject);
            go.transform.GetChild(2).gameObject.transform.position = Vector3.zero;
        }
        
        // Pool size is twice the per-lane track limit, so 6 with the default of 3.
        poolmanager.InitPool(trackSectionsToPool.ToArray(), optimise_maxTracksInLane * 2);
        //Since we are done loading in/out tracks, we need to clean up the resources, just to be safe
        Resources.UnloadUnusedAssets();
        // This runs after the pool is set up, because base.Loading calls SetupWayPoints, which
        // pulls tracks from the pool.
        base.Loading();
    }
    protected override void SetupWayPoints()
    {
            //Create the Lane in the most initial way. Generating one of the "Variants" that are must have present in a track
        for (int i = 0; i < numLanes; i++)
        {
            lanesArray[i] = new GameObject().AddComponent<Lane>();
            // The cast relies on the x-sorted start pieces, so lane 0 is the first LaneType value.
            lanesArray[i].lanetype = (Lane.LaneType)i;
            GameObject trackPiece = startLaneTrackPiece[i];
            // Moves the start piece back by its end point's z. An end at z=12 ends up at z=0, so
            // the next piece joins at the origin.
            trackPiece.transform.position -= new Vector3 (0, 0, trackPiece.GetComponentInChildren <Splinecreator.TrackInformation>().endPoint.transform.position.z);
			lanesArray[i].EnqueueTrack(trackPiece);
				
            //Since we moved the track we need to regenerate that lanes positions.

            GenerateNewTrack(i);
        }

            //This is where we actually use the premade track to generate waypoints.
		int len = lanesArray[0].previousTrack.trackPiecePositions.Length;
		// Builds waypoints row by row across all lanes. Lane 0's previous track sets the row
		// count, so all lanes need the same number of positions.
		for (int j = 0; j < len; j++)
			for (int i = 0; i < numLanes; i++)
                lanesArray[i].GenerateWaypoint(j);
    }
    #endregion
    private void FixedUpdate()
    {
        //Ordinary check to see if conditions are right, if not cancel it
		if (GameManager.Instance == null || GameManager.Instance.player == null)
			return;

        //Increase waypoints and make sure we delete past tracks. behind player.
		if (GameManager.Instance.player.transform.position.z >= currentFurthestTrackPoint)
        {
            // Past tracks are recycled only once the count reaches numLanes*(max-1); with 3 lanes
            // and max 3, that is 6.
            bool deactivatepast = currentTracksInScene >= (numLanes * (optimise_maxTracksInLane - 1));
            for (int i = 0; i < numLanes; i++)
            {
                if (deactivatepast)
                    DeactivatePastTrack(i);
                GenerateNewTrack(i);
            }
            //This is where we actually use the premade track to generate waypoints.
			int len = lanesArray[0].previousTrack.trackPiecePositions.Length;
            Vector3 tempposition = Vector3.zero;
			for (int j = 0; j < len; j++)
            {
				for (int i = 0; i < numLanes; i++)
                {
                    tempposition = lanesArray[i].GenerateWaypoint(j);
                    // Powerups are placed only outside group mode, and only on waypoints no
                    // obstacle has taken.
                    if (GameManagerEndless.Instance.collectionmanager != null && GameManagerEndless.Instance.obstaclemanager != null && GameManagerEndless.Instance.obstaclemanager.generationtype != ObstacleManager.ObstacleGenerationType.group)
                    {
                        GameManagerEndless.Instance.collectionmanager.CollectWayPoints();
                        if (lanesArray[i].currentWaypoint.occupiedBy == null)
                            GameManagerEndless.Instance.collectionmanager.GeneratePowerup(tempposition);
                    }
                }
            }
        }
    }
    #region private methods
    private void GenerateNewTrack(int lane)
    {
		GameObject obj = poolmanager.PoolTrackByLane(lane);
        obj.transform.position = lanesArray[lane].GetEndPosition();
        // This is overwritten once per lane, so the last lane generated sets the trigger point.
        currentFurthestTrackPoint = obj.transform.position.z;
        lanesArray[lane].EnqueueTrack(obj);
        currentTracksInScene ++;
    }
    private void DeactivatePastTrack(int lane)
    {
        GameObject obj = lanesArray[lane].DequeueTrack();
        obj.SetActive(false);
        currentTracksInScene--;
    }
    #endregion
}
