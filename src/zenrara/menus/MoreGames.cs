/*
 * On mobile, looks up the platform's more-apps page URL from the config and logs it, using an
 * Android key or an iOS key. It also hooks the sibling ZenraRaMenu's transition-in event while
 * enabled. On other mobile platforms the URL stays empty.
 */
using UnityEngine;
using zenrara.menus;
using wellevio;

namespace zenrara.menus
{
		public class MoreGames : MonoBehaviour
		{

			private ZenraRaMenu _menu;	
	
	
	
			void Awake ()
			{		
		
			}

			// Use this for initialization
			void Start ()
			{	
				// load url
				if(!P3Globals.isWeb)
				{	
					// mobile only
					string URL = string.Empty;
					
					if(Application.platform == RuntimePlatform.Android) 
					{
						URL = wellevio.evledex.EVLEDEXConfigManager.Instance.GetMobileResource ("more-apps-android-page", "url");
					}
					else if(Application.platform == RuntimePlatform.IPhonePlayer) 
					{
						URL = wellevio.evledex.EVLEDEXConfigManager.Instance.GetMobileResource ("more-apps-ios-page", "url");
					}
					
					DebugStreamer.AddMessage("URL:" + URL);
				}
       
			}
	
			void OnEnable()
			{
				_menu = (ZenraRaMenu) base.GetComponent(typeof(ZenraRaMenu));
				_menu.TransitionInCompleteEvent += OnTransitionIn;
			}  
	
			void OnDisable()
			{
				// The component is fetched again so the handler is removed from the same
				// ZenraRaMenu it was added to.
				_menu = (ZenraRaMenu) base.GetComponent(typeof(ZenraRaMenu));
				_menu.TransitionInCompleteEvent -= OnTransitionIn;
			} 		
	
			void OnTransitionIn()
			{	
		
			}
	
		}
}
