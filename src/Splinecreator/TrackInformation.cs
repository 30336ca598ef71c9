/*
 * Makes start and end marker nodes as children when they are missing and places them on the track
 * curve: the start at the curve height for z 0, and the end at the track length along z at the
 * curve height there.
 */
using UnityEngine;

namespace Splinecreator{
public class TrackInformation : MonoBehaviour {

	[HideInInspector]
	public GameObject previousNode;

	[HideInInspector]
	public GameObject startPoint;
	
	[HideInInspector]
	public GameObject endPoint;
	
	public Vector3[] trackPiecePositions;
	
	private GenerateTrack gt;
	
	public void Awake(){
		if(startPoint == null){
			startPoint = GenerateConnectionNodes("StartNode");
		}
		
		if(endPoint == null){
			endPoint = GenerateConnectionNodes("EndNode");
		}
		
		// A GenerateTrack must be on the same object, because both positions read its curve and
		// length.
		gt = GetComponent<GenerateTrack>();
		
		startPoint.transform.position = this.transform.position + new Vector3(0, gt.getHeightAtCurveZ(0), 0);
		endPoint.transform.position = this.transform.position + new Vector3(0, gt.getHeightAtCurveZ(gt.tracklength), gt.tracklength);
	}
	
	private GameObject GenerateConnectionNodes(string name){
		GameObject node = new GameObject(name);
		
		node.AddComponent<DrawCubeGizmo>();
		node.transform.parent = transform;
		node.layer = gameObject.layer;
		
		return node;
	}
}
}
