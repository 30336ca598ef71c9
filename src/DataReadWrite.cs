using System;
using System.Globalization;
using UnityEngine;

public class DataReadWrite
{
	/// <summary>
	/// data[0] is the resource path written by WriteBasicTRS; 1-3 position, 4-6 Euler rotation, 7-9
	/// scale. Fewer than ten fields throws.
	/// </summary>
	public static void ReadBasicTRS(string[] data, GameObject gameObject)
	{
		gameObject.transform.position = new Vector3(float.Parse(data[1], CultureInfo.InvariantCulture), float.Parse(data[2], CultureInfo.InvariantCulture), float.Parse(data[3], CultureInfo.InvariantCulture));
		gameObject.transform.eulerAngles = new Vector3(float.Parse(data[4], CultureInfo.InvariantCulture), float.Parse(data[5], CultureInfo.InvariantCulture), float.Parse(data[6], CultureInfo.InvariantCulture));
		gameObject.transform.localScale = new Vector3(float.Parse(data[7], CultureInfo.InvariantCulture), float.Parse(data[8], CultureInfo.InvariantCulture), float.Parse(data[9], CultureInfo.InvariantCulture));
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
		// shifted values. Numbers format and parse with the invariant culture.
		string data = levelObject.resourcePath
						+ ',' + transform.position.x.ToString(CultureInfo.InvariantCulture)
						+ ',' + transform.position.y.ToString(CultureInfo.InvariantCulture)
						+ ',' + transform.position.z.ToString(CultureInfo.InvariantCulture)
						+ ',' + transform.eulerAngles.x.ToString(CultureInfo.InvariantCulture)
						+ ',' + transform.eulerAngles.y.ToString(CultureInfo.InvariantCulture)
						+ ',' + transform.eulerAngles.z.ToString(CultureInfo.InvariantCulture)
						+ ',' + transform.localScale.x.ToString(CultureInfo.InvariantCulture)
						+ ',' + transform.localScale.y.ToString(CultureInfo.InvariantCulture)
						+ ',' + transform.localScale.z.ToString(CultureInfo.InvariantCulture);

		return data;
	}



}
