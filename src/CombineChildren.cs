using UnityEngine;
using System.Collections;

/// <summary>
/// Merges all enabled child meshes into one mesh per material in this object's local space, and
/// destroys the source objects.
/// </summary>
[AddComponentMenu("Mesh/Combine Children")]
public class CombineChildren : MonoBehaviour {

	public bool generateTriangleStrips = true;
	/// <summary>
	/// Combining happens at Start unless Combine was called earlier and the component removed.
	/// </summary>
	void Start () {
		Combine ();
	}

	/// This creates a CombineInstance array and then destroys all the existing child objects before
	/// combining them to a mesh. Finally it enables this renderer and adds a MeshFilter and
	/// assigns the combined mesh to it.
	public	void  Combine (){
		MeshFilter[] filters = GetComponentsInChildren<MeshFilter> ();
		
		// Mapping through worldToLocal puts combined vertices in this object's space.
		Matrix4x4 myTransform = transform.worldToLocalMatrix;
		Hashtable materialToMesh = new Hashtable();
		ArrayList sources = new ArrayList();
		
		for (int i=0;i<filters.Length;i++)
		{
			MeshFilter filter = (MeshFilter)filters[i];
			Renderer curRenderer = filters[i].renderer;
			MeshCombineUtility.MeshInstance instance = new MeshCombineUtility.MeshInstance ();
			instance.mesh = filter.sharedMesh;
			
			if (curRenderer != null && curRenderer.enabled && instance.mesh != null) {
				instance.transform = myTransform * filter.transform.localToWorldMatrix;
				
				Material[] materials = curRenderer.sharedMaterials;
				for (int m=0;m<materials.Length;m++) {
					// With more materials than submeshes the extra materials reuse the last
					// submesh; e.g. 3 materials and 2 submeshes give 0, 1, 1.
					instance.subMeshIndex = System.Math.Min(m, instance.mesh.subMeshCount - 1);						
					ArrayList objects = (ArrayList)materialToMesh[materials[m]];
					if (objects != null) {
						objects.Add(instance);
					}
					else {
						objects = new ArrayList ();
						objects.Add(instance);
						materialToMesh.Add(materials[m], objects);
					}
				}
				
				// The whole source GameObject goes, children included, once every filter has been
				// read; the instance keeps only its mesh reference. This object's own mesh is hidden.
				if (filter.gameObject == gameObject)
					curRenderer.enabled = false;
				else
					sources.Add(filter.gameObject);
			}
		}		
		foreach (GameObject source in sources) {
			// A child goes with its parent.
			if (source != null)
				DestroyImmediate(source);
		}
		foreach (DictionaryEntry de in materialToMesh) {
			ArrayList elements = (ArrayList)de.Value;
			MeshCombineUtility.MeshInstance[] instances = (MeshCombineUtility.MeshInstance[])elements.ToArray(typeof(MeshCombineUtility.MeshInstance));
			
			// We have a maximum of one material, so just attach the mesh to our own game object
			if (materialToMesh.Count == 1)
			{
				// Make sure we have a mesh filter & renderer
				if (GetComponent(typeof(MeshFilter)) == null)
					gameObject.AddComponent(typeof(MeshFilter));
				if (!GetComponent("MeshRenderer"))
					gameObject.AddComponent("MeshRenderer");
				
				MeshFilter filter = (MeshFilter)GetComponent(typeof(MeshFilter));
				filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
				renderer.material = (Material)de.Key;
				renderer.enabled = true;
			}
			// We have multiple materials to take care of, build one mesh / gameobject for each material
			// and parent it to this object
			else
			{
				// Identity local transform keeps the local-space vertices in line with this
				// object.
				GameObject go = new GameObject("Combined mesh");
				go.transform.parent = transform;
				go.transform.localScale = Vector3.one;
				go.transform.localRotation = Quaternion.identity;
				go.transform.localPosition = Vector3.zero;
				go.AddComponent(typeof(MeshFilter));
				go.AddComponent("MeshRenderer");
				go.renderer.material = (Material)de.Key;
				MeshFilter filter = (MeshFilter)go.GetComponent(typeof(MeshFilter));
				filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
				go.isStatic = true;
			}
		}
	}
}
