/*
 * Keeps one lane's queue of track pieces and a queue of waypoints built from the latest track's
 * piece positions. EnqueueTrack has to come first: its first call creates the queues and records
 * the track whose pieces GenerateWaypoint reads. In endless mode each new waypoint first gets an
 * obstacle and then scents keyed to that obstacle. latestObstacle, stackedObstacle and
 * generateScentgroup carry decisions from one waypoint to the next, so results depend on call
 * order. Consumers peek ahead and delete passed waypoints from the front.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class Lane : MonoBehaviour
{
	/// <summary>
	/// Lane values are also used as integers: Loading names lanes with them, TrackRoot turns them
	/// into x offsets and TrackPoolManager uses them as pool indices.
	/// </summary>
	[Serializable]
	public enum LaneType
	{
		left,
		middle,
		right
	}
	public LaneType lanetype;

	public Waypoint currentWaypoint;
	public Splinecreator.TrackInformation previousTrack;

	/* Track queue.
	 * 
	 */
	Queue<GameObject> tracksQueue;
	/*
	 * IMPORTED WAYPOINT LIST
	 * The queue here is used to hold upcoming waypoints.
	 * This is a FIFO list.
	 * When a waypoint passes, it will be removed from this queue (dequeued).
	 */
	Queue<Waypoint> waypointsQueue;
	/// <summary>
	/// A short history of generated waypoints, capped at nine, which GenerateScents walks back
	/// through to place scents before an obstacle.
	/// </summary>
	Queue<Waypoint> previousWaypointsQueue;
	Queue<GameObject> gizmoQueue;

	/// <summary>
	/// A high walk-over obstacle held back and parked far below the track while a stackable object
	/// takes its waypoint. It is placed on a later free waypoint.
	/// </summary>
	Obstacle stackedObstacle;
	Obstacle latestObstacle;
	/// <summary>
	/// The number of scents still owed to the current group. While it is positive, free waypoints
	/// spawn a scent at 100% instead of 10%.
	/// </summary>
	int generateScentgroup;

	/// <summary>
	/// Passed by reference to AskForObstacle, which may change it between calls.
	/// </summary>
	int obstacleGenerationDistance = 10;

	/*
	 * LANE NAME QUICK ROUTE
	 */
	static int lanenumber = 0;
	public void Loading()
	{
		// The static counter is shared by all lanes, so the first three to load become Laneleft,
		// Lanemiddle and Laneright. A fourth would get Lane3, because 3 has no enum name.
		name = "Lane" + (LaneType)lanenumber;
		lanenumber++;
		/*
		 * Initialise the queues
		 */
		tracksQueue = new Queue<GameObject>();
		waypointsQueue = new Queue<Waypoint>();
		previousWaypointsQueue = new Queue<Waypoint>();

		// The integer overload of Range excludes its upper bound, so the value is 10 to 19.
		obstacleGenerationDistance = UnityEngine.Random.Range(10, 20);
	}

	public void EnqueueTrack(GameObject track)
	{
		// previousTrack is null only before the first track, so the first enqueue snaps the lane
		// to that track and creates the queues.
		if(previousTrack == null)
		{
			transform.position = track.transform.position;
			Loading();	// Initialise
		}
		// Add the track to the queue
		tracksQueue.Enqueue(track);

		// Then save the track we just generated so that we can get information out when generating waypoints
		previousTrack = track.GetComponentInChildren<Splinecreator.TrackInformation>();		// Find Spline
	}

	public Vector3 GenerateWaypoint(int waypointIndex)
	{
		// World position is the latest track's position plus the piece offset at waypointIndex.
		// previousTrack must already be set.
		Waypoint newWaypoint = new Waypoint(previousTrack.gameObject.transform.position + previousTrack.trackPiecePositions[waypointIndex]);

		if (GameManagerEndless.Instance != null)
		{
			// Obstacle placement comes first, because GenerateScents reads the latestObstacle that
			// GenerateObstacle just set.
			GenerateObstacle(newWaypoint);
			GenerateScents(newWaypoint);
		}
		else if (GameManagerStory.Instance != null)
		{
			DetectObstacles(newWaypoint);
		}

		// The lift is applied after obstacle and scent placement, so those use the unraised
		// position.
		newWaypoint.position += Vector3.up * 0.1f;		// Offset higher to make sure wolf sits on it
		waypointsQueue.Enqueue(newWaypoint);
		previousWaypointsQueue.Enqueue(newWaypoint);

		// This trims the history to nine entries. After the tenth is added, the count is 10, so
		// one entry is removed.
		for (; previousWaypointsQueue.Count >= 10; )
		{
			previousWaypointsQueue.Dequeue();
		}

		return newWaypoint.position;
	}

	public GameObject DequeueTrack()
	{
		return tracksQueue.Dequeue();
	}

	void DetectObstacles(Waypoint waypoint)
	{
		currentWaypoint = waypoint;
	}

	void GenerateObstacle(Waypoint waypoint)
	{
		currentWaypoint = waypoint;

		if(latestObstacle != null)
		{
			// A two-long walk-over placed on the previous waypoint also claims this one.
			// latestObstacle is cleared right after, so the claim reaches only one waypoint.
			if(latestObstacle.GetObstacleType() == Obstacle.Type.WalkOverH1D2 || latestObstacle.GetObstacleType() == Obstacle.Type.WalkOverH2D2)
			{
				currentWaypoint.occupiedBy = latestObstacle.gameObject;
			}
		}
		latestObstacle = null;

		if(GameManagerEndless.Instance.obstaclemanager != null)
			if (currentWaypoint.occupiedBy == null)
			{
				// A held stacked obstacle takes priority over asking the manager for a new one.
				if (stackedObstacle == null)
					latestObstacle = GameManagerEndless.Instance.obstaclemanager.AskForObstacle(ref obstacleGenerationDistance, currentWaypoint, lanetype);
				else
					latestObstacle = stackedObstacle;

				if (latestObstacle != null)
				{
					if (stackedObstacle)
						stackedObstacle = null;
					else if (GameManagerEndless.Instance.obstaclemanager.generationtype == ObstacleManager.ObstacleGenerationType.single)
					{
						// In single mode a high walk-over is parked 1000 units down and held, and
						// a stackable object from the manager is placed here instead.
						if (latestObstacle.GetObstacleType() == Obstacle.Type.WalkOverH2D2 || latestObstacle.GetObstacleType() == Obstacle.Type.WalkOverH2D1)
						{
							latestObstacle.transform.position = currentWaypoint.position + new Vector3(0, -1000, 0);
							stackedObstacle = latestObstacle;
							latestObstacle = GameManagerEndless.Instance.obstaclemanager.GetStackableObject();
						}
					}

					// GetStackableObject may return null, which leaves this waypoint free.
					if(latestObstacle != null)
					{
						latestObstacle.gameObject.transform.position = currentWaypoint.position;
						currentWaypoint.occupiedBy = latestObstacle.gameObject;
					}
				}
			}
	}

	void GenerateScents(Waypoint waypoint)
	{
		currentWaypoint = waypoint;

		if(GameManagerEndless.Instance != null)
			if (GameManagerEndless.Instance.collectionmanager != null)
			{
				Collectible generatedCollectible = null;
				if (latestObstacle != null)
				{
					// Scents are generated only around obstacles that are not Avoidable and that
					// carry scent information.
					if(latestObstacle.GetObstacleType() != Obstacle.Type.Avoidable)
					if (latestObstacle.scentgenerationinformation != null)
					{
						generatedCollectible = GameManagerEndless.Instance.collectionmanager.GetScentByProbability(
							latestObstacle.scentgenerationinformation.scentGenerationPercentage);

						if (generatedCollectible != null)
						{
							// scentRange holds the counts before, at (clamped to at most 1) and
							// after the obstacle. For example, {2,3,1} gives a group of 2+1+1=4:
							// the obstacle scent leaves 3, two pre-scents leave 1, and the next
							// free waypoint then spawns at 100%.
							int prescentsAmount = latestObstacle.scentgenerationinformation.scentRange[0];
							int scentsAmount = Mathf.Min(latestObstacle.scentgenerationinformation.scentRange[1], 1);
							int postscentsAmount = latestObstacle.scentgenerationinformation.scentRange[2];
							generateScentgroup = prescentsAmount + scentsAmount + postscentsAmount;

							// When no scent belongs at the obstacle, the fetched collectible is
							// switched off straight away.
							if (scentsAmount == 0)
								generatedCollectible.gameObject.SetActive(false);
							else
							{
								generatedCollectible.gameObject.transform.position =
									currentWaypoint.position +
									GameManagerEndless.Instance.collectionmanager.GetScentHeight(latestObstacle);

								generateScentgroup--;
							}
							// The current waypoint is not in the history yet, so counter 0 is the
							// previous waypoint. ElementAt needs prescentsAmount no larger than
							// the history count.
							for (int generateCounter = 0; generateCounter < prescentsAmount; ++generateCounter)
							{
								Waypoint preScentWaypoint =
									previousWaypointsQueue.ElementAt(previousWaypointsQueue.Count-1 - generateCounter);

								if (preScentWaypoint.occupiedBy == null)
								{
									generatedCollectible = GameManagerEndless.Instance.collectionmanager.GetScentByProbability(100.0f);

									if (generatedCollectible != null)
									{
										generatedCollectible.gameObject.transform.position =
											preScentWaypoint.position +
											GameManagerEndless.Instance.collectionmanager.GetScentHeight(null);
									}
								}

								// The count drops even when the waypoint is occupied, so skipped
								// pre-scents are not owed later.
								--generateScentgroup;
							}
						}
					}
				}
				else
				{
					// With no obstacle here, the count drops only when a collectible is actually
					// produced.
					if (waypoint.occupiedBy == null)
					{
						float scentgenerationpercentage = generateScentgroup > 0 ? 100 : 10;
						generatedCollectible = GameManagerEndless.Instance.collectionmanager.GetScentByProbability(scentgenerationpercentage);
						if (generatedCollectible != null)
						{
							generatedCollectible.gameObject.transform.position =
								waypoint.position + GameManagerEndless.Instance.collectionmanager.GetScentHeight(null);

							generateScentgroup--;
						}
					}
				}
			}
	}

	public Vector3 GetEndPosition()
	{
		return previousTrack.endPoint.transform.position;
	}

	public Waypoint PeekWayPoint()
	{
		return waypointsQueue.Peek();
	}

	/// <summary>
	/// Counts from the front, so the default of 1 is the waypoint after the one Peek returns.
	/// </summary>
	public Waypoint PeekWayPointAt(int ahead = 1)
	{
		return waypointsQueue.ElementAt<Waypoint>(ahead);
	}

	public void DeleteWayPoint(int amount)
	{
		// Dequeue throws on an empty queue, so amount must not exceed the queued count.
		for (; amount > 0; amount--)
		{
			waypointsQueue.Dequeue();
		}
	}
}
