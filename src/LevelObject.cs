using UnityEngine;

/// <summary>
/// Marks an object that LevelData saves with a level; resourcePath is the prefab it is loaded from.
/// </summary>
public class LevelObject : MonoBehaviour {

	public string resourcePath;
}
