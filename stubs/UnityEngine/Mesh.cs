// Stand-in for UnityEngine's Mesh and MeshFilter (the engine is not here).
using System.Collections.Generic;

namespace UnityEngine
{
	// Keeps its arrays; reads hand out copies, as the engine's do, and writes replace them whole.
	public class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];
		Vector3[] m_Normals = new Vector3[0];
		Vector2[] m_UV = new Vector2[0];
		List<int[]> m_SubMeshes = new List<int[]> { new int[0] };
		Bounds m_Bounds;

		public Mesh()
		{
		}

		// Setting the vertices recalculates the bounds.
		public Vector3[] vertices
		{
			get { return (Vector3[])m_Vertices.Clone(); }
			set
			{
				m_Vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0];
				RecalculateBounds();
			}
		}

		public Vector3[] normals
		{
			get { return (Vector3[])m_Normals.Clone(); }
			// Unity rejects a normals array whose length differs from the vertex count; this stub
			// keeps an array of any length.
			set { m_Normals = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
		}

		public Vector2[] uv
		{
			get { return (Vector2[])m_UV.Clone(); }
			// The same holds for uv: no length check, unlike Unity.
			set { m_UV = value != null ? (Vector2[])value.Clone() : new Vector2[0]; }
		}

		// All submeshes' triangles; setting them makes a single submesh.
		public int[] triangles
		{
			get
			{
				List<int> all = new List<int>();
				foreach (int[] sub in m_SubMeshes)
					all.AddRange(sub);
				return all.ToArray();
			}
			// Unity recalculates the bounding volume when triangles are assigned and rejects
			// indices past the vertex count. This stub does neither, so the bounds stay as the
			// vertices setter left them and a bad index only fails later, for example in
			// RecalculateNormals.
			set
			{
				m_SubMeshes = new List<int[]> { value != null ? (int[])value.Clone() : new int[0] };
			}
		}

		public int vertexCount { get { return m_Vertices.Length; } }

		public int subMeshCount
		{
			get { return m_SubMeshes.Count; }
			set
			{
				List<int[]> subs = new List<int[]>(m_SubMeshes);
				while (subs.Count < value)
					subs.Add(new int[0]);
				if (value >= 1 && subs.Count > value)
					subs.RemoveRange(value, subs.Count - value);
				m_SubMeshes = subs;
			}
		}

		public int[] GetTriangles(int submesh)
		{
			return (int[])m_SubMeshes[submesh].Clone();
		}

		public Bounds bounds { get { return m_Bounds; } set { m_Bounds = value; } }

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0)
			{
				m_Bounds = new Bounds();
				return;
			}
			Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
			for (int i = 1; i < m_Vertices.Length; i++)
				b.Encapsulate(m_Vertices[i]);
			m_Bounds = b;
		}

		// Each vertex takes the normalised sum of its triangles' face normals.
		public void RecalculateNormals()
		{
			Vector3[] sums = new Vector3[m_Vertices.Length];
			int[] tris = triangles;
			for (int i = 0; i + 2 < tris.Length; i += 3)
			{
				int a = tris[i], b = tris[i + 1], c = tris[i + 2];
				Vector3 face = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
				sums[a] += face;
				sums[b] += face;
				sums[c] += face;
			}
			for (int i = 0; i < sums.Length; i++)
				sums[i] = sums[i].normalized;
			m_Normals = sums;
		}

		internal Mesh Copy()
		{
			Mesh copy = new Mesh();
			copy.name = name;
			copy.m_Vertices = (Vector3[])m_Vertices.Clone();
			copy.m_Normals = (Vector3[])m_Normals.Clone();
			copy.m_UV = (Vector2[])m_UV.Clone();
			copy.m_SubMeshes = new List<int[]>();
			foreach (int[] sub in m_SubMeshes)
				copy.m_SubMeshes.Add((int[])sub.Clone());
			copy.m_Bounds = m_Bounds;
			return copy;
		}
	}

	public class MeshFilter : Component
	{
		Mesh m_Mesh;
		bool m_Owned;

		public Mesh sharedMesh
		{
			get { return m_Mesh; }
			set
			{
				m_Mesh = value;
				m_Owned = false;
			}
		}

		// The first read makes this filter its own copy of the shared mesh.
		public Mesh mesh
		{
			get
			{
				if (m_Mesh == null)
				{
					m_Mesh = new Mesh();
					m_Owned = true;
				}
				else if (!m_Owned)
				{
					Mesh copy = m_Mesh.Copy();
					copy.name = m_Mesh.name + " Instance";
					m_Mesh = copy;
					m_Owned = true;
				}
				return m_Mesh;
			}
			set
			{
				m_Mesh = value;
				m_Owned = true;
			}
		}
	}
}
