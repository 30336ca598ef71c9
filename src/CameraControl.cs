/*
 * Drives a chase camera that eases toward a point offset from the player, leans with the player's
 * lane and turns gradually toward a look point ahead of it. setWolfPos must run before the camera
 * moves: it supplies the target and the Player whose lane Update reads, sets the offset and snaps
 * the camera into place. Shake adds a short random jitter to the look point. EndGameMode switches
 * to a lower, further-along framing that looks straight at the target.
 */
using UnityEngine;
using zenrara;

public class CameraControl : MonoBehaviour
{
    private static CameraControl _instance;

    public Transform target;
    public Vector3 offset;
    public Vector3 lockedCoordinates = Vector3.one;

    public ParticleSystem particle;
    public GrayscaleEffect effect;
    private Player pl;
    private Vector3 final;
    private bool bEndMode;
    private float shakeTimer;
    /// <summary>
    /// Added to the look point's z in every lane; setWolfPos sets it to -1 for screens narrower
    /// than 16:9 in follow mode.
    /// </summary>
    private float moveZbackBecauseOfAspect;


    public static CameraControl Instance
    {
        get { return _instance; }
    }

    public void Awake()
    {
        _instance = this;
    }

    public void OnDestroy()
    {
        _instance = null;
    }

    public void OnApplicationQuit()
    {
        _instance = null;
    }

    private void Start()
    {
        bEndMode = false;
        shakeTimer = 0;
        moveZbackBecauseOfAspect = 0;
        // This position also serves as the offset until setWolfPos replaces it.
        transform.position = new Vector3(6.15f, 5.0f, -3);
        offset = transform.position;
        if (zenrara.Globals.gameMode == zenrara.Globals.GameMode.story)
        {
            if (zenrara.Globals.levelID == 7 || zenrara.Globals.levelID == 8)
            {
                effect.enabled = true;
                this.particle.active = true;
            }
        }
    }

    private void Update()
    {
        if (target == null)
        {
            return;
        }
        float easeZ = 4f;
        if (GameManagerEndless.Instance != null && GameManagerEndless.Instance.collectionmanager != null)
        {
            // Halving the z easing while the moon path trail shows makes the camera lag further
            // behind.
            if (GameManagerEndless.Instance.collectionmanager.poweruptrails.moonpathTrail.activeSelf)
            {
                easeZ = 2f;
            }
        }

        final.x = 0;
        final.y = target.position.y;
        final.z = target.position.z;

        float makeemoveback = 0f;
        // Lane 0 swings the camera left and forward, lane 1 centers it, and any other lane moves
        // it right and back; makeemoveback shifts the look point along z to match.
        if (pl.currentLane == 0)
        {
            final.x = -1;
            final.z += 1;
            makeemoveback = 1.2f + moveZbackBecauseOfAspect;
        }
        else if (pl.currentLane == 1)
        {
            final.x = -0;
            makeemoveback = 0f + moveZbackBecauseOfAspect;
        }
        else
        {
            final.x = 0.5f;
            final.z -= 0.5f;
            makeemoveback = -1.2f + moveZbackBecauseOfAspect;
        }
        // Each axis closes a fraction of its gap per frame, its factor times smoothDeltaTime: at
        // 60 fps, z with easeZ 4 covers about 6.7 percent and x about 1.7 percent.
        float x = Mathf.Lerp(transform.position.x, final.x + offset.x, Time.smoothDeltaTime * (1.00f));
        float y, z;
        if (!bEndMode)
        {
            y = Mathf.Lerp(transform.position.y, final.y + offset.y, Time.smoothDeltaTime * (2.00f));
            z = Mathf.Lerp(transform.position.z, final.z + offset.z, Time.smoothDeltaTime * (easeZ));
        }
        else
        {
            // End mode aims 2.5 lower and 4 further along z.
            y = Mathf.Lerp(transform.position.y, final.y + offset.y-2.5f, Time.smoothDeltaTime * (2.00f));
            z = Mathf.Lerp(transform.position.z, final.z + offset.z + 4f, Time.smoothDeltaTime * (easeZ));
        }
        transform.position = new Vector3(x, y, z);

        Vector3 lookAtTarget;
        float shakeAdd = 0;
        if (shakeTimer > 0)
        {
            // The integer roll is 0..99, so the jitter runs from -3.5 to 6.4, and the same value
            // is added to all three axes.
            shakeAdd = Random.Range(0, 100) / 10f - 3.5f;
            shakeTimer -= Time.deltaTime;
        }

        if (!bEndMode)
        {
            lookAtTarget = new Vector3(target.position.x / 2 + shakeAdd, 0.8f + target.position.y + shakeAdd, target.position.z + 3 + makeemoveback + shakeAdd) - transform.position;
        }
        else
        {
            lookAtTarget = target.position - transform.position;
        }


        if (GameManagerStory.Instance != null && GameManagerStory.Instance.storymode == GameManagerStory.StoryMode.Follow)
        {
            lookAtTarget.x = lookAtTarget.x + 2;
        }

        Quaternion rotation = Quaternion.LookRotation(lookAtTarget, Vector3.up);
        // Rotation also eases, by 1.5 times smoothDeltaTime clamped to at most 1.
        transform.rotation = Quaternion.Lerp(transform.rotation, rotation, Mathf.Clamp01(1.5f * Time.smoothDeltaTime));
    }

    public void Shake()
    {
        shakeTimer = 0.30f;
    }

    /// <summary>
    /// The mode argument is not read.
    /// </summary>
    public void EndGameMode(int mode)
    {
        bEndMode = true;
    }

    public void setWolfPos(Player playerWolf)
    {
        camera.backgroundColor = RenderSettings.fogColor;
        pl = playerWolf;
        target = pl.transform;
        if (GameManagerStory.Instance != null && GameManagerStory.Instance.storymode == GameManagerStory.StoryMode.Follow)
        {
            offset = new Vector3(8f, 4.5f, -4f);
            // For example, 4:3 gives 1.33, below 16:9, so the look point is pulled 1 back along z.
            float aspect = (float)Screen.width / (float)Screen.height;
            if (aspect < 1.7777778f)
            {
                moveZbackBecauseOfAspect = -1;
            }
        }
        else
        {
            offset = new Vector3(6f, 4.5f, -4f);
        }

        transform.position = new Vector3( offset.x + pl.transform.position.x, offset.y + pl.transform.position.y, offset.z + pl.transform.position.z);
    }
}
