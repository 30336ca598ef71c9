using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace Splinecreator{
/// <summary>
/// Lays random sections along z, lifts and bends them to trackSpline (z in, height out), merges
/// them into batches and builds one strip collider that follows the same curve.
/// </summary>
public class GenerateTrack : MonoBehaviour {
	
	
	public AnimationCurve trackSpline;
	public GameObject[] referenceTrackPieces;
	public GameObject[] trackpieces;
	public PhysicMaterial physicalMaterial;
	public bool generateColliders = true;
	public float trackLength;
	public float trackPieceWidth = 1;
	private int maxSectionsInCollider = 25;

	private MeshFilter[] trackPieceMeshFilters = null;

	/// <summary>
	/// Moulding, batching and collider building run here, before any Start, including the Start of
	/// the CombineChildren components added below.
	/// </summary>
	void Awake(){
		FinalizeTrackOnGameStart();
	}
	
	void Start () {

	}
	
	/// <summary>
	/// Lays out flat pieces, then lifts each piece origin to the curve height at its z. The
	/// vertices are not bent here.
	/// </summary>
	public void GenerateTrackCurvePieces(AnimationCurve curve, float trackpiecewidth, int overallLength){
		print("Generate Track");
		trackPieceWidth = trackpiecewidth;
		trackLength = overallLength;
		BuildFlatTrackPieces();
		
		this.trackSpline = curve;
		
		List<TrackPiece> pieces = new List<TrackPiece>(GetComponentsInChildren<TrackPiece>());
		// Sorted by z so trackPieceMeshFilters follow the track from start to end.
		pieces = pieces.OrderBy(tp => tp.transform.position.z).ToList();

		List<MeshFilter> mfs = new List<MeshFilter>();
		
		foreach(TrackPiece t in pieces)
		{
			t.transform.position = new Vector3(t.transform.position.x, trackSpline.Evaluate(t.transform.position.z), t.transform.position.z);
			mfs.Add(t.GetComponent<MeshFilter>());
		}
		
		// Add all of the child meshes to the TrackInformation script
		TrackInformation tInfo = GetComponent<TrackInformation>();
		if(tInfo != null)
		{
			tInfo.trackPiecePositions = System.Array.ConvertAll<GameObject, Vector3>(trackpieces, vec => vec.gameObject.transform.position);
		}

		trackPieceMeshFilters = mfs.ToArray();
	}
	
		
	/// <summary>
	/// Adds random reference pieces end to end until the summed depth reaches trackLength, so the
	/// last piece may run past it. Only pieces with a TrackPiece advance length, so each reference
	/// piece needs one whose mesh has non-zero depth.
	/// </summary>
	public void BuildFlatTrackPieces()
	{
		float length = 0;
		List<GameObject> trackPieceList = new List<GameObject>();
		
		int i = 0;
		while (length < trackLength)
		{
			// Instantiate the next section of track
			trackPieceList.Add((GameObject)Instantiate(referenceTrackPieces[Random.Range(0, referenceTrackPieces.Length)], new Vector3(0, 0, length), Quaternion.identity));
			trackPieceList[i].layer = gameObject.layer;
			trackPieceList[i].name = i + " " + trackPieceList[i].name;
			
			foreach(Transform child in trackPieceList[i].GetComponentsInChildren<Transform>())
			{
				child.gameObject.layer = gameObject.layer;
			}
			
			// Get the bounding box of the new section of track
			TrackPiece tempTp = trackPieceList[i].GetComponent<TrackPiece>();
			
			if(tempTp != null)
			{
				// Full mesh depth times the z scale set below, e.g. extents.z 2 with width 1.5
				// advances 6 units.
				length += tempTp.originalMesh.bounds.extents.z*2*this.trackPieceWidth;
			}
			
			// parent the tracks so it's easier to find them.
			trackPieceList[i].transform.parent = this.transform;
			trackPieceList[i].transform.localScale = new Vector3(1,1, this.trackPieceWidth);
			i++;
		}
		
		// Assign the array of track pieces
		trackpieces = trackPieceList.ToArray();
	}
	
	public void MouldTrack()
	{
		Debug.Log ("Moulding Track to Curve");
		foreach(GameObject child in trackpieces)
		{
			MouldTrackPieceToCurve(child.GetComponent<TrackPiece>());
		}
	}
	
	/// <summary>
	/// Bends a copy of originalMesh so the shared asset stays flat. The piece is moved first
	/// because every vertex world z comes from the moved transform.
	/// </summary>
	public void MouldTrackPieceToCurve(TrackPiece trackPiece)
	{
		Mesh mesh = trackPiece.originalMesh;

		Mesh newMesh = Instantiate(mesh) as Mesh;
		
		Vector3[] newVerts = new Vector3[newMesh.vertexCount];

		
		trackPiece.transform.position = new Vector3(trackPiece.transform.position.x, trackSpline.Evaluate(trackPiece.transform.position.z), trackPiece.transform.position.z);
		// Now that we have the correct transform use that to calculate the depth of all the mesh points
		for(int i = 0; i < newMesh.vertexCount; i++)
		{
			Vector3 vertWorld = trackPiece.transform.TransformPoint(newMesh.vertices[i]);
			
			switch(trackPiece.verticalStretch)
			{
			case(TrackPiece.Stretch.all):
				// ratio is 0 at the mesh bottom and 1 at y = 0; e.g. min.y -2 and y -1 give 0.5.
				float ratio = 1 - (newMesh.vertices[i].y / newMesh.bounds.min.y);
				newVerts[i] = new Vector3(newMesh.vertices[i].x, Mathf.Lerp(trackPiece.transform.InverseTransformPoint(newMesh.bounds.min).y, mesh.vertices[i].y+trackSpline.Evaluate(vertWorld.z)-trackPiece.transform.position.y, ratio), newMesh.vertices[i].z);
				break;
			case(TrackPiece.Stretch.bottomOnly):
				// Vertices within 5% of the bottom stay pinned to it; with min.y -2 that is y <=
				// -1.9.
				if(1 - (newMesh.vertices[i].y / newMesh.bounds.min.y) <= 0.05f)
				{
					newVerts[i] = new Vector3(newMesh.vertices[i].x, trackPiece.transform.InverseTransformPoint(newMesh.bounds.min).y, newMesh.vertices[i].z);
				}
				else
				{
					newVerts[i] = new Vector3(newMesh.vertices[i].x, mesh.vertices[i].y+trackSpline.Evaluate(vertWorld.z)-trackPiece.transform.position.y, newMesh.vertices[i].z);
				}
				break;
			case(TrackPiece.Stretch.no):
				// Each vertex keeps its height relative to the piece but follows the curve height
				// at its own z.
				newVerts[i] = new Vector3(newMesh.vertices[i].x, mesh.vertices[i].y+trackSpline.Evaluate(vertWorld.z)-trackPiece.transform.position.y, newMesh.vertices[i].z);
				break;
			}
		}
		
		newMesh.vertices = newVerts;
		
		// Normals come from the flat mesh, so shading is not recomputed for the bent shape.
		newMesh.normals = mesh.normals;
		newMesh.RecalculateBounds();
		
		trackPiece.GetComponent<MeshFilter>().mesh = newMesh;
	}

	/// <summary>
	/// Samples the curve every 0.1 units and emits a left/right vertex pair only where the slope
	/// turns or 10 units have passed, then joins the pairs into a triangle strip. offset is added
	/// to the track's world position.
	/// </summary>
	public void GenerateTrackColliders(Vector3 offset)
	{
		// The collider width comes from the first piece only.
		Mesh refMesh =  trackpieces[0].GetComponent<TrackPiece>().originalMesh ;
		
		float halfWidth = refMesh.bounds.extents.x; // for mesh
		
		float maxLength = 10; // for collider
		float lastSavedHeight = 0;
		float lastSavedZ = 0;
		
		Vector2 savedDir = new Vector2(1,0);
		
		List<Vector3> verts = new List<Vector3>();
		
		float coarseness = 0.1f; // for collider
		float xPos = 0;
		
		// Add begin verts
		verts.Add(new Vector3(-halfWidth, trackSpline.Evaluate(0), 0));
		verts.Add(new Vector3(halfWidth, trackSpline.Evaluate(0), 0));
		
		while(xPos < trackLength)
		{
			// Get the height and direction vector (relative height 1) for the current point
			float currentHeight = trackSpline.Evaluate(xPos);
			Vector2 currentDir = new Vector2(lastSavedZ - xPos, lastSavedHeight - currentHeight).normalized;
			
			// If we exceed the maximum allowed distance away from a node, or the direction has changed we need to add the new nodes
			// Remember that we are adding nodes from the BACK of the section, not the front
			if(xPos - lastSavedZ >= maxLength || Vector2.Dot(currentDir, savedDir) < 0.99995f)
			{
				// Calculate the new test positions
				float testZ = xPos - coarseness;
				float testHeight = trackSpline.Evaluate(testZ);
				Vector2 testVec = new Vector2(testZ - xPos, testHeight - currentHeight).normalized;
				// If the last 0.1 step bends more than about 41 degrees (dot 0.75) from the chord,
				// a pair one step back is added so the corner is kept.
				if(Vector2.Dot(currentDir, testVec) < 0.75)
				{
					// Now Add the new points to the collider
					verts.Add(new Vector3(-halfWidth, testHeight, testZ));
					verts.Add(new Vector3(halfWidth, testHeight, testZ));
				}

				// Add the new end verts
				verts.Add(new Vector3(-halfWidth, currentHeight, xPos));
				verts.Add(new Vector3(halfWidth, currentHeight, xPos));

				// Save all of the variables so that we have details of the last saved node			
				lastSavedHeight = currentHeight;
				lastSavedZ = xPos;
				savedDir = currentDir;
			}
			
			xPos += coarseness;
		}
		
		// Add end verts
		verts.Add(new Vector3(-halfWidth, trackSpline.Evaluate(trackLength), trackLength));
		verts.Add(new Vector3(halfWidth, trackSpline.Evaluate(trackLength), trackLength));
		
		// Generate the mesh triangles
		List<int> indices = new List<int>();
		
		// Pairs are (left, right); the alternating winding keeps every triangle facing the same
		// way. n vertices give n - 2 triangles.
		for(int i = 0; i < verts.Count - 2; i++)
		{
			if(i % 2 == 0)
			{
				indices.Add(i);
				indices.Add(i + 2);
				indices.Add(i + 1);
			}
			else
			{
				indices.Add(i);
				indices.Add(i + 1);
				indices.Add(i + 2);
			}
		}
		
		//Create and assign the new mesh
		Mesh newMesh = new Mesh();
		newMesh.name = "Track Collider Mesh";
		newMesh.vertices = verts.ToArray();
		newMesh.triangles = indices.ToArray();
		newMesh.RecalculateNormals();
		newMesh.RecalculateBounds();
		
		GameObject colliderHolder;

		// In the editor an existing child collider is reused; in play mode a new holder is always
		// made.
		if(!Application.isPlaying)
		{
			Collider existingCollider = this.gameObject.GetComponentInChildren<Collider>();
			if(existingCollider != null)
			{
				colliderHolder = existingCollider.gameObject;
				// The first child collider must be a MeshCollider.
				MeshCollider tempCollider = colliderHolder.GetComponent<MeshCollider>();
				tempCollider.sharedMesh = newMesh;
			}
			else
			{
				colliderHolder = new GameObject("Track Collider");
				MeshCollider tempCollider = colliderHolder.AddComponent<MeshCollider>();
				tempCollider.sharedMesh = newMesh;
			}
			
		}
		else
		{
			colliderHolder = new GameObject("Track Collider");
			MeshCollider tempCollider = colliderHolder.AddComponent<MeshCollider>();
			tempCollider.sharedMesh = newMesh;
		}

		colliderHolder.layer = 28;
		
		if(physicalMaterial != null)
		{
			colliderHolder.GetComponent<MeshCollider>().sharedMaterial = physicalMaterial;
		}
		
		colliderHolder.transform.parent = this.gameObject.transform;
		colliderHolder.transform.position = this.gameObject.transform.position + offset;
		colliderHolder.transform.localScale = this.gameObject.transform.localScale - new Vector3(0.08f, 0, 0);
	}

	/// <summary>
	/// Copies the pieces into static combined batches at the scene root, then removes this
	/// generator object entirely.
	/// </summary>
	public void FinalizeTrackInEditor()
	{
		// Count the total number of children of the generator
		int totalChildren = trackpieces.Length + 1; // 1 for the starting node
		// e.g. 60 pieces give 61 children and ceil(61 / 25) = 3 batches of 25, 25 and 11.
		int numBatches = Mathf.CeilToInt((float)totalChildren / (float)maxSectionsInCollider);


		List<Transform> sortedChildren = new List<Transform>();
		foreach(Transform child in this.transform)
		{
			sortedChildren.Add(child);
		}
		// Sorting by z keeps each batch a contiguous stretch of track.
		sortedChildren = sortedChildren.OrderBy(child => child.position.z).ToList();

		// Batch the tracks
		// The loop below splits tracks up into batches of a maximum of 25 sections.
		for(int j = 0; j < numBatches; j++)
		{
			int amountInBatch = Mathf.Min(totalChildren - j*maxSectionsInCollider, maxSectionsInCollider);
			BatchTrack(sortedChildren, j*maxSectionsInCollider, amountInBatch);
		}
		
		// Destroy the track		
		DestroyImmediate(this.gameObject);
	}

	/// <summary>
	/// Batch holders are not parented to this object, so they survive the DestroyImmediate that
	/// follows.
	/// </summary>
	private void BatchTrack(List<Transform> sortedChildren, int startChild, int amount)
	{
		// create new object to be a holder for the track batch
		Transform batchHolder = new GameObject("TrackBatch").transform;
		
		// Go through all of the chlidren and instantiate the objects within the batch holder
		for (int i = startChild; i < startChild + amount; i++)
		{
			Transform child = sortedChildren[i];
			Transform instance = (Transform)Instantiate(child, child.position, child.rotation);
			instance.parent = batchHolder;
		}
		
		//combine the children
		CombineChildren combinescript = batchHolder.gameObject.AddComponent<CombineChildren>();
		// Combine runs now, in edit mode, and the component is removed so its Start does not
		// combine again.
		combinescript.Combine();
		
		// Delete the script to stop it combining again
		DestroyImmediate(combinescript);

		// Set all pieces to be static objects and the correct layer
		foreach(Transform child in batchHolder.GetComponentsInChildren<Transform>())
		{
			child.gameObject.isStatic = true;
			child.gameObject.layer = this.gameObject.layer;
		}
	}

	/// <summary>
	/// Copies and bends each piece mesh, groups pieces under holders, leaves combining to
	/// CombineChildren.Start, then rebuilds the collider.
	/// </summary>
	private void FinalizeTrackOnGameStart()
	{
		int batchSize = 10;
		List<Transform> batchList = new List<Transform>();
		
		// Create a holder for the first track piece batch
		batchList.Add(new GameObject("Batch").transform);
		batchList[batchList.Count -1].parent = this.transform;

		
		// If the meshes haven't been setup to be generated, set them up
		if(trackPieceMeshFilters == null)
		{
			// This field is private and not serialized, so after a scene load every MeshFilter
			// under the track is collected; each one needs a TrackPiece.
			trackPieceMeshFilters = this.GetComponentsInChildren<MeshFilter>();	
		}

		//mould the tracks to the shape of the curve
		for(int i = 0; i < trackPieceMeshFilters.Length; i++)
		{
			// Duplicate the mesh so it isn't shared across all the instances in the prefab
			trackPieceMeshFilters[i].mesh = Instantiate(trackPieceMeshFilters[i].mesh) as Mesh;
					
			Vector3[] newVerts = trackPieceMeshFilters[i].mesh.vertices;
			TrackPiece thisTrackPiece = trackPieceMeshFilters[i].gameObject.GetComponent<TrackPiece>();

			// Change the mesh
			GetPieceYOffset(thisTrackPiece, ref newVerts);
			
			// Actually update the mesh with the new vert positions
			trackPieceMeshFilters[i].sharedMesh.vertices = newVerts;

			// Parent the mesh to the correct batch holder
			trackPieceMeshFilters[i].transform.parent = batchList[batchList.Count -1].transform;

			// Create new track piece batch if required
			if(i > 0 && i % batchSize == 0)
			{
				batchList.Add(new GameObject("Batch").transform);
			}
			
			// Finally parent the new 'batch' holder into the track holder
			batchList[batchList.Count -1].parent = this.transform;
		}
		
		// combine the children of the track batches and set them to be static
		foreach(Transform child in batchList)
		{
			// Not used further here; its Start combines the holder's children after this Awake.
			CombineChildren tempAddCombineScript = child.gameObject.AddComponent<CombineChildren>();
			child.gameObject.isStatic = true;
			child.gameObject.layer = this.gameObject.layer;
			
			// Reset the height of the batch holder
			Vector3 fixedPos = child.transform.localPosition;
			fixedPos.y = 0;
			child.transform.localPosition = fixedPos;
		}
		
		// Now that all of the meshes have been updated we can create the colliders
		Collider tempColl = this.gameObject.GetComponentInChildren<Collider>();
		Vector3 collOffset = Vector3.zero;
		
		// Destroy old colliders & save offset for construction of new colliders
		if(tempColl != null)
		{
			// The old collider's local position becomes the new collider's offset, so it keeps its
			// place.
			collOffset = tempColl.transform.localPosition;
			Destroy(tempColl.gameObject);
		}

		if(generateColliders)
		{
			GenerateTrackColliders(collOffset);
		}
	}

	/// <summary>
	/// Writes only y, computed from originalMesh; x and z in newVerts are left as they are.
	/// newVerts needs at least originalMesh.vertexCount entries.
	/// </summary>
	private void GetPieceYOffset(TrackPiece piece, ref Vector3[] newVerts)
	{
		// Loop Through Each vertex of the mesh so that we can update that node's y position		
		for(int i = 0; i < piece.originalMesh.vertexCount; i++)
		{

			// First get the worldspace location of the vertex so that we know the depth into the track 
			Vector3 vertWorld = piece.transform.TransformPoint(piece.originalMesh.vertices[i]);
				
			float yOffset = 0;

			// Calculate the new depth of the vertex
			// There are 3 scenarios 1) all nodes stretch, 2) only the bottom nodes stretch and 3) no nodes stretch
			// 1) this is the most complicated and works by calculating the difference from the track spline to the node for a single node. 
			// this difference is then multiplied by a ratio (0 to 1) of how close the node is to the bottom of the mesh. Thus nodes near the 'top' 
			// of the mesh almost operate on a rigid body system and only the bottom of the mesh actually stretches and bends with the track spline
			if(piece.verticalStretch == TrackPiece.Stretch.all)
			{
				float ratio = 1 - (piece.originalMesh.vertices[i].y / piece.originalMesh.bounds.min.y);
				yOffset = Mathf.Lerp(piece.transform.InverseTransformPoint(piece.originalMesh.bounds.min).y, piece.originalMesh.vertices[i].y+trackSpline.Evaluate(vertWorld.z)-piece.transform.position.y, ratio);
				
			}
			// 2) this stretches the track only at the bottom of the mesh. This is useful if there is other geometry on top of the track section
			// that is oriented in such a way that stretching is unnatural
			// 3) No stretching basically just updates the height without modifing the section at all
			else if(piece.verticalStretch == TrackPiece.Stretch.bottomOnly)
			{
				if(1 - (piece.originalMesh.vertices[i].y / piece.originalMesh.bounds.min.y) <= 0.05f)
				{
					yOffset = piece.transform.InverseTransformPoint(piece.originalMesh.bounds.min).y;
				}
				else
				{
					yOffset = piece.originalMesh.vertices[i].y+trackSpline.Evaluate(vertWorld.z)-piece.transform.position.y;
				}
			}
			else
			{
				// Calculate the height offset
				yOffset = piece.originalMesh.vertices[i].y+trackSpline.Evaluate(vertWorld.z)-piece.transform.position.y; 
			}

			// Finally set the vert height
			newVerts[i].y = yOffset;
		}
	}

	
	public float tracklength{
		get{
			return trackLength;
		}
	}
	
	public float getHeightAtCurveZ(float z){
		return trackSpline.Evaluate(z);
	}
}
}
