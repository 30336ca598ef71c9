/*
 * Pause menu behaviour. While it is enabled, the Gel home button quits to home, and each enable
 * records a pause. It can also reactivate the buttons of both the game-menu Gel controller and the
 * manager's Gel.
 */
using UnityEngine;
using zenrara.menus;
using Holoville.HOTween;
using wellevio.evledex.gel;
using wellevio.evledex.tracking;

namespace zenrara.menus
{
	public class Pause: MonoBehaviour
	{
		[SerializeField]
		private GelController _gameMenuGelController;

		private ZenraRaManager _uiManger;
		
		void Awake ()
		{			
			_uiManger = ZenraRaManager.Instance;
		}
		
		void OnEnable ()
		{	
			_uiManger.GelManager.HomeEvent += this.OnHomeClick;
			_uiManger.TrackingHelper.TrackPause ();
		}
		
		void OnDisable ()
		{
			_uiManger.GelManager.HomeEvent -= this.OnHomeClick;
		}

		public void ReshowGamesGelButtons()
		{
			_gameMenuGelController.ActivateButtons();
			_uiManger.GelManager.ActivateButtons();
		}
		
		public void OnHomeClick()
		{
			// The quit is tracked before GoHome so it is recorded before the scene changes.
			_uiManger.TrackingHelper.TrackQuit ();
			_uiManger.GoHome();
		}

	}
}
