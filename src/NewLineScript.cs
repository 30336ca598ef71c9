using UnityEngine;

[ExecuteInEditMode]
public class NewLineScript : MonoBehaviour
{
	TextMesh _textMesh;	
	// Use this for initialization
	void Start ()
	{
		_textMesh = this.gameObject.GetComponent<TextMesh>();
	}
	
	// Update is called once per frame
	void Update ()
	{	
		// Turns literal backslash-n sequences into real line breaks; once converted, later frames
		// find nothing left to replace.
		_textMesh.text = _textMesh.text.Replace("\\n", "\n");
	}
}
