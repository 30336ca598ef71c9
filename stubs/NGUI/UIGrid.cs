// Stand-in for NGUI's UIGrid (outside code that can't be had): lays its active children out in cells.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	/// <summary>
	/// Cells per row; 0 is one line.
	/// </summary>
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	void Start()
	{
		Reposition();
	}

	/// <summary>
	/// Every child, active or not, in transform order.
	/// </summary>
	public BetterList<Transform> GetChildList()
	{
		BetterList<Transform> list = new BetterList<Transform>();
		Transform t = transform;
		for (int i = 0; i < t.childCount; ++i) list.Add(t.GetChild(i));
		return list;
	}

	/// <summary>
	/// Null past the end.
	/// </summary>
	public Transform GetChild(int index)
	{
		BetterList<Transform> list = GetChildList();
		return (index >= 0 && index < list.size) ? list[index] : null;
	}

	/// <summary>
	/// Puts the active children in cells from the grid's origin, rightward and downward; inactive
	/// children take no cell.
	/// </summary>
	public void Reposition()
	{
		int cell = 0;
		foreach (Transform child in GetChildList())
		{
			if (!child.gameObject.activeSelf) continue;
			int along = maxPerLine > 0 ? cell % maxPerLine : cell;
			int across = maxPerLine > 0 ? cell / maxPerLine : 0;
			Vector3 pos = child.localPosition;
			if (arrangement == Arrangement.Horizontal)
			{
				pos.x = along * cellWidth;
				pos.y = -across * cellHeight;
			}
			child.localPosition = pos;
			++cell;
		}
	}
}
