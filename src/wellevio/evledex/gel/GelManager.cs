/*
 * Drives the GEL button bar, a left and a right container of buttons. Awake scales the containers
 * and hides their children, and Start wires the button clicks and menu close events. Each click
 * handler except mute makes the buttons unclickable behind a modal block, then opens a menu or
 * calls ZenraRaManager, then raises its event. ActivateButtons turns them back on. Show and Hide
 * tween the container alpha, and Show runs again whenever the home, instructions or settings menu
 * finishes transitioning out.
 */
using UnityEngine;
using Holoville.HOTween;
using UnityEngine.Serialization;

namespace wellevio.evledex.gel {
	public class GelManager : MonoBehaviour {
		[SerializeField] private UIWidget _leftContainer;
		[SerializeField] private UIWidget _rightContainer;		
		
		[Space(10f)][SerializeField] private GelButtons _buttons;
		[Space(10f)][SerializeField] private GelMenus _menus;

		// Modal
		[Space(10f)] [SerializeField] private UIWidget _modalBlock;
		
		// Fade duration
		[SerializeField][Space(10f)] private float _fadeInDuration = 0.5f;
		/// <summary>
		/// Durations in seconds, passed to HOTween by Show and Hide.
		/// </summary>
		[SerializeField] private float _fadeOutDuration = 0.3f;

		// Fade in menus with this style
		private zenrara.ZenraRaMenu.MenuType _fadeIn = zenrara.ZenraRaMenu.MenuType.FadeIn;

		/// <summary>
		/// Starts true, matching the modal block being hidden in Start. ActivateButtons and
		/// DectivateButtons check it first, so repeated calls do nothing.
		/// </summary>
		private bool _isEnabled = true;

		// Buttons
		public GelButtons Buttons {
			get {
				return _buttons;
			}
			private set {
				 _buttons = value;
			}
		}

		// Menus
		public GelMenus Menus {
			get {
				return _menus;
			}
			private set {
				_menus = value;
			}
		}

		// Events
		public event BackDelegate BackEvent;
		public event HomeDelegate HomeEvent;
		public event InstructionsDelegate InstructionsEvent;
		/// <summary>
		/// Typed as BackDelegate, which has the same empty signature as the other button delegates.
		/// </summary>
		public event BackDelegate MuteEvent;
		public event PauseDelegate PauseEvent;
		public event SettingsDelegate SettingsEvent;
		public event PopupClosedDelegate PopupClosedEvent;

		// Awake, init
		private void Awake () {

			// Scale and style
			ScaleAnchorsAndButtons();

			// Hide all buttons on init
			HideAllButtons();
		}

		// Setup buttons
		private void Start () {

			// Pass events to hide and show activate instructions UI
			_menus.home.isPopup = false;
			// Home is flagged as not a popup; instructions, pause and settings are flagged as
			// popups.
			_menus.instructions.isPopup = true;
			_menus.pause.isPopup = true;
			_menus.settings.isPopup = true;

			// Remove modal
			_modalBlock.gameObject.SetActive(false);
			
			// Pass events
			_menus.home.TransitionOutCompleteEvent += Show;
			// Pause is not subscribed, so Show runs only after home, instructions or settings
			// transition out. This matches OnPauseClick, which never calls Hide.
			_menus.instructions.TransitionOutCompleteEvent += Show;
			_menus.settings.TransitionOutCompleteEvent += Show;

			// Setup events
			EventDelegate.Add(_buttons.Back.onClick, OnBackClick);
			// Every button in _buttons must be assigned before Start runs, because each onClick is
			// read directly. Both instructions buttons share one handler.
			EventDelegate.Add(_buttons.Home.onClick, OnHomeClick);
			EventDelegate.Add(_buttons.InstructionsDesktop.onClick, OnInstructionsClick);
			EventDelegate.Add(_buttons.InstructionsMobile.onClick, OnInstructionsClick);
			EventDelegate.Add(_buttons.Mute.onClick, OnMuteClick);
			EventDelegate.Add(_buttons.Pause.onClick, OnPauseClick);
			EventDelegate.Add(_buttons.SettingsDesktop.onClick, OnSettingsClick);
		}

		// Show buttons
		public void Show () {			
			// Active
			if (!_rightContainer.gameObject.activeInHierarchy) {
				// Only the right container's state is checked. The left container is switched
				// together with it, so both are expected to be active or inactive at the same
				// time.
				NGUITools.SetActive(_rightContainer.gameObject, true);
				NGUITools.SetActive(_leftContainer.gameObject, true);
			}
			
			// Fade in
			if (_rightContainer.alpha != 1f) {
				// This tweens only if the bar is not fully opaque. For example, after Hide takes
				// the alpha to 0, both containers ease back to 1 over _fadeInDuration.
				HOTween.To(_rightContainer, _fadeInDuration, new TweenParms().Prop("alpha", 1f).Ease(EaseType.EaseOutCubic));
				HOTween.To(_leftContainer, _fadeInDuration, new TweenParms().Prop("alpha", 1f).Ease(EaseType.EaseOutCubic));
			}
		}

		// Hide buttons
		public void Hide () {
			// Fade out

			HOTween.To(_rightContainer, _fadeOutDuration, new TweenParms().Prop("alpha", 0f).Ease(EaseType.EaseOutCubic));
			// Hide only fades the alpha; the containers stay active. Clicks are blocked separately
			// by DectivateButtons and the modal block.
			HOTween.To(_leftContainer, _fadeOutDuration, new TweenParms().Prop("alpha", 0f).Ease(EaseType.EaseOutCubic));
		}

