/*
 * Decides per waypoint call whether an obstacle appears. The caller owns the nextCheck countdown,
 * which is decremented on each call. When it reaches zero, a new gap is rolled from the current
 * checkpoint, and singleVSGroupPercentages chooses a single obstacle or a group. A group is one
 * pooled object with one child per lane, handed out over the later lane calls until generation
 * returns to single. Single-obstacle pools take indices 0 to n-1, and group pools follow them.
 */
using UnityEngine;

public class ObstacleManager : MonoBehaviour 
{

    #region enums
    public enum ObstacleGenerationType { single, group }
    #endregion
    #region fields
    [HideInInspector]
	public ObstacleGenerationType generationtype;
    private int singleObstacleAmount;
    private int groupObstacleAmount;
    #endregion

    #region variables
	public int objectsPerPool = 2;
    public ObstacleSingle[] singleObstacles;
    public ObstacleGroup[] groupsOfObstacles;
    #endregion
    #region private variables
    private ObstaclePoolManager poolmanager;
    private GameObject obstaclegroup;
    private float lastWaypointZ;
    #endregion

    #region statics
    /// <summary>
    /// Single obstacle prefabs are put on this layer, and LanesManager refuses a lane swap whose
    /// raycast hits it.
    /// </summary>
    public static int layer = 31;
    #endregion

    public void Loading()
    {
        singleObstacleAmount = singleObstacles.Length;
        groupObstacleAmount = groupsOfObstacles.Length;
        poolmanager = GetComponentInChildren<ObstaclePoolManager>();
        poolmanager.Init(singleObstacles, objectsPerPool);
        // Group pools hold 8 objects each and are appended after the singles, so group type i sits
        // at pool index singleObstacleAmount + i.
        poolmanager.ExtendPool(groupsOfObstacles, 8);
    }
    private void CalculateNextCheck(GameManagerEndless.CheckpointData currentCheckpoint, ref int nextCheck)
    {
        // The entries are cumulative thresholds for a roll from 1 to 100, and the first entry at
        // or above the roll sets nextCheck to its index + 1; with [50, 80, 100] and roll 63 the
        // result is 2. If no entry reaches the roll, nextCheck is unchanged.
        int roll = Random.Range(1, 101);
        for (int i = 0, len = currentCheckpoint.distancesBetweenObstacles.Count; i < len; i++)
        {
            if (roll <= currentCheckpoint.distancesBetweenObstacles[i])
            {
                nextCheck = i + 1;
                break;
            }
        }
    }
    public Obstacle AskForObstacle(ref int nextCheck, Waypoint wayPoint, Lane.LaneType lanetype)
    {
        // While a group is active, every lane type except left takes the next child of that group,
        // and a left-lane call falls through to a fresh decision.
        if (generationtype == ObstacleGenerationType.group && lanetype != Lane.LaneType.left )
        {
            // Group mode was chosen but no group object came from the pool, so the code falls back
            // to single mode and places nothing.
            if (obstaclegroup == null)
            {
                generationtype = ObstacleGenerationType.single;
                return null;
            }
            GameManagerEndless.CheckpointData currentCheckpoint = GameManagerEndless.Instance.GetCurrentCheckpoint();
            CalculateNextCheck(currentCheckpoint, ref nextCheck);
            // Integer halving, so a rolled gap of 3 becomes 1.
            nextCheck = nextCheck / 2;
            // The child index is the lane type's integer value, so each group's children must be
            // ordered to match the lanes.
            Transform child = obstaclegroup.transform.GetChild((int)lanetype);
            wayPoint.occupiedBy = child.gameObject;
            if (lanetype == Lane.LaneType.right || GameManager.Instance.lanesmanager.laneCount < 3)
                generationtype = ObstacleGenerationType.single;
            return child.GetComponent<Obstacle>();
        }
        if (--nextCheck <= 0)
        {
            // A single obstacle needs more than 2.6 units of z since the last placed one; the
            // countdown stays at or below zero, so the next call tries again.
            if (generationtype == ObstacleGenerationType.single && ((wayPoint.position.z - lastWaypointZ) <= 2.6f))
            {
                return null;
            }
            GameManagerEndless.CheckpointData currentCheckpoint = GameManagerEndless.Instance.GetCurrentCheckpoint();
            CalculateNextCheck(currentCheckpoint, ref nextCheck);
            
            this.obstaclegroup = null;
            // On the right lane the roll is 0, which selects single whenever
            // singleVSGroupPercentages[0] is at least 0.
            int rolleachtime = lanetype == Lane.LaneType.right ? 0 : Random.Range(1, 101);
            generationtype = rolleachtime <= currentCheckpoint.singleVSGroupPercentages[0] ? ObstacleGenerationType.single : ObstacleGenerationType.group;
            if (generationtype == ObstacleGenerationType.single)
            {
                Obstacle obs = GetObstacleSingle(currentCheckpoint);
                if (obs != null)
                    lastWaypointZ = wayPoint.position.z;
                return obs;
            }

            obstaclegroup = GetObstacleGroup(currentCheckpoint, lanetype);
            if (obstaclegroup != null)
            {
                lastWaypointZ = wayPoint.position.z;

                foreach (Transform child in obstaclegroup.transform)
                {
                    // Every child of the new group is moved 1000 units ahead of the player's z
                    // before the current lane's child is returned.
                    child.transform.position = new Vector3(0, 0, GameManager.Instance.player.transform.position.z + 1000);
                }
                return obstaclegroup.transform.GetChild((int)lanetype).GetComponent<Obstacle>();
            }
        }
        return null;
    }
    public Obstacle GetObstacleSingle(GameManagerEndless.CheckpointData currentCheckpoint)
    {
        if (poolmanager == null)
            return null;
        int roll = Random.Range(1, 101);
        // The thresholds are cumulative, and the first type whose threshold reaches the roll is
        // chosen; if that type's next slot is busy, the loop stops and returns null rather than
        // trying another type.
        for (int i = 0; i < singleObstacleAmount; i++)
            if (roll <= currentCheckpoint.singleobstacleTypePercentages[i])
            {
                GameObject obj = poolmanager.GetObjectPool(i);
                if (obj != null)
                {
                    Obstacle temp = obj.GetComponent<Obstacle>();
                    // The chosen type's checkpoint data is attached to the pooled obstacle.
                    temp.scentgenerationinformation = currentCheckpoint.singleObstacleData[i];
                    return temp;
                }
                else
                    break;
            }
        return null;
    }
    public GameObject GetObstacleGroup(GameManagerEndless.CheckpointData currentCheckpoint, Lane.LaneType lanetype)
    {
        if (poolmanager == null)
            return null;
        int roll = Random.Range(1, 101);
        for (int i = 0; i < groupObstacleAmount; i++)
            if (roll <= currentCheckpoint.groupTypePercentages[i])
            {
                // Group pools are offset past the single-obstacle pools.
                GameObject obj = poolmanager.GetObjectPool(singleObstacleAmount + i);
                if (obj != null)
                {
                    return obj;
                }
                else
                    break;
            }
        return null;
    }
    public Obstacle GetStackableObject()
    {
        if (poolmanager == null)
            return null;
        GameObject obj = poolmanager.GetObjectPool(3);
        if (obj != null)
            return obj.GetComponent<Obstacle>();
        return null;
    }
}
