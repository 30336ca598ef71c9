using System;
using UnityEngine;

/// <summary>
/// Runs in edit mode as well, so the sprite shows in the editor without entering play mode.
/// </summary>
[ExecuteInEditMode]
public class AddSpriteFromTextureSheet : MonoBehaviour {
	//call our source from our texture importer
	private CustomTexturePackerImporter _textureImporter;
	
	//just a placeholder for the imageNames. don't need it really.
	public string[] imageNames;
	
	/// <summary>
	/// Used only as a change trigger: when it differs from the last seen value, the sprite named by
	/// currentSpriteName is looked up again.
	/// </summary>
	public int choiceIndex;
	[SerializeField]
	public string currentSpriteName;
	//helper for choosing object render
	[NonSerialized]
	private SpriteRenderer _spriteRenderer;
	
	public bool overridePivot;
	public float xPivot, yPivot;//used only if overriding default texture pivot
	
	/// <summary>
	/// Starts at -1 so the first Update always assigns a sprite, whatever choiceIndex holds.
	/// </summary>
	[NonSerialized]
	private int _oldChoiceIndex = -1;
	
	// Use this for initialization
	void Start()
	{
		// Requires an object tagged TextureSheetImporter carrying CustomTexturePackerImporter in
		// the scene; without one this line throws.
		_textureImporter = GameObject.FindGameObjectWithTag("TextureSheetImporter").transform.GetComponent<CustomTexturePackerImporter>();
		imageNames = _textureImporter.imageNames;
		
		_spriteRenderer = transform.GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update()
	{
		if(_oldChoiceIndex != choiceIndex)
		{
			_oldChoiceIndex = choiceIndex;	
			_spriteRenderer.sprite = _textureImporter.GetSpriteByName(currentSpriteName);
		}
	}
	
	public void SetPivot(float xPivot, float yPivot){
		
	}
}
