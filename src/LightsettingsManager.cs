/*
 * Picks one SerializePrefab from lightsettings, at random unless specificLightSettingsLoad is 0 or
 * more, and replaces the SerializePrefab found in the scene with it.
 */
using UnityEngine;

public class LightsettingsManager : MonoBehaviour 
{
	public int specificLightSettingsLoad = -1;
    public void Loading()
    {
        SerializePrefab environmentSettings = FindObjectOfType(typeof(SerializePrefab)) as SerializePrefab;
        int lightsetting = 0;
		if (specificLightSettingsLoad < 0)
			lightsetting = Random.Range (0, lightsettings.Length);
		else
			lightsetting = specificLightSettingsLoad;
        // Replacement is skipped when the scene object's name equals the chosen prefab's name.
        if (lightsettings [lightsetting].gameObject.name != environmentSettings.gameObject.name)
        {
            lightsettings[lightsetting].gameObject.transform.position = Vector3.zero;
            Destroy(environmentSettings.gameObject);
            Instantiate(lightsettings[lightsetting]);
        }
    }
    public SerializePrefab[]lightsettings;
}
