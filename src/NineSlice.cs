using UnityEngine;
[ExecuteInEditMode]
public class NineSlice : MonoBehaviour
{
	/// <summary>
	/// Expects nine children named nameStub followed by 0 to 8, laid out as a 3x3 grid read row by
	/// row.
	/// </summary>
	GameObject[] _slices;
	TextMesh _textMesh;
	public string nameStub = "ComicBubble_";

	// Use this for initialization
	void Start()
	{
		_slices = new GameObject[9];
		
		for(int i = 0; i < 9; i++){
			_slices[i] = transform.FindChild(nameStub+i).gameObject;	
		}
		
		
	}
	
  
	// Update is called once per frame
	void Update()
	{
		float globalScaleModifier = 1;//can play with this

		for(int i = 0; i < 9; i++)
		{
			GameObject slice = _slices[i];
			
			// Corners cancel the parent's scale so they keep their size; with parent x scale 2,
			// the corner x scale is 0.5.
			if(i == 0 || i == 2 || i == 6 || i == 8)
			{
				//corners
				slice.transform.localScale = new Vector3(1/transform.localScale.x, 1/transform.localScale.y, 1);
			}
			// Edges stretch along one axis by 3 - 2/s; with s = 2 that gives 2, and with s = 1 it
			// gives 1.
			if(i == 3 || i == 5)
			{
				//left and right edges
				slice.transform.localScale = new Vector3(1/transform.localScale.x, (3-2/transform.localScale.y)*globalScaleModifier, 1);
			}
			if(i == 1 || i == 7 )
			{
				//top and bottom centers
				slice.transform.localScale = new Vector3((3-2/transform.localScale.x)*globalScaleModifier, 1/transform.localScale.y, 1);
			}
			if(i == 4)
			{
				//middle
				slice.transform.localScale = new Vector3((3-2/transform.localScale.x)*globalScaleModifier, (3-2/transform.localScale.y)*globalScaleModifier, 1);
			}	
				
		}
		
	}
	
}
