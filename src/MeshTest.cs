using UnityEngine;

public class MeshTest : MonoBehaviour
{
	
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Moves each vertex along its normal by sin(time) every frame, and the offsets add up from
		// frame to frame.
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		var vertices = mesh.vertices;
		var normals = mesh.normals;
		for(var i = 0; i < vertices.Length; i++){
			vertices[i] += normals[i] * Mathf.Sin(Time.time);
		}
		mesh.vertices = vertices;
	}
}
