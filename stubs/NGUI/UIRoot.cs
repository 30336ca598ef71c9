// Stand-in for NGUI's UIRoot (outside code that can't be had): the UI's top; one UI unit is one screen pixel.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public static float GetPixelSizeAdjustment(GameObject go)
	{
		return 1f;
	}
}
