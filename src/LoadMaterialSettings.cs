/*
 * Splits the attached text on '@' into section names each followed by a body, passing fog and
 * material bodies to ReadWriteSettings and checking the Prefabs body names this object.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LoadMaterialSettings : MonoBehaviour
{
	public TextAsset settingsFile;

	void Awake ()
	{
		if (settingsFile == null) {
			Debug.LogError ("There is no settingsfile attached to the athmosphere prefab!");
			return;
		}

		string[] allLines = settingsFile.text.Split ('@');

		for (int i = 0; i < allLines.Length; i++) {
			if (allLines [i] == "Fogsettings") {
				// ++i steps onto the body, so later checks and the loop's increment skip past it.
				ReadWriteSettings.LoadFogSettings (allLines [++i]);
			}
			if (allLines [i] == "Materials") {
				ReadWriteSettings.LoadMaterialSettings (allLines [++i]);
			}
			if (allLines [i] == "Prefabs") {
				var prefabName = gameObject.name.Replace ("(Clone)", string.Empty);

				if (!allLines [i + 1].Contains (prefabName)) {
					Debug.LogWarning ("The prefab and the setting file do not match each other. Change the prefab of the scene according to the setting file!");
				}
			}
		}
	}
}
