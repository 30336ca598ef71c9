using UnityEngine;
using System;
using System.Collections;
using SimpleJSON;
using System.Collections.Generic;

using System.IO;

/// <summary>
/// Builds sprites from packed sheets stored as raw image bytes plus a JSON frame map, keyed by
/// frame name across every sheet loaded.
/// </summary>
[ExecuteInEditMode]
public class CustomTexturePackerImporter : MonoBehaviour{
	// Store a single texture
	[NonSerialized]
	private Texture2D _texture;
	
	JSONNode _spritesheetData;
	private int _textureSheetWidth;
	private int _textureSheetHeight;
	//need a way to hold a dictionary of sprites, so that we never touch a sheet twice
	[NonSerialized]
	Dictionary<string, Sprite> _spriteList;
	
	//label available image names
	ArrayList _imageNames;

	public int nineSlicePixelsToUnits = 150;
	
	[SerializeField]
	//for loading in the 3D interactive cutscene
	public string levelName = "cutscene1bTest1";

	void Awake()
	{
		initSpritesheets();
	}
	
	
	/// <summary>
	/// Resets the sprite dictionary before loading, so calling this again rebuilds it rather than
	/// adding duplicate keys, which Add would reject.
	/// </summary>
	public void initSpritesheets()
	{
		GameObject cutsceneManager = GameObject.FindGameObjectWithTag("CutsceneManager");
		if(cutsceneManager != null){
			levelName = cutsceneManager.GetComponent<CutsceneManager>().currentSceneName;
		}

		_spriteList = new Dictionary<string, Sprite>();


		loadSprites();
	}
	
	public Sprite GetSpriteByName(string spriteName){
		Sprite sprite;
		// Logs and returns null both for unknown names and for keys stored with a null sprite.
		if(!_spriteList.TryGetValue(spriteName, out sprite) || sprite == null)
		{
			Debug.Log("key not found");
		}
		
		return sprite;
	}
	
	public string[] imageNames {
		get
		{
			// Reflects only the sheet loaded most recently, because the name list is rebuilt after
			// each sheet.
			return (string[])_imageNames.ToArray(typeof(string));
		}	
	}
	
	//pull info from the associated json for which images/sheets to load in based on current level
	void loadSprites()
	{
		TextAsset jsonFile = Resources.Load("Cutscene/cutscene_data") as TextAsset;
		
		// Sheets load in this order: the level's own sheets, then common sheets, then speech
		// bubble sheets at nineSlicePixelsToUnits.
		JSONArray _sceneSheetsData = JSON.Parse(jsonFile.text)[levelName]["textureSheets"].AsArray;
		JSONArray _commonSheetsData = JSON.Parse(jsonFile.text)["common"]["textureSheets"].AsArray;
		JSONArray _speechBubbleSheetsData = JSON.Parse(jsonFile.text)["common"]["speechBubbleTextureSheets"].AsArray;
		
		for(int i = 0; i < _sceneSheetsData.Count; i++)
		{
			GetSpritesFromSheet(_sceneSheetsData[i], 100);//can pass in name of sheet to thing
		}
		for(int i = 0; i < _commonSheetsData.Count; i++)
		{
			GetSpritesFromSheet(_commonSheetsData[i], 100);//can pass in name of sheet to thing
		}
		for(int i = 0; i < _speechBubbleSheetsData.Count; i++)
		{
			GetSpritesFromSheet(_speechBubbleSheetsData[i], nineSlicePixelsToUnits);//can pass in name of sheet to thing
		}
	}
	
	void GetSpritesFromSheet(string sheetName, int pixelsToUnits)
	{
		
		TextAsset myByteData = Resources.Load("Cutscene/ByteData/" + sheetName + "_bytes") as TextAsset;
		TextAsset jsonFile = Resources.Load("Cutscene/ByteData/" + sheetName + "_json") as TextAsset;
			_spritesheetData = JSON.Parse(jsonFile.text);
		
		// The texture takes its size from the JSON meta block; LoadImage then replaces its
		// contents with the decoded bytes.
		_textureSheetWidth = _spritesheetData["meta"]["size"]["w"].AsInt;
		_textureSheetHeight = _spritesheetData["meta"]["size"]["h"].AsInt;
		
		//init texture with width and height of the entire packed texture
		_texture = new Texture2D(_textureSheetWidth, _textureSheetHeight);
		//load in the bytes at runtime
		_texture.LoadImage(myByteData.bytes);
		// Loop through all JSON atlas objects
		JSONClass frameInfo = _spritesheetData["frames"].AsObject;
		ArrayList keys = frameInfo.GetKeys();
		foreach(string s in keys)
		{
			JSONNode value = frameInfo[s];
			Rect slice = new Rect();
			slice.x = value["frame"]["x"].AsFloat;
			// Flips the top-down JSON y into Unity's bottom-up space: the frame's bottom edge,
			// counted from the bottom of the sheet.
			slice.y = _textureSheetHeight - value["frame"]["y"].AsFloat - value["frame"]["h"].AsFloat;//to mirror the y from JSON, because Unity thinks from the bottom anyway
			slice.width = value["frame"]["w"].AsFloat;
			slice.height = value["frame"]["h"].AsFloat;
			
			// The pivot sits at the bottom-left corner of each slice.
			Sprite newSprite = Sprite.Create(_texture, slice, new Vector2( 0.0f, 0.0f ), pixelsToUnits );
			newSprite.name = s;
			
			// A frame name that appears in two sheets throws here, because Add refuses duplicate
			// keys.
			_spriteList.Add(s, newSprite);
		}
		
		_imageNames = new ArrayList(_spriteList.Keys);
		
	}
	
	// Update is called once per frame
	void Update()
	{
		
		
	}
	
	
}
