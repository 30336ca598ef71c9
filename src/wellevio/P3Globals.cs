/*
 * Static checks that classify the running device. Every read re-queries Application or Screen
 * rather than caching, so a value can change when the window resizes. The resolution and DPI
 * getters also post the raw values to DebugStreamer on each call.
 */
using UnityEngine;

namespace wellevio{
	public class P3Globals : MonoBehaviour
	{
	
		private static bool _isWeb;
		private static bool _isHighRes;
		private static bool _isHighDPI;
		
		public static bool isWeb
		{
			get {
				if (Application.platform == RuntimePlatform.OSXWebPlayer
					||  Application.platform == RuntimePlatform.WindowsWebPlayer) 
				{
					_isWeb = true;
				}
				else 
				{
					_isWeb = false;
				}
				return _isWeb;
			}
		}
		
		public static bool isHighRes
		{
			get {
				int minPixels = 720;   
				// The shorter side is compared, so orientation doesn't matter: 1280x720 gives 720
				// and counts as high-res, while 1024x600 gives 600 and does not.
				int resMeasurePixels = Mathf.Min (Screen.width, Screen.height);
				DebugStreamer.AddMessage("Res:"+ Screen.width + "x" + Screen.height);
				if (resMeasurePixels >= minPixels) 
				{
					return true;
				}
				else
				{	
					return false;
				}
			}
		}
		
		public static bool isHighDPI
		{
			get {
				int minDPI = 200;   
				float dpi = Screen.dpi;
				DebugStreamer.AddMessage("DPI:" + Screen.dpi);
				//Reject a 0 result, as it happens on Android and usually is low DPI anyway.
				if (dpi > 0 && dpi > minDPI) 
				{
					return true;
				}
				else
				{	
					return false;
				}
			}
		}
	}
	
}
