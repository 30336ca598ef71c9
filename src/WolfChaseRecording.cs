using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Holds the level name, start lane, waypoints and actions of a wolf chase
/// and serializes them to and from a JSON format string.
/// </summary>
[System.Serializable]
public class WolfChaseRecording : IJSONEntity {

	/// <summary>
	/// Written under key L and read back with an empty fallback.
	/// </summary>
	private string levelName;	//PARAMETER NAME
	private int startLane;
    public List<Waypoint> waypoints;        //Contains all waypoints from the level file, ordered by appearance 
    public List<NPCAction> actions;

    /// <summary>
    /// Initializes a new instance of the <see cref="WolfChaseRecording"/> class and sets the starting lane to 0.
    /// </summary>
    public WolfChaseRecording()
        : this(string.Empty)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="WolfChaseRecording"/> class by specifying a given levelname
    /// strings
    /// </summary>
    /// <param name="levelName">Name of the level file</param>
    public WolfChaseRecording(string levelName)
    {
        this.startLane = 0;
        this.levelName = levelName;
        this.waypoints = new List<Waypoint>();
        this.actions = new List<NPCAction>();
    }

	/// <summary>
	/// Builds a JSON string from the level name, the start lane and the serialized
	/// NPCAction objects and WayPoint objects lists.
	/// </summary>
	/// <returns>The JSON string.</returns>
	public string EncodeJSON() {
		string json = "{";
		// Keys are single letters: L level, SL start lane, W waypoints, A actions;
		// PopulateFromJSON reads the same keys.
		json += "\"L\":\"" + this.levelName + "\"";
		json += ",\"SL\":\"" + this.startLane + "\"";
		// Each element writes its own object in list order; two waypoints give "W":[{..},{..}], an
		// empty list gives "W":[].
		json += ",\"W\":[" + string.Join(",", this.waypoints.ToArray().Select(arg => arg.EncodeJSON()).ToArray()) + "]";
		json += ",\"A\":[" + string.Join(",", this.actions.ToArray().Select(arg => arg.EncodeJSON()).ToArray()) + "]";
		json += "}";
		return json;
	}

	/// <summary>
	/// Decodes string members (coherent with the fields found in the WolfChaseRecording object) from a JSON string
	/// of the same format (which would've been printed out maintaing its respective schema by a WolfChaseRecording method)
	/// and deserializes the WayPoint objects and NPCAction objects 
	/// maintained inside the lists of the WolfChaseRecording object.
	/// </summary>
	/// <param name="json">Json wrapper.</param>
	
	public void PopulateFromJSON(JSONWrapper json) {
		// Missing keys fall back to an empty name and lane 0.
		this.levelName = json.GetString("L", string.Empty);
		this.startLane = json.GetInt("SL", 0);
		json.Get<Waypoint>("W", ref this.waypoints);	//uses a reference to the original WayPoint List maintained in the WolfChaseRecording object
		json.Get<NPCAction>("A", ref this.actions);		//uses a reference to the original NPCAction List maintained in the WolfChaseRecording object
	}
}
