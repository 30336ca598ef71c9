using System;
using UnityEngine;

public class DataReadWrite
{
	/// <summary>
	/// data[0] is the resource path written by WriteBasicTRS; 1-3 position, 4-6 Euler rotation, 7-9
	/// scale. Fewer than ten fields throws.
	/// </summary>
	public static void ReadBasicTRS(string[] data, GameObject gameObject)
	{
		gameObject.transform.position = new Vector3(float.Parse(data[1]), float.Parse(data[2]), float.Parse(data[3]));
		gameObject.transform.eulerAngles = new Vector3(float.Parse(data[4]), float.Parse(data[5]), float.Parse(data[6]));
		gameObject.transform.localScale = new Vector3(float.Parse(data[7]), float.Parse(data[8]), float.Parse(data[9]));
	}

	/// <summary>
	/// Serializes a WritesBasicTRS Data
	/// </summary>
	/// <returns>The string containing the data</returns>
	/// <param name="levelObject">Level Object to read coordinates from</param>
	public static string WriteBasicTRS(LevelObject levelObject)
	{
		Transform transform = levelObject.gameObject.transform;
		// Ten comma-separated fields; resourcePath must hold no comma or ReadBasicTRS reads
		// shifted values. Numbers format and parse with the current culture.
		string data = levelObject.resourcePath
						+ ',' + transform.position.x
						+ ',' + transform.position.y
						+ ',' + transform.position.z
						+ ',' + transform.eulerAngles.x
						+ ',' + transform.eulerAngles.y
						+ ',' + transform.eulerAngles.z
						+ ',' + transform.localScale.x
						+ ',' + transform.localScale.y
						+ ',' + transform.localScale.z;

		return data;
	}



}
