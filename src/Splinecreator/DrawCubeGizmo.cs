using UnityEngine;

namespace Splinecreator {
	/// <summary>
	/// Marks a track node; the editor draws it as a cube gizmo.
	/// </summary>
	public class DrawCubeGizmo : MonoBehaviour {
	}
}
