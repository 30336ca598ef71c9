// Stand-in for the Standard Assets' MeshCombineUtility (used by CombineChildren).
using System.Collections.Generic;
using UnityEngine;

public class MeshCombineUtility
{
	// A struct, as CombineChildren adds one per material and changes subMeshIndex in between.
	public struct MeshInstance
	{
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
	}

	// One mesh holding each instance's submesh, moved by its matrix. Triangle strips are not
	// made: the triangles are kept as lists.
	public static Mesh Combine(MeshInstance[] combines, bool generateStrips)
	{
		List<Vector3> vertices = new List<Vector3>();
		List<Vector3> normals = new List<Vector3>();
		List<Vector2> uv = new List<Vector2>();
		List<int> triangles = new List<int>();
		foreach (MeshInstance combine in combines)
		{
			if (combine.mesh == null)
				continue;
			int offset = vertices.Count;
			Vector3[] meshVertices = combine.mesh.vertices;
			Vector3[] meshNormals = combine.mesh.normals;
			Vector2[] meshUV = combine.mesh.uv;
			for (int i = 0; i < meshVertices.Length; i++)
			{
				vertices.Add(combine.transform.MultiplyPoint(meshVertices[i]));
				normals.Add(i < meshNormals.Length ? combine.transform.MultiplyVector(meshNormals[i]).normalized : Vector3.zero);
				uv.Add(i < meshUV.Length ? meshUV[i] : Vector2.zero);
			}
			foreach (int index in combine.mesh.GetTriangles(combine.subMeshIndex))
				triangles.Add(index + offset);
		}
		Mesh mesh = new Mesh();
		mesh.name = "Combined Mesh";
		mesh.vertices = vertices.ToArray();
		mesh.normals = normals.ToArray();
		mesh.uv = uv.ToArray();
		mesh.triangles = triangles.ToArray();
		return mesh;
	}
}
