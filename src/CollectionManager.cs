/*
 * Manages pooled pickups and the timed powerups of the endless run. Loading must run first: it
 * builds one pool shared by powerups and scents, attaches the magnet to the player and loads the
 * powerup trails. CollectWayPoints counts passed waypoints and, after each full group, queues
 * spawn positions; GeneratePowerup, called per waypoint, spawns a pooled powerup when its count
 * reaches the head of that queue. CollectPowerup starts an effect and its trail and blocks further
 * powerups through activeSkill until the effect ends; InterruptPowerUpShield ends it early.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using zenrara;

/// <summary>
/// This is the script which controls the pickup objects in the game.
/// </summary>
public class CollectionManager : MonoBehaviour, ITriggerEnterReceiver
{
    // Holds the Pick Up game object
    public GameObject[] collections;
    public GameObject[] powerups;

    public GameObject magnet;

    [HideInInspector]
    public PowerupTrails poweruptrails;

    // A manager for the Pick Up pooling system
    CollectionPoolManager poolmanagerScents;
    /// <summary>
    /// Loading points this at the same pool object as poolmanagerPowerups.
    /// </summary>
    CollectionPoolManager poolmanagerPowerups;

    // Holds the amount of Pick ups we should pool
    public int scentsPerPool = 5;
    public int powerupsPerPool = 5;

    /// <summary>
    /// Group size, set in Loading: waypoints per powerup group times the lane count. It stays 0
    /// when the endless manager has no powerup settings.
    /// </summary>
    int amountOfWaypointsForPowerupGeneration;
    /// <summary>
    /// Waypoints passed since the last spawn position; GeneratePowerup restarts it at 0 after each
    /// hit.
    /// </summary>
    int currentWayPointIndex;
    int collectedWayPointIndex;
    Queue<int> generateWaypointsAtIndex;
    /// <summary>
    /// The powerup index picked by the previous spawn, kept between calls so a later spawn can
    /// refuse to repeat it.
    /// </summary>
    int item = -1;
    /// <summary>
    /// While true, CollectPowerup ignores every new powerup.
    /// </summary>
    bool activeSkill = false;
    // Counts the hits that interrupted a powerup, so a timer that outlives one ends nothing of the next.
    int interruptions;


    void ITriggerEnterReceiver.OnTriggerEnter(Collider col)
    {
        // both actions are decoupled from the CollectionManager and therefore use the Receivers of the "ForwardTrigger" script
    }

    /// <summary>
    /// Loading this instance.
    /// </summary>
	public void Loading()
    {
        // Get the CollectionPoolManager Script off of the child gameObject
        poolmanagerPowerups = GetComponentInChildren<CollectionPoolManager>();

        // Initialize the pools
        poolmanagerPowerups.Init(powerups, powerupsPerPool);

        poolmanagerScents = poolmanagerPowerups;

        // use the same pool to optimize performance
        poolmanagerScents.ExtendPool(collections, scentsPerPool);

        // Without powerup settings the group size stays 0, and because CollectWayPoints increments
        // before comparing, its count never equals 0, so nothing is ever queued.
        if (GameManagerEndless.Instance.powerups != null)
        {
            amountOfWaypointsForPowerupGeneration = GameManagerEndless.Instance.powerups.amountOfWayPointsInPowerupGroup * GameManagerEndless.Instance.lanesmanager.laneCount;
        }        

        generateWaypointsAtIndex = new Queue<int>();

    
        var ft = magnet.AddComponent<FollowTransform>() as FollowTransform;
        ft.target = GameManager.Instance.player.transform;

        magnet.GetComponent<ForwardTrigger>().AddReceiver(this);
        // The magnet stays inactive until a magnet powerup switches it on.
        magnet.SetActive(false);

        poweruptrails = Instantiate(Resources.Load("Gameobjects/PowerupTrails", typeof(PowerupTrails))) as PowerupTrails;
        poweruptrails.target = GameManager.Instance.player.transform;
    }

    public void CollectWayPoints()
    {
        collectedWayPointIndex++;
        // After each full group, every probability entry gets a roll of 1..100. A hit schedules
        // one spawn in that entry's slice of the group. For example, a group of 20 with 2 entries
        // gives slices 0..9 and 10..19.
        if (collectedWayPointIndex == amountOfWaypointsForPowerupGeneration)
        {
            for (int i = 0; i < GameManagerEndless.Instance.powerups.totalPowerupProbabilityArray.Count; i++)
            {
                // Range with int bounds excludes the upper one, so rolls are 1..100: an entry of
                // 100 always hits and an entry of 0 never does.
                int luckyLuke = UnityEngine.Random.Range(1, 101);
                if (luckyLuke <= GameManagerEndless.Instance.powerups.totalPowerupProbabilityArray[i])
                {
                    // Integer division drops the remainder: a group of 21 with 2 entries still
                    // gives slices of 10, so index 20 is never chosen.
                    int newHalf = amountOfWaypointsForPowerupGeneration / GameManagerEndless.Instance.powerups.totalPowerupProbabilityArray.Count;
                    int randomNumberInHalf = UnityEngine.Random.Range((newHalf) * i, (newHalf) * (i + 1));
                    generateWaypointsAtIndex.Enqueue(randomNumberInHalf);
                }
            }
            collectedWayPointIndex = 0;
        }
    }

    public void GeneratePowerup(Vector3 waypoint)
    {
        if (poolmanagerPowerups == null)
        {
            return;
        }

        if (generateWaypointsAtIndex.Count > 0)
        {
            // The counter only advances while something is queued, and it restarts after each hit,
            // so each queued value is counted from the previous spawn, not from the group start.
            if (currentWayPointIndex == generateWaypointsAtIndex.Peek())
            {
                // Rolls 0..100, and the first entry greater than the roll wins: with entries 30,
                // 60 and 101, a roll of 45 picks index 1. If no entry exceeds the roll, item keeps
                // its earlier value.
                int luckyLuke = UnityEngine.Random.Range(0, 101);
                // Only a spawn in the first slice clears item; a later spawn keeps the previous
                // pick, so the branch below can cancel a repeat.
                if(currentWayPointIndex < amountOfWaypointsForPowerupGeneration / GameManagerEndless.Instance.powerups.totalPowerupProbabilityArray.Count)
                item = -1;
                for (int i = 0; i < GameManagerEndless.Instance.powerups.individualPowerupProbabilityArray.Count; i++)
                {
                    if (luckyLuke < GameManagerEndless.Instance.powerups.individualPowerupProbabilityArray[i])
                    {
                        if (item == i)
                        {
                            item = -1;
                            Debug.Log("the previous first half item generated the same powerup. Dont generate for the other half");
                        }
                        else
                        {
                            item = i;
                        }
                        break;
                    }
                }
               
                if (item > -1)
                {
                    GameObject instance = poolmanagerPowerups.GetObjectPool(item);
                    if(instance != null)
                        instance.transform.position = waypoint + new Vector3(0f, 0.5f, 0);
                }
                // Set to -1 so the increment below leaves it at 0 for the next queued position.
                currentWayPointIndex = -1;
                generateWaypointsAtIndex.Dequeue();

            }
            currentWayPointIndex++;
        }
    }
		       
    public Collectible GetScentByProbability(float percentage)
    {
        if (poolmanagerScents == null)
        {
            return null;
        }
        int randomNumber = 100;
        // A percentage of 100 or more skips the roll and always spawns; otherwise 30 means a roll
        // of 1..30 out of 1..100, a 30 percent chance.
        if (percentage < 100)
        {
            randomNumber = UnityEngine.Random.Range(1, 101);
        }

        if (randomNumber <= percentage)
        {
            GameObject instance = poolmanagerScents.GetObjectPool(4);
            if (instance != null)
            {
                return instance.GetComponent<Collectible>();
            }

        }    
        return null;
    }

    public Vector3 GetScentHeight(Obstacle obstacle)
    {
        // so sind die 30 cm vom Boden berücksichtigt
        Vector3 vector = new Vector3(0.0f, 0.5f, 0.0f);
        if(obstacle != null)
        { 
            // Walk-over obstacles place the scent 1 above the obstacle height and jumps place it
            // at that height; any other type, or no obstacle, keeps y at 0.5.
            switch(obstacle.GetObstacleType())
            {
                    case Obstacle.Type.WalkOverH1D1:
                    case Obstacle.Type.WalkOverH1D2:
                        vector.y = obstacle.GetHeight() + 1f;
                        break;
                    case Obstacle.Type.Jump:
                        vector.y = obstacle.GetHeight();
                        break;
            }
        }
        return vector;
    }

    public void CollectPowerup(MonoBehaviour type)
    {
        // The exact type is compared, so a subclass of Powerup is not handled.
        if (type.GetType() == typeof(Powerup))
        { 
            if(activeSkill)
            {
                //nothing happens
                return;
            }
            // The trail starts before the switch and uses the enum value as its index.
            poweruptrails.StartTrail((int)((Powerup)type).powerupType);

            float timeToListenToUI = 0f;

            // A powerup type outside the switch still reports this default skill, with a time of
            // 0.
            zenrara.WolfPackManager.SkillType whatskillDoIHelpWith = WolfPackManager.SkillType.Super_Sense;
            int run = interruptions;

            switch (((Powerup)type).powerupType)
            {
                case Powerup.PowerupType.magnet:
                    GameManager.Instance.audiomanager.playPickUpSound("collectsuperscent");
                    this.magnet.SetActive(true);
                    whatskillDoIHelpWith = WolfPackManager.SkillType.Super_Sense;
                    timeToListenToUI = GameManagerEndless.Instance.powerups.powerupTimes[3];
                    activeSkill = true;
                    this.DoAfterSeconds(timeToListenToUI, () => {
                        // The magnet is switched off before the check, so even after an
                        // interruption it lasts its full time.
                        this.magnet.SetActive(false);
                        if (run != interruptions) return;
                        poweruptrails.StopTrail();
                        activeSkill = false;
                    });
                    break;
                case Powerup.PowerupType.automode:
                    GameManager.Instance.audiomanager.playPickUpSound("collectmoonpath");
                    whatskillDoIHelpWith = WolfPackManager.SkillType.Moon_Path;

                    timeToListenToUI = GameManagerEndless.Instance.powerups.powerupTimes[1];

                    var player = GameManager.Instance.player.gameObject;
                   
                    activeSkill = true;
                    var auto = player.AddComponent<PlayerAutomode>();
                    auto.SetToBeInvincible(timeToListenToUI, poweruptrails);

                    // Automode has no timer here: it ends when PlayerAutomode calls onEnd, which
                    // removes the component and frees activeSkill, and the interrupt count is not
                    // checked.
                    auto.onEnd = () => { 
                        auto.onEnd = null; 
                        poweruptrails.StopTrail();
                        Destroy(player.GetComponent<PlayerAutomode>());
                        activeSkill = false;
                    };
                   
                    break;
                case Powerup.PowerupType.invincible:
                    GameManager.Instance.audiomanager.playPickUpSound("collectshield");
                    whatskillDoIHelpWith = WolfPackManager.SkillType.Shadow_Shield;
                    timeToListenToUI = GameManagerEndless.Instance.powerups.powerupTimes[0];
                    GameManager.Instance.player.playerIsInvincible = true;
                    activeSkill = true;
                    this.DoAfterSeconds(timeToListenToUI, () => {
                            if (run != interruptions) return;
                            poweruptrails.StopTrail();
                            GameManager.Instance.player.playerIsInvincible = false;
                            activeSkill = false;
                        });

                    break;
                case Powerup.PowerupType.multiplier:
                    GameManager.Instance.audiomanager.playPickUpSound("collectmultiplier");
                    whatskillDoIHelpWith = WolfPackManager.SkillType.Multiplier;
                    timeToListenToUI = GameManagerEndless.Instance.powerups.powerupTimes[2];
                    Scent.multipliedParticleSize = Scent.originalParticleSize * 2;
                    activeSkill = true;
                    this.DoAfterSeconds(timeToListenToUI, () => {
                        // The particle size is restored before the check, so it ends on time even
                        // after an interruption.
                        Scent.multipliedParticleSize = Scent.originalParticleSize;
                        if (run != interruptions) return;
                        poweruptrails.StopTrail();
                        activeSkill = false;
                    });
                    break;
            }

            if (ZenraRaManager.Instance != null)
                ZenraRaManager.Instance.PickupCollected(whatskillDoIHelpWith, timeToListenToUI);
        }
    }

    /// <summary>
    /// This always clears the shield and the skill flag, whichever powerup is active. A pending
    /// timer still fires later, but only ends the magnet or the multiplier, not a later powerup.
    /// </summary>
    public void InterruptPowerUpShield()
    {
            interruptions++;
            activeSkill = false;
            GameManager.Instance.player.playerIsInvincible = false;
            if (ZenraRaManager.Instance != null)
            {
                // The cancellation is always reported as Shadow_Shield, whichever powerup was
                // active.
                ZenraRaManager.Instance.PickupCancelled(WolfPackManager.SkillType.Shadow_Shield, 0);
            }
            poweruptrails.StopTrail();
    }

}
