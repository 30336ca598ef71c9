using UnityEngine;

public class Storm : MonoBehaviour {

	/* 
	 * Class: Storm
	 * 
	 * The Storm class facilitates the lightning flashes to give the illusion of a storm.
	 * 
	 * Lightning flashes occur randomly once for a brief moment and 30% of time will have a second flash
	 * followed very quickly.
	 * 
	 */
	
	private const float CHANCE_OF_LIGHTNING = 0.005f;
	private const float CHANCE_OF_2ND_LIGHTNING = 0.3f;
	private const float LENGTH_OF_CHANCE_OF_2ND_LIGHTNING = 2.0f;
	private const float TOP_INTENSITY_OF_LIGHTNING = 6.0f;
	private const float SPEED_OF_LIGHTNING_FADE = 0.12f;
	
	private Light cookieLight;
	private float originalIntensity;
	private float chance;
	private float possibleSecondTimer;
	
	void Start() {
		cookieLight = null;
		chance = CHANCE_OF_LIGHTNING;
		possibleSecondTimer = 0.0f;
	}
	
	/// <summary>
	/// The light is looked up by name every frame until a "Cookie" object exists.
	/// </summary>
	void Update() {
		if (cookieLight == null) {
			GameObject cookie = GameObject.Find("Cookie");
			if (cookie != null) {
				cookieLight = cookie.GetComponent<Light>();
				originalIntensity = cookieLight.intensity;
			}
		} else {
	    	possibleSecondTimer -= Time.deltaTime;
	    	// Once the two-second window for a second flash ends, the chance goes back to the 0.5
	    	// percent per frame base.
	    	if (possibleSecondTimer < 0.0f) {
				chance = CHANCE_OF_LIGHTNING;
	    		possibleSecondTimer = -1.0f;
	    	}
	
	    	// The chance is checked per frame, so the flash rate depends on frame rate.
	    	if (Random.value < chance) {
	    		cookieLight.intensity = TOP_INTENSITY_OF_LIGHTNING;
	    		// A flash inside the window ends it, so there are never more than two flashes in a
	    		// row; 30% of first flashes open the window.
	    		if (possibleSecondTimer > 0.0f) {
					chance = CHANCE_OF_LIGHTNING;
		        	possibleSecondTimer = -1.0f;
		        } else if (Random.value < CHANCE_OF_2ND_LIGHTNING) {
					chance = CHANCE_OF_2ND_LIGHTNING;
		        	possibleSecondTimer = LENGTH_OF_CHANCE_OF_2ND_LIGHTNING;
		        }

				if(GameManager.Instance.audiomanager != null)
					GameManager.Instance.audiomanager.playStorm();
	      	} else {
	      		// Each frame removes 12 percent of the excess, for example from 6 toward an
	      		// original of 1: 6, 5.4, 4.87, and so on.
	      		cookieLight.intensity -= (cookieLight.intensity - originalIntensity) * SPEED_OF_LIGHTNING_FADE;
			}
		}
	}
}
