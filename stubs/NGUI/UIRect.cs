// Stand-in for NGUI's UIRect (outside code that can't be had): the base of widgets and panels.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	/// <summary>
	/// One edge's anchor; only the pixel offset is kept, nothing is laid out from it.
	/// </summary>
	public class AnchorPoint
	{
		public int absolute = 0;
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint();
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint();

	public abstract float alpha { get; set; }
}
