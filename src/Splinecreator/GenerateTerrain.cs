/*
 * Lays out a strip of track pieces along x and bends them to match a list of stored heights.
 * SetSerializedData parses the heights, calls Build once when no pieces exist, then calls
 * MoveVerts for each piece; GetSerializedData reads the heights back from the child meshes. Build
 * clones referencePiece per slice, lerps its height from startHeight towards endHeight and offsets
 * its UVs so the texture continues from slice to slice. CombineSectionsIntoGroups fills
 * sortedChildren, which BuildCollider then reads, turns the children into static combined mesh
 * colliders, and finally destroys this object.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Splinecreator
{
    [ExecuteInEditMode()]
    public class GenerateTerrain : Serializable
    {
        /// <summary>
        /// Template cloned once per slice; it is cast to GameObject and must carry a MeshFilter.
        /// </summary>
        public Object referencePiece;
        /// <summary>
        /// Upper bound on children merged into one collider; it divides the child count, so it is
        /// expected to be above zero.
        /// </summary>
        public int maxSectionsInCollider;
        /// <summary>
        /// X spacing between consecutive slices, also used by GetTrackLength.
        /// </summary>
        public float trackPieceWidth;
        public float startHeight = 0;
        /// <summary>
        /// Set only by SetSerializedData from the last stored value, before Build uses it.
        /// </summary>
        float endHeight;
        /// <summary>
        /// Null until Build runs; MoveVerts and GetTrackLength depend on it.
        /// </summary>
        GameObject[] pieces;

        /// <summary>
        /// Children ordered by world x, written by CombineSectionsIntoGroups and read by
        /// BuildCollider.
        /// </summary>
        List<Transform> sortedChildren;

        public void CombineSectionsIntoGroups()
        {
            int sectionsCount = transform.childCount;
            // For example, 25 children with a maximum of 10 give Ceil(2.5) = 3 groups.
            int colliderGroups = Mathf.CeilToInt((float)sectionsCount / (float)maxSectionsInCollider);
            sortedChildren = new List<Transform>();
            foreach (Transform child in transform)
                sortedChildren.Add(child);
            // Sorting by x keeps every group a run of neighbouring sections along the track.
            sortedChildren = sortedChildren.OrderBy(child => child.position.x).ToList(); 
            for (int i = 0; i < colliderGroups; i++)
            {
                // The last group takes the remainder: with 25 children, group 2 gets Min(25 - 20,
                // 10) = 5.
                int amount = Mathf.Min(sectionsCount - i * maxSectionsInCollider, maxSectionsInCollider);
                BuildCollider(i * maxSectionsInCollider, amount);
            }
            // The copies sit under new root objects that are not children of this one, so they
            // survive while this object and the original sections are destroyed.
            DestroyImmediate(gameObject);
        }

        /// <summary>
        /// Copies the sorted children in the range [startChild, startChild + amount) under a new
        /// static root and merges them. Each resulting MeshFilter then gets a static MeshCollider
        /// on the "Floor" layer.
        /// </summary>
        private void BuildCollider(int startChild, int amount)
        {
            Transform collider = new GameObject("Track Collider").transform;
            collider.gameObject.isStatic = true;
            for (int i = startChild; i < startChild + amount; i++)
            {
                Transform child = sortedChildren[i];
                // Each original's collider is removed before cloning, so the clone does not copy
                // it.
                DestroyImmediate(child.collider);
                Transform newChild = (Transform)Instantiate(child, child.position, child.rotation);
                newChild.parent = collider;
            }
            // The combiner component is only needed for this single Combine call and is removed
            // right afterwards.
            CombineChildren combiner = collider.gameObject.AddComponent<CombineChildren>();
            combiner.Combine();
            DestroyImmediate(combiner);
            foreach (MeshFilter child in collider.GetComponentsInChildren<MeshFilter>())
            {
                MeshCollider collide = child.gameObject.AddComponent<MeshCollider>() as MeshCollider;
                collide.sharedMesh = child.sharedMesh;
                collide.smoothSphereCollisions = true;
                collide.gameObject.layer = LayerMask.NameToLayer("Floor");
                collide.gameObject.isStatic = true;
            }
        }

        /// <summary>
        /// Creates sliceCount pieces side by side along x, starting at 0. Each piece's UV x is
        /// rewritten so that neighbouring pieces tile the texture without restarting it.
        /// </summary>
        private void Build(int sliceCount)
        {
            // Running x position of the next piece, advanced by trackPieceWidth per slice.
            float j = 0;
            pieces = new GameObject[sliceCount];
            // u, v and w are the UV start offsets for three vertex groups, and each one advances
            // by the same width that its group spans.
            float u = 0;
            float v = 0;     
            float w = 0;
            for (int i = 0; i < sliceCount; i++)
            {
                // The fraction stops short of 1: with 4 slices from 0 to 8, the heights are 0, 2,
                // 4 and 6.
                float height = Mathf.Lerp(startHeight, endHeight, (((float)i) / (float)sliceCount));
                if (Application.isEditor)
                {
                    pieces[i] = (GameObject)Instantiate(referencePiece, new Vector3(j, height, 0), Quaternion.identity);
                }
                else
                {
                    pieces[i] = (GameObject)Instantiate(referencePiece, new Vector3(j, height, 0), Quaternion.identity);
                }

                // MeshFilter.mesh returns this piece's own mesh instance, so the UV edits below do
                // not change referencePiece.
                Mesh sliceMesh = pieces[i].GetComponent<MeshFilter>().mesh;
                Vector2[] sliceUvs = sliceMesh.uv;
                // Any UV x equal to 0 becomes the group's start offset, and any other value
                // becomes start plus width. Indices 20, 21, 24 and 25 use width 0.02, the other
                // indices from 16 upward use 0.06, and indices below 16 use 0.33333334.
                for (int x = 0; x < sliceUvs.Length; ++x)
                {
                    if (x == 20 || x == 21 || x == 24 || x == 25) { //Outmost sides
                            if (sliceUvs[x].x == 0)
                            {
                                sliceUvs[x].x = u;
                            }
                            else
                            {
                                sliceUvs[x].x = u + 0.02f;
                            }
                        }
                        else if (x >= 16)
                        { //From outline to top.
                            if (sliceUvs[x].x == 0)
                            {
                                sliceUvs[x].x = v;
                            }
                            else
                            {
                                sliceUvs[x].x = v + 0.06f;
                            }
                        }
                        else
                        {
                            if (sliceUvs[x].x == 0)
                            {
                                sliceUvs[x].x = w;
                            }
                            else
                            {
                                sliceUvs[x].x = w + 0.33333334f;
                            }
                        }
                    }
                u += 0.02f;
                w += 0.33333334f;
                v += 0.06f;

                pieces[i].GetComponent<MeshFilter>().mesh.uv = sliceUvs;
                // The piece and all its descendants take this object's layer.
                pieces[i].layer = gameObject.layer;
                foreach (Transform child in pieces[i].GetComponentsInChildren<Transform>())
                    child.gameObject.layer = gameObject.layer;
                // Parenting here lets GetSerializedData and CombineSectionsIntoGroups find the
                // pieces as children.
                pieces[i].transform.parent = transform;
                j += trackPieceWidth;
            }
        }

        /// <summary>
        /// Returns 0 before Build; for example, 10 pieces of width 2 give 20.
        /// </summary>
        public float GetTrackLength()
        {
            if (pieces != null)
                return pieces.Length * trackPieceWidth;
            else return 0;
        }

        /// <summary>
        /// Raises the far edge of one piece, meaning vertices with local x &gt; 0 whose world z is
        /// below 100. It then moves the next piece up by the same amount and lowers that piece's
        /// vertices again, so that only its near edge stays raised and the joint moves as one. Ids
        /// outside the array are ignored.
        /// </summary>
        private void MoveVerts(int pieceId, float amount)
        {
            if (pieceId < 0 || pieceId > pieces.Length - 1)
            {
                return;
            }
            Mesh sliceMesh = pieces[pieceId].GetComponent<MeshFilter>().mesh;
            Vector3[] newVertices = sliceMesh.vertices;
            for (int i = 0; i < sliceMesh.vertexCount; i++)
            {
                if (pieces[pieceId].transform.TransformPoint(newVertices[i]).z < 100) //Pick outer sides
                {
                    if (newVertices[i].x > 0)
                        newVertices[i].y += amount;
                }
            }
            sliceMesh.vertices = newVertices;
            // The collider keeps the old shape unless it is given the edited mesh again.
            if (pieces[pieceId].collider != null)
            {
                MeshCollider col = pieces[pieceId].collider as MeshCollider;
                col.sharedMesh = sliceMesh;
            }
            if (pieceId < pieces.Length - 1)
            {
                float p = amount;
                pieces[pieceId + 1].transform.Translate(0, amount, 0);
                sliceMesh = pieces[pieceId + 1].GetComponent<MeshFilter>().mesh;
                newVertices = sliceMesh.vertices;
                for (int i = 0; i < sliceMesh.vertexCount; i++)
                {
                    if (pieces[pieceId].transform.TransformPoint(newVertices[i]).z < 100) //Pick outer sides
                    {
                        if (newVertices[i].x > 0)
                            newVertices[i].y -= p;
                    }
                    else
                    {
                        if (newVertices[i].x > 0)
                            newVertices[i].y -= amount;
                        else newVertices[i].y -= p;
                    }
                }
                sliceMesh.vertices = newVertices;

                //Extend collider until a future offset
                for (int f = 0; f < 2; f++)
                {
                    // Stops near the end of the array, where no following piece exists.
                    if (pieceId + f + 1 > pieces.Length - 1) return;
                    float distance = Vector3.Distance(pieces[pieceId + f].transform.position, pieces[pieceId + f + 1].transform.position) + 0.01f;
                    if (pieces[pieceId + f].transform.FindChild("Collision") != null)
                    {
                        BoxCollider col = (BoxCollider)pieces[pieceId + f].transform.FindChild("Collision").collider;
                        col.size = new Vector3(col.size.x, col.size.y, distance);
                        col.center = new Vector3(col.center.x, col.center.y, distance * 0.5f);
                        col.transform.LookAt(pieces[pieceId + f + 1].transform.FindChild("Collision"));
                    }
                }
            }
        }

        /// <summary>
        /// Version used by SetSerializedData, where amount is the stored height minus the linear
        /// height and pieceOffset is the linear rise per slice. On piece 0, every vertex on the
        /// outer side is raised. On later pieces, only the far-edge vertices are raised, and the
        /// far-edge vertices at world z 100 or more rise by pieceOffset.
        /// </summary>
        private void MoveVerts(int pieceId, float amount, float pieceOffset)
        {
            if (pieceId < 0 || pieceId > pieces.Length - 1)
            {
                return;
            }
            Mesh sliceMesh = pieces[pieceId].GetComponent<MeshFilter>().mesh;
            Vector3[] newVertices = sliceMesh.vertices;
            for (int i = 0; i < sliceMesh.vertexCount; i++)
            {
                if (pieces[pieceId].transform.TransformPoint(newVertices[i]).z < 100) //Pick outer sides
                {
                    if (pieceId == 0)
                        newVertices[i].y += amount;
                    else if (newVertices[i].x > 0)
                        newVertices[i].y += amount;
                }
                else 
                {
                    if(pieceId != 0 && newVertices[i].x > 0)
                        newVertices[i].y += pieceOffset;
                }
            }
            sliceMesh.vertices = newVertices;
            if (pieces[pieceId].collider != null)
            {
                MeshCollider col = pieces[pieceId].collider as MeshCollider;
                col.sharedMesh = sliceMesh;
            }
            if (pieceId < pieces.Length - 1)
            {
                float p = amount;
                // For example, amount 1.5 and pieceOffset 0.5 move the next piece up by 1.0; its
                // outer far-edge vertices then drop by 1.0 and keep their world height.
                pieces[pieceId + 1].transform.Translate(0, amount - pieceOffset, 0);
                sliceMesh = pieces[pieceId + 1].GetComponent<MeshFilter>().mesh;
                newVertices = sliceMesh.vertices;
                for (int i = 0; i < sliceMesh.vertexCount; i++)
                {
                    if (pieces[pieceId].transform.TransformPoint(newVertices[i]).z < 100) //Pick outer sides
                    {
                        if (newVertices[i].x > 0)
                            newVertices[i].y -= p - pieceOffset;
                    }
                    else
                    {
                        if (newVertices[i].x > 0)
                            newVertices[i].y -= amount;
                        else newVertices[i].y -= p;
                    }
                }
                sliceMesh.vertices = newVertices;

                //Extend collider until a future offset
                for (int f = 0; f < 2; f++)
                {
                    if (pieceId + f + 1 > pieces.Length - 1) return;
                    float distance = Vector3.Distance(pieces[pieceId + f].transform.position, pieces[pieceId + f + 1].transform.position) + 0.01f;
                    if (pieces[pieceId + f].transform.FindChild("Collision") != null)
                    {
                        BoxCollider col = (BoxCollider)pieces[pieceId + f].transform.FindChild("Collision").collider;
                        col.size = new Vector3(col.size.x, col.size.y, distance);
                        col.center = new Vector3(col.center.x, col.center.y, distance * 0.5f);
                        col.transform.LookAt(pieces[pieceId + f + 1].transform.FindChild("Collision"));
                    }
                }
            }
        }

        public override string GetSerializedData()
        {
            // Comma-separated far-edge height of every MeshFilter, in GetComponentsInChildren order:
            // the next one's world y, endHeight for the last, as SetSerializedData reads them. Empty
            // when none is found.
            string serialization = string.Empty;
            MeshFilter[] sections = transform.GetComponentsInChildren<MeshFilter>();
            Debug.Log("Generating serialized data for spline : " + sections.Length);
            for (int i = 0; i < sections.Length; i++)
            {
                if (i != 0) serialization += ",";
                // InvariantCulture always writes '.' as the decimal mark. For example, sections at
                // y 0, 2 and 5 with endHeight 7 give "2,5,7".
                serialization += (i + 1 < sections.Length ? sections[i + 1].transform.position.y : endHeight).ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            return serialization;
        }

        /// <summary>
        /// Needs at least one value, because data[0] is read directly. Pieces are built only on the
        /// first call; if the pieces already exist in a different count, MoveVerts skips indices
        /// that are out of range.
        /// </summary>
        public override void SetSerializedData(string[] data, System.Globalization.NumberFormatInfo nfi)
        {
            startHeight = float.Parse(data[0], nfi);
            endHeight = float.Parse(data[data.Length - 1], nfi);
            if (pieces == null)
                Build(data.Length);
            // For example, start 0, end 8 and 4 values give a pieceOffset of 2. At i = 1 the
            // lineHeight is 2, so a stored value of 3 moves that piece by 1.
            float pieceOffset = (endHeight - startHeight) / data.Length;
            for (int i = 0; i < data.Length; i++)
            {
                float lineHeight = Mathf.Lerp(startHeight, endHeight, ((float)i / (float)data.Length));
                float amount = float.Parse(data[i], nfi);
                MoveVerts(i, amount - lineHeight, pieceOffset);
            }
        }
    }
}
