using UnityEngine;
using System.Globalization;

public static class ParseColor 
{
	/// <summary>
	/// Up to four comma-separated floats fill r, g, b and a in order. Missing channels stay 0, so
	/// "1,0,0" has an alpha of 0. Numbers keep a '.' whatever the culture.
	/// </summary>
	public static Color FromString(string col)
	{
		string[] parts = col.Split(","[0]);
		Color newColor = new Color();
		for(int i = 0; i < parts.Length; i++)
		{
			newColor[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
		}
		return newColor;
	}
	
	public static string ToString(Color col)
	{
		string returnString = string.Empty;
		returnString += col.r.ToString(CultureInfo.InvariantCulture) + "," + col.g.ToString(CultureInfo.InvariantCulture) + "," + col.b.ToString(CultureInfo.InvariantCulture) + "," + col.a.ToString(CultureInfo.InvariantCulture);
		return returnString;	
	}
}
