using UnityEngine;

public class BlurControl : MonoBehaviour
{
	public float blurFraction;
	public float maxBlur = 30;

	// Use this for initialization
	void Start ()
	{
		// Starts unblurred until the first Update applies blurFraction.
		transform.renderer.material.SetFloat("_blurSizeXY", 0);
	}
	
	// Update is called once per frame
	void Update ()
	{		
		SetBlurFraction(blurFraction);
	} 
	
	public void SetBlurFraction(float blurAmmount)//pass in normalized values
	{
		// Input is a 0..1 fraction; with maxBlur 30, 0.5 gives 15, and 2 is clamped to 30.
		float blurSize = Mathf.Clamp(blurAmmount * maxBlur, 0, maxBlur);
		transform.renderer.material.SetFloat("_blurSizeXY", blurSize);
	}
	
}
