/*
 * Pairs a swipe gesture with the waypoint where it happens, and writes the pair as a JSON object
 * (T holds the gesture as an int, P the waypoint's own JSON) or reads it back.
 */
using UnityEngine;

public class NPCAction : IJSONEntity
{
    public SwipeGestures.Gesture actionType;
    public Waypoint positionOfAction;

    /// <summary>
    /// Starts from Gesture.None and a new Waypoint, so PopulateFromJSON has an object to fill by
    /// reference.
    /// </summary>
    public NPCAction()
        : this(SwipeGestures.Gesture.None, new Waypoint())
    {
    }

    public NPCAction(SwipeGestures.Gesture gesture, Waypoint wp)
    {
        this.actionType = gesture;
        this.positionOfAction = wp;
    }

    public string EncodeJSON()
    {
        string json = "{";
        json = json + "\"T\":" + (int)this.actionType;
        json = json + ",\"P\":" + this.positionOfAction.EncodeJSON();
        json = json + "}";
        return json;
    }

    public void PopulateFromJSON(JSONWrapper json)
    {
        // A missing T key yields -1 cast to the gesture enum.
        this.actionType = (SwipeGestures.Gesture)json.GetInt("T", -1);
        json.Get<Waypoint>("P", ref this.positionOfAction);
    }
}
