/*
 * Opens a URL taken from the config under an inspector-set key, passing the parent-gate and
 * webview options to ZenraRaManager. The URL is only looked up on mobile. On the web it stays
 * null, and a click only logs.
 */
using UnityEngine;
using zenrara.menus;
using wellevio;
using wellevio.evledex;

namespace zenrara.menus
{
	public class OpenURLFromConfig : MonoBehaviour
	{		
		[SerializeField]
		private string _URLkey;
		[SerializeField]
		private bool _requireParentGate;
		[SerializeField]
		private bool _openInWebview;

		private string _URL;

		void Awake ()
		{
		}


		void Start ()
		{	
			if(!P3Globals.isWeb)
			{	
				_URL = wellevio.evledex.EVLEDEXConfigManager.Instance.GetMobileResource (_URLkey, "url");
			}
		}

		public void OnClick()
		{
			// This covers both a null URL and an empty string.
			if (_URL != null && _URL.Length >0){
				ZenraRaManager.Instance.OpenURL(_URL, _requireParentGate,_openInWebview);
			}else{
				Debug.Log("♦ (Policy) OpenURLFromConfig: url is empty.");
			}
		}


	}
}
