/*
 * Base for components that LevelData saves and restores as text.
 */
using UnityEngine;
using System.Globalization;

public abstract class Serializable : MonoBehaviour {

	public abstract string GetSerializedData();
	
	public abstract void SetSerializedData(string[] data, NumberFormatInfo nfi);
}
