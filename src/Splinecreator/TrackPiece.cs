/*
 * Holds a piece's source mesh and vertical stretch mode; on Awake, also in the editor, an empty
 * MeshFilter gets the source mesh.
 */
using UnityEngine;

namespace Splinecreator{
[ExecuteInEditMode]
public class TrackPiece : MonoBehaviour {

	public enum Stretch
	{
		no,
		all,
		bottomOnly
		
	}
	
	public Mesh originalMesh = null;
	public Stretch verticalStretch = Stretch.no;
	
	void Awake()
	{
		if(this.GetComponent<MeshFilter>().sharedMesh == null)
		{
			this.GetComponent<MeshFilter> ().sharedMesh = originalMesh;
		}
	}
}
}