		// Notify observers popups are closed
		public void PopupClosed () {
			if (PopupClosedEvent != null) {
				PopupClosedEvent();
			}
		}

		// Buttons are clickable
		public void ActivateButtons () {
			// The modal block is hidden first, then every assigned button gets isEnabled = true
			// through SetButtonState.
			if (!_isEnabled) {
				_modalBlock.gameObject.SetActive(false);
				_isEnabled = true;
				SetButtonState();
			}
		}

		// Buttons are no longer clickable
		public void DectivateButtons () {
			if (_isEnabled) {
				_modalBlock.gameObject.SetActive(true);
				_isEnabled = false;
				SetButtonState();
			}
		}

		/*
		 * Private methods
		 */

		// Scale on web and high resolution, low DPI screens
		private void ScaleAnchorsAndButtons () {
			DebugStreamer.AddMessage("IsWeb: "+P3Globals.isWeb);
			DebugStreamer.AddMessage("IsHighRes: "+P3Globals.isHighRes);
			DebugStreamer.AddMessage("IsLowDPI: "+!P3Globals.isHighDPI);
		
			// The bar is shown at half size on web, or on high-resolution screens that are not
			// high-DPI. Each absolute anchor offset is halved too, so an offset of 40 becomes 20.
			// Because this runs in Awake, it applies once per instance.
			if (P3Globals.isWeb || (P3Globals.isHighRes && !P3Globals.isHighDPI)) {
				Vector3 scale = new Vector3(0.5f, 0.5f, 1f);

				// Scale everything, half when needed
				_leftContainer.transform.localScale = scale;
				_rightContainer.transform.localScale = scale;
				UIRect rightAnchors = _rightContainer.gameObject.GetComponent<UIRect>();
				rightAnchors.rightAnchor.absolute /= 2;
				rightAnchors.leftAnchor.absolute /= 2;
				rightAnchors.topAnchor.absolute /= 2;
				rightAnchors.bottomAnchor.absolute /= 2;
				UIRect leftAnchors = _leftContainer.gameObject.GetComponent<UIRect>();
				leftAnchors.rightAnchor.absolute /= 2;
				leftAnchors.leftAnchor.absolute /= 2;
				leftAnchors.topAnchor.absolute /= 2;
				leftAnchors.bottomAnchor.absolute /= 2;
			}
		}

		// Hide all buttons
		private void HideAllButtons () {
			// Only the direct children of this transform are deactivated.
			foreach (Transform childButton in transform) {
				NGUITools.SetActive(childButton.gameObject, false);
			}
		}

		// Enable or disable all buttons
		private void SetButtonState () {
			// Null entries from AllButtons are skipped, so an unassigned button does not stop the
			// loop.
			foreach (UIButton btn in _buttons.AllButtons) {
				if (btn != null) {
					btn.isEnabled = _isEnabled;
				}
			}
		}



		/*
		 * Button handlers
		 */

		// Back click
		private void OnBackClick () {
			// The buttons stay unclickable after this, until something calls ActivateButtons.
			DectivateButtons();
			zenrara.ZenraRaManager.Instance.CloseMenu(null);
			if (BackEvent != null) {
				BackEvent();
			}
		}

		// Home click
		private void OnHomeClick () {
			DectivateButtons();
			zenrara.ZenraRaManager.Instance.GoHome();
			if (HomeEvent != null) {
				HomeEvent();
			}
		}

		// Instructions click
		private void OnInstructionsClick () {
			DectivateButtons();
			// The bar fades out before the menu opens. It fades back in through the
			// TransitionOutCompleteEvent subscription made in Start.
			Hide();
			_menus.instructions.Show(_fadeIn);
			if (InstructionsEvent != null) {
				InstructionsEvent();
			}
		}

		// Mute click
		private void OnMuteClick () {
			// Mute leaves the buttons clickable; it only raises MuteEvent.
			if (MuteEvent != null) {
				MuteEvent();
			}
		}

		// Pause click
		private void OnPauseClick () {

			// Ignore pause once the game has ended or the player is out of lives
			if (GameManager.Instance != null && GameManager.Instance.player != null) {
				// If GameManager.Instance or its player is null, this check is skipped and the
				// pause menu opens as usual.
				if (GameManager.Instance.player.fsm.CurrentStateID == StateID.End ||
				    (GameManager.Instance.player.fsm.CurrentStateID == StateID.Hit && GameManager.Instance.playerLife == 0)) {

					return;
				}
			}

			DectivateButtons();
			// Unlike instructions and settings, the bar is not hidden here, so it stays visible
			// behind the modal block.
			_menus.pause.Show(_fadeIn);
			if (PauseEvent != null) {
				PauseEvent();
			}
		}

		// Settings click
		private void OnSettingsClick () {
			DectivateButtons();
			Hide();
			_menus.settings.Show(_fadeIn);
			if (SettingsEvent != null) {
				SettingsEvent();
			}
		}

		/*
		 * Delegates
		 */

		public delegate void BackDelegate ();
		public delegate void HomeDelegate ();
		public delegate void InstructionsDelegate ();
		public delegate void PauseDelegate ();
		public delegate void PopupClosedDelegate ();
		public delegate void SettingsDelegate ();
		public delegate void muteDelegate();
	}
}
