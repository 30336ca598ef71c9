/*
 * Converts fog, ambient light and material colours to and from '#'-separated text, with colours
 * handled by ParseColor. Each writer adds a "Fogsettings@" or "Materials@" prefix. The loaders
 * expect only the text after that prefix; if given the whole string, the first field would include
 * it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class ReadWriteSettings {

	public static void LoadFogSettings(string settingstring)
	{
		string[] cols = settingstring.Split("#"[0]);
		RenderSettings.fog = bool.Parse(cols[0]); 
		RenderSettings.fogColor = ParseColor.FromString(cols[1]); 
		// Enum.Parse also accepts the numeric text that WriteFogSettings writes, for example "3".
		RenderSettings.fogMode = (FogMode)System.Enum.Parse(typeof(FogMode), cols[2]);
		RenderSettings.fogDensity = float.Parse(cols[3], CultureInfo.InvariantCulture); 
		RenderSettings.fogStartDistance = float.Parse(cols[4], CultureInfo.InvariantCulture);
		RenderSettings.fogEndDistance = float.Parse(cols[5], CultureInfo.InvariantCulture); 
		RenderSettings.ambientLight = ParseColor.FromString(cols[6]);		
	}
	
	public static string WriteFogSettings()
	{
		string returnString = "Fogsettings@";
		returnString += RenderSettings.fog + "#";
		returnString += ParseColor.ToString(RenderSettings.fogColor) + "#";
		returnString += (int)RenderSettings.fogMode + "#";
		returnString += RenderSettings.fogDensity.ToString(CultureInfo.InvariantCulture) + "#";
		returnString += RenderSettings.fogStartDistance.ToString(CultureInfo.InvariantCulture) + "#";
		returnString += RenderSettings.fogEndDistance.ToString(CultureInfo.InvariantCulture) + "#";
		returnString += ParseColor.ToString(RenderSettings.ambientLight);
		return returnString;
	}
	
	public static void LoadMaterialSettings(string settingstring) {
		string[] materials = settingstring.Split("#"[0]);
		Dictionary<string, string> materialDict = new Dictionary<string, string>();
		for (int i = 0; i < materials.Length; i++) {
			string[] mat = materials[i].Split('-');
			// Skips empty entries, such as the one left after the final '#' or by a material that
			// had none of the listed properties.
			if (mat[0] == string.Empty) continue;
			
			materialDict[mat[0]] = mat[1];	
		}
			
		// Applies settings to every material that can be loaded from Resources and whose name
		// matches a saved entry.
		Material[] allMaterials = Resources.LoadAll<Material>(string.Empty);
		foreach (Material material in allMaterials)	{ 
			if (materialDict.ContainsKey(material.name)) {
				string[] properties = materialDict[material.name].Split('/');
				for (int i = 0; i < properties.Length; i++) {
					if (properties[i] == string.Empty) continue;
					
					string[] prop = properties[i].Split(':');
					// A field without ':' is the bare intensity number that WriteMaterialSettings
					// writes after LightColor.
					if (prop.Length < 2) {
						material.SetFloat("Intensity", float.Parse(prop[0], CultureInfo.InvariantCulture)); 
						continue;
					}
					material.SetColor(prop[0], ParseColor.FromString(prop[1]));
				}
			}
		}
	}

	/// <summary>
	/// Each material is written as "name-Prop:r,g,b,a/", followed by '#'. Every listed property
	/// must be a colour, read with GetColor. A material with none of the properties still adds a
	/// lone '#'.
	/// </summary>
	public static string WriteMaterialSettings(Material[] materials, string[] properties)
	{
		string returnString = "Materials@";

		for (int i = 0; i < materials.Length; i++) {
			string mat = string.Empty;			
			for (int j = 0; j < properties.Length; j++) {
				if (materials[i].HasProperty(properties[j]))
				{
					if (mat == string.Empty) {
						mat += materials[i].name + "-";
					}
					Color col = materials[i].GetColor(properties[j]);
					mat += properties[j] + ":" + ParseColor.ToString(col) + "/";
					if (properties[j] == "LightColor") {
						mat += materials[i].GetFloat("Intensity").ToString(CultureInfo.InvariantCulture) + "/";
					}
				}	
			}
			returnString += mat + "#";		
		}		
		
		return returnString;
	}
}
