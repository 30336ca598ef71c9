/*
 * A parent gate shown before leaving for a URL or another menu. While it is enabled, the Gel
 * overlay is hidden and a gesture success is listened for. A gesture or a click both count as
 * success. Success restores the Gel, closes this menu, then opens optionalURL if one is set,
 * otherwise shows newMenu with previousMenu. Closing restores the Gel and closes the menu without
 * going anywhere. The public fields are set from outside before the gate is used, except thisMenu,
 * which Start fills.
 */
using UnityEngine;
using zenrara.menus;
using zenrara;
using Holoville.HOTween;
using I2.Loc;


using wellevio.evledex.tracking;

namespace zenrara.menus
{
	public class ParentGate : MonoBehaviour
	{
		#region FIELDS
		private ZenraRaManager _uimanager;
		
		[HideInInspector]
		public ZenraRaMenu thisMenu;
		[HideInInspector]
		public ZenraRaMenu newMenu;
		[HideInInspector]
		public ZenraRaMenu previousMenu;

		[HideInInspector]
		public string optionalURL;
		[SerializeField]
		private UILabel _labelSubSub;

		[HideInInspector]
		public bool openInWebview;

		private wellevio.utils.GestureDetector _gestureDetector;
		

		#endregion
		
		#region LIFE CYCLE
		void Awake ()
		{
			_uimanager = ZenraRaManager.Instance;
			_gestureDetector = GetComponent<wellevio.utils.GestureDetector>();

		 	string translation = LocalizationManager.GetTermTranslation("PARENT_GATE_SUB_IOS");
			_labelSubSub.text = translation;
		}
		
		void Start ()
		{
			thisMenu = (ZenraRaMenu) base.GetComponent<ZenraRaMenu>();
		}
		
		void OnEnable ()
		{			
			_uimanager.GelManager.Hide();
			_gestureDetector.GuestureSuccessEvent += OnSuccessGesture;
		}
		
		void OnDisable ()
		{
			_gestureDetector.GuestureSuccessEvent -= OnSuccessGesture;
		}

		void OnClick()
		{
			OnSwipeSuccess();
		}
		#endregion
		
		#region EVENTS
		public void OnCloseClick ()
		{
			Tracking.TrackPage("cbbc.wolfblood.shadow_runners.parental_gate.page");
			Tracking.TrackEvent("app_parental_gate","close");
			_uimanager.GelManager.Show();
			_uimanager.CloseMenu(thisMenu);
		}

		public void OnSwipeSuccess()
		{
			_uimanager.GelManager.Show();
			_uimanager.CloseMenu(thisMenu);

			// The URL takes priority, so newMenu and previousMenu are ignored whenever optionalURL
			// is non-empty.
			if(optionalURL != null && optionalURL.Length >0){
				_uimanager.OpenURL(optionalURL, false, openInWebview);
			}else{
				_uimanager.ShowMenu(newMenu, previousMenu, false, false);
			}
			Tracking.TrackPage("cbbc.wolfblood.shadow_runners.parental_gate.page");
			Tracking.TrackEvent("app_parental_gate","complete");
			Tracking.TrackPage("cbbc.wolfblood.shadow_runners.game.page");
		}
		#endregion
		
		#region LOGIC
		
		#endregion
		
		#region EVENT HANDLER
		
		private void OnSuccessGesture()
		{
			OnSwipeSuccess();
		}
		#endregion
		
		#region EXTERNAL
		
		#endregion
		
		#region UTILITIES
		
		#endregion
		
		#region GETTERS SETTER
		
		#endregion
		
		#region LOG
		
		#endregion
	}
}
