/*
 * Rebuilds and saves a level as one text string. Records are separated by '*'. Each record is
 * comma fields whose first field is a Resources path, optionally followed by '#' and '%'-separated
 * "Type@values" component entries. Loading clears every LevelObject, then instantiates each record
 * under this transform and hands each component its values. Saving walks every LevelObject and
 * writes the same format back.
 */
using UnityEngine;
using System.Globalization;

public class LevelData : MonoBehaviour {
	/// <summary>
	/// Set in Awake and cleared on quit, so it is null before any instance wakes.
	/// </summary>
	private static LevelData instance = null;
	public static LevelData Instance {
		get { return instance; }
	}
	
	public void Awake () {
		instance = this;
	}
	
	public void OnApplicationQuit() {
		instance = null;
	}
	
	public void LoadLevel (TextAsset textAsset) {
		LoadLevel(textAsset.text);
	}
	
	public void LoadLevel (string levelData) {
		// Number format with '.' as decimal separator, passed to every component so values parse
		// the same way under any culture.
		NumberFormatInfo nfi = new CultureInfo(string.Empty, false).NumberFormat;
		nfi.NumberDecimalSeparator = ".";
		
		// Clearing first keeps repeated loads from stacking duplicates.
		ClearLevel();
		// The empty string of a scene without level objects loads no object.
		string[] levelObjects = levelData.Split(new char[] { '*' }, System.StringSplitOptions.RemoveEmptyEntries);
		
		foreach (string objects in levelObjects) {
			string[] objectComponents;
			string[] fullComponents = null;
			
			if (objects.IndexOf('#') != -1) {
				string[] splitted = objects.Split('#');
				
				objectComponents = (splitted[0]).Split(',');
				fullComponents = splitted[1].Split('%');
			}
			else {
				objectComponents = objects.Split(',');
			}
			
			string resourcePath = objectComponents[0];
			
			GameObject newObject = (GameObject)((GameObject)Object.Instantiate(Resources.Load(resourcePath)));
			DataReadWrite.ReadBasicTRS(objectComponents, newObject);
			
			if (newObject.GetComponent<LevelObject>() == null)
			{
				// Every loaded object ends up with a LevelObject, which is how SaveLevel and
				// ClearLevel find it later.
				newObject.AddComponent<LevelObject>().resourcePath = objectComponents[0];
			}
			
			newObject.transform.parent = transform;
			
			if (fullComponents != null) 
			{
				foreach (string _component in fullComponents) 
				{
					string[] splitComponent = _component.Split('@');
					
					string	componentTypeString = splitComponent[0];
					string[] componentData = splitComponent[1].Split(',');
					
					// The component is looked up by type name. SaveLevel writes GetType() names,
					// so the names match when this file's own output is loaded.
					Serializable component = (Serializable)newObject.gameObject.GetComponent(componentTypeString);
					if (component == null) {
						component = (Serializable)newObject.gameObject.AddComponent(componentTypeString);
					}
					component.SetSerializedData(componentData, nfi);
				}
				
			}
		}
	}
	
	public string SaveLevel () {
		LevelObject[] levelObjects = (LevelObject[]) FindObjectsOfType(typeof(LevelObject));
		
		string sLevelData = string.Empty;
		
		foreach(LevelObject levelObject in levelObjects) {
			sLevelData += DataReadWrite.WriteBasicTRS(levelObject);
			sLevelData += "#";
			Serializable[] components = levelObject.GetComponentsInChildren<Serializable>();
			foreach (Serializable component in components) {
				sLevelData +=  component.GetType() + "@" + component.GetSerializedData() + "%";
			}
			// Drops the trailing '%' or, when there are no Serializable components, the '#'. For
			// example "X#" becomes "X", which LoadLevel reads as a record without components.
			sLevelData = sLevelData.Substring(0, sLevelData.Length - 1);
			sLevelData += "*";
		}
		
		if (sLevelData.Length > 0) {
			// Removes the final '*'. With no level objects the result stays an empty string.
			sLevelData = sLevelData.Substring (0, sLevelData.Length - 1);
		}
		
		return sLevelData;
	}
	
	public void ClearLevel () {
		LevelObject[] levelObjects = (LevelObject[]) FindObjectsOfType(typeof(LevelObject));
		
		for(int a=0; a<levelObjects.Length; a++) {
			// Immediate destruction means the new objects created right after cannot be confused
			// with old ones in the same frame.
			DestroyImmediate(levelObjects[a].gameObject);
		}
	}

}
