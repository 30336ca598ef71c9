/*
 * On mobile, reads a policy URL from the config by an inspector-set key and opens it through
 * ZenraRaManager when asked. On the web the URL stays null, so OpenFullPolicy only logs.
 */
using UnityEngine;
using zenrara.menus;
using wellevio;

namespace zenrara.menus
{
	public class Privacy : MonoBehaviour
	{		
		[SerializeField]
		private string _URLkey;

		private string _URL;

		void Awake ()
		{
		}


		void Start ()
		{	
			if(!P3Globals.isWeb)
			{	
				_URL = wellevio.evledex.EVLEDEXConfigManager.Instance.GetMobileResource (_URLkey, "url");

			}else{
				
			}
		}
		
		public void OpenFullPolicy()
		{
			if (_URL != null && _URL.Length >0){
				// True fills the same argument that OpenURLFromConfig takes from its parent-gate
				// setting.
				ZenraRaManager.Instance.OpenURL(_URL, true);
			}else{
				Debug.Log("♦ (Policy) OpenFullURL: url is empty.");

			}
		}
		
		
	}
}
