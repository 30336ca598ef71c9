/*
 * Click handler that opens the configured visit or contact URL. It goes either through
 * ZenraRaManager's parent gate or straight to OpenURL, and in either case it can open in a
 * webview.
 */
using UnityEngine;
using zenrara;

namespace wellevio.evledex{
	public class EVLEDEXOpenURL : MonoBehaviour
	{
		[SerializeField] private ZenraRaMenu _currentMenu;
		[SerializeField] private ButtonType _buttonType;
		[SerializeField] private bool _openInWebview;
		[SerializeField] private string _urlVisit = "http://www.kidschannel.example/kids";
		[SerializeField] private string _urlContact = "http://www.kidschannel.example/kids/articles/contact-us";
		[SerializeField] private bool _requireParentGate = true;
		
		public enum ButtonType
		{
			Rate,
			Visit,
			Contact
		}
		
		// Update is called once per frame
		void Update () 
		{
			
		}
		
		void OnClick()
		{
			string url = string.Empty;
			switch (_buttonType) {
			// Rate leaves the URL empty, so the length check below turns the click into a no-op.
			case ButtonType.Rate:
				break;
			case ButtonType.Visit:
				url = _urlVisit;
				break;
			case ButtonType.Contact:
				url = _urlContact;
				break;
			}
			
			if (url.Length > 0) {
				if (_requireParentGate) {
					ZenraRaManager.Instance.ShowParentGate(null, _currentMenu, url, _openInWebview);
				} else {
					ZenraRaManager.Instance.OpenURL(url, false, _openInWebview);
				}
			}
		}
	}
}
