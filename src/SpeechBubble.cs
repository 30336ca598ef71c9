using UnityEngine;
using SimpleJSON;

[ExecuteInEditMode]
public class SpeechBubble : MonoBehaviour
{
	TextMesh _textMesh;	
	GameObject _bubble;
	GameObject _tick;
	
	//for pulling in from the JSON
	public int bubbleID;
	
	/// <summary>
	/// None hides the tick; every other value places it at a corner of the bubble.
	/// </summary>
	public enum TickLocation{TopLeft, BottomLeft, TopRight, BottomRight, None}
	public TickLocation tickLocation = TickLocation.BottomLeft;
	public bool isTickFlipped = false;
	
	void Awake(){
		_textMesh = this.transform.GetComponentInChildren<TextMesh>();
		_bubble = transform.FindChild("Bubble").gameObject;
		_tick = transform.FindChild("SpeechTick").gameObject;
		
		SetTickLocation();
	}
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	     // The bubble is sized to the text each frame: half-size plus 0.8 wide and 0.2 tall,
	     // doubled to full size.
	     Vector3 extents = _textMesh.renderer.bounds.extents;
	    _bubble.transform.localScale = new Vector3((extents.x + 0.8f)*2, (extents.y + 0.2f)*2, extents.z);
	     
		SetTickLocation();
	}
	
	/// <summary>
	/// Places the tick from the bubble's scale, with the y distance multiplied by 1.5; the
	/// encapsulated bounds are computed but not used for placement.
	/// </summary>
	void SetTickLocation(){
		
		_tick.SetActive(true);
		float tickMarginY = 0f;
		float tickMarginX = 0f;
		
		//define the bit that is not the bubble so we know where the corners are
		float sizeModifierY = 1.5f;
		float sizeModifierX = 1;
		
		Vector3 extents = _bubble.transform.localScale;
		
		//creates a parent renderer
		Bounds _bubbleBounds = _bubble.GetComponent<SpriteRenderer>().bounds;
		//loops through the child renderers beneath it, to encapsulate their content inside those bounds also
		Renderer[] renderers = _bubble.GetComponentsInChildren<SpriteRenderer>(true);
		foreach(Renderer renderer in renderers){
			_bubbleBounds.Encapsulate(renderer.bounds);
		}
		
		extents = new Vector3(extents.x*sizeModifierX, extents.y*sizeModifierY, 1);
		
		switch(tickLocation){
			case TickLocation.BottomLeft:
				_tick.transform.localPosition = new Vector3(-(extents.x + tickMarginX), -(extents.y + tickMarginY), 0);
				// Negative scale mirrors the tick sprite so it points toward the corner it sits
				// on.
				_tick.transform.localScale = new Vector3(1, -1, 1);
				break;
			case TickLocation.BottomRight:
				_tick.transform.localPosition = new Vector3(extents.x + tickMarginX, -(extents.y + tickMarginY), 0);
				_tick.transform.localScale = new Vector3(-1, -1, 1);
				break;
			case TickLocation.TopLeft:
				_tick.transform.localPosition = new Vector3(-(extents.x + tickMarginX), extents.y + tickMarginY, 0);
				_tick.transform.localScale = new Vector3(1, 1, 1);
				break;
			case TickLocation.TopRight:
				_tick.transform.localPosition = new Vector3(extents.x + tickMarginX, extents.y + tickMarginY, 0);
				_tick.transform.localScale = new Vector3(-1, 1, 1);
				break;
			case TickLocation.None:
				_tick.SetActive(false);
				break;
		}
		
		
		//if ticks are flipped, flip them!
		if(isTickFlipped){
			// Flips the tick horizontally on top of its corner orientation.
			_tick.transform.localScale = new Vector3(-_tick.transform.localScale.x, _tick.transform.localScale.y, 1);	
		}
		
	}
	
	//get, set for simpleclarity
	public string text{
		// Write-only; it needs _textMesh from Awake, so callers must run after this object has
		// woken.
		set{
			_textMesh.text = value;
		}
	}
}
