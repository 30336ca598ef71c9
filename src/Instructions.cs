/*
 * Hides the instruction images meant for the other platform once, on wake, and turns both page
 * buttons back on each time the object is enabled.
 */
using UnityEngine;



public class Instructions : MonoBehaviour
{
	[SerializeField] private GameObject[]
		_mobileImages;
	[SerializeField] private GameObject[]
		_desktopImages;
	[SerializeField] private UIButton
		_prevBtn;
	[SerializeField] private UIButton
		_nextBtn;

	private void Awake()
	{
		// On web only the desktop images stay; otherwise only the mobile ones.
		if(wellevio.P3Globals.isWeb)
		{
			foreach(GameObject image in _mobileImages)
				image.SetActive(false);
		}else{
			foreach(GameObject image in _desktopImages)
				image.SetActive(false);
		}
	}


	void Start()
	{
		
	}

	private void OnEnable()
	{
		_nextBtn.isEnabled = true;
		_prevBtn.isEnabled = true;
	}
	

}
