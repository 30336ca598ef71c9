using UnityEngine;

/// <summary>
/// A track point read from and written to JSON; occupiedBy marks what, if anything, stands on it.
/// </summary>
public class Waypoint : IJSONEntity
{
	public Vector3 position;	// The co-ordinates we read from the file

	public GameObject occupiedBy;

	/*
	 * We provide multiple constructors so that we can initialise this structure in various ways
	 */
	public Waypoint() : this(0, 0, 0) {}
	
	public Waypoint(float x, float y, float z) {
		position = new Vector3(x, y, z);
	}
	
	public Waypoint(Vector3 position) {
        this.position = position;
    }

	public string EncodeJSON()
	{
		string encodedJSON = "{";
		// The format keeps at least one integer digit and exactly two decimals, so 3.456 becomes
		// "3.46".
		encodedJSON += "\"X\":" + position.x.ToString("####0.00");
		encodedJSON += ",\"Y\":" + position.y.ToString("####0.00");
		encodedJSON += ",\"Z\":" + position.z.ToString("####0.00");
		encodedJSON += "}";
		return encodedJSON;
	}

	/// <summary>
	/// A missing key reads as zero.
	/// </summary>
	public void PopulateFromJSON(JSONWrapper json)
	{
		position.x = json.GetFloat("X", 0);
		position.y = json.GetFloat("Y", 0);
		position.z = json.GetFloat("Z", 0);
	}
}
