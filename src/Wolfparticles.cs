/*
 * Shows at most one of three particle effects and keeps the object on a target. Start hides all
 * three. StartEmission first hides the effect shown last, then shows the chosen one and remembers
 * it; none shows nothing. Update copies the target's position every frame once a target is set.
 */
using UnityEngine;

public class Wolfparticles : MonoBehaviour {

   

    public GameObject runParticles;
    public GameObject duckParticles;
    public GameObject smashParticles;

    public enum EmissionType
    {
        none,
        run,
        duck,
        smash
    }

    [HideInInspector]
    public GameObject currentEmission;
    [HideInInspector]
    public Transform target;

    // Use this for initialization
    void Start () {
    	runParticles.gameObject.SetActive(false);
    	duckParticles.gameObject.SetActive(false);
    	smashParticles.gameObject.SetActive(false);
	}

    public void StartEmission(EmissionType emissiontype)
    {
        // Hiding the last effect first means that switching, for example from run to duck, never
        // leaves two effects showing.
        StopEmission();

        switch (emissiontype)
        {
            case EmissionType.run:
                runParticles.gameObject.SetActive(true);
                currentEmission = runParticles;
                break;
            case EmissionType.duck:
                duckParticles.gameObject.SetActive(true);
                currentEmission = duckParticles;
                break;
            case EmissionType.smash:
                smashParticles.gameObject.SetActive(true);
                currentEmission = smashParticles;
                break;
            default:
                break;
        }
        
    }

    void Update()
    {
        if (target == null)
        {
            return;
        }
        // Only the position follows; the rotation stays as it is.
        gameObject.transform.position = target.position;
    }

    public void StopEmission()
    {
        // Until an effect has been started there is nothing to hide.
        if (currentEmission == null)
        {
            return;
        }
        currentEmission.SetActive(false);
    }
}
