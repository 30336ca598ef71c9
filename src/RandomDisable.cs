using UnityEngine;

/// <summary>
/// This component has no behaviour, so attaching it changes nothing.
/// </summary>
public class RandomDisable : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{	
	}
}
