/*
 * Each time this object is enabled, it switches every GEL button on or off from its Inspector
 * toggles. The platform flag P3Globals.isWeb decides whether the desktop or the mobile variant of
 * the instructions and settings buttons is used. Then GelManager.Show fades the bar in.
 */
using UnityEngine;

namespace wellevio.evledex.gel {
	public class GelController : MonoBehaviour {

		/// <summary>
		/// Despite its name this is the GelManager; its Buttons property supplies the buttons to
		/// switch.
		/// </summary>
		[SerializeField][Space(10f)] private GelManager _gelButtons;

		// Activate Buttons
		[Space(10f)][SerializeField] private bool _backButton;
		[SerializeField] private bool _homeButton;
		[SerializeField] private bool _muteButton;
		[SerializeField] private bool _instructionsButton;
		[SerializeField] private bool _pauseButton;
		[SerializeField][Tooltip("This settings button is only available on desktop builds.")] private bool _settingsDektopButton;

		// Additional Button(s)
		[Tooltip("This toggle settings or instructions button is only for the main menu.")][Space(10f)]
		[SerializeField]
		private bool _toggleSettingsOrInstructionsButton;

		private void Awake () {}

		// Activate buttons whenever enabled
		private void OnEnable () {
			// OnEnable runs on every re-enable, not only the first, so the toggles are reapplied
			// each time this object becomes active.
			ActivateButtons();
		}

		// Activate selected buttons
		public void ActivateButtons () {

			// Shared
			_gelButtons.Buttons.Back.gameObject.SetActive(_backButton);
			_gelButtons.Buttons.Home.gameObject.SetActive(_homeButton);
			_gelButtons.Buttons.Mute.gameObject.SetActive(_muteButton);
			_gelButtons.Buttons.Pause.gameObject.SetActive(_pauseButton);

			// Desktop
			if (P3Globals.isWeb) {
				// On web the one instructions toggle drives the desktop instructions button, and
				// settings follows its own toggle.
				_gelButtons.Buttons.SettingsDesktop.gameObject.SetActive(_settingsDektopButton);
				_gelButtons.Buttons.InstructionsDesktop.gameObject.SetActive(_instructionsButton);

				// Always disable this extra button on desktop
				_gelButtons.Buttons.InstructionsMobile.gameObject.SetActive(false);
			} else {
				// Mobile
				_gelButtons.Buttons.SettingsDesktop.gameObject.SetActive(false);
				_gelButtons.Buttons.InstructionsDesktop.gameObject.SetActive(false);
				// On mobile both desktop buttons are forced off and the same instructions toggle
				// drives the mobile button instead.
				_gelButtons.Buttons.InstructionsMobile.gameObject.SetActive(_instructionsButton);
			}

			// Additional buttons
			if (_toggleSettingsOrInstructionsButton) {

				// Show settings OR instructions button on desktop OR mobile
				if (P3Globals.isWeb) {
					// This runs after the platform branch and overrides it. For example, on mobile
					// with the toggle on and _instructionsButton off, InstructionsMobile still
					// ends up active.
					_gelButtons.Buttons.SettingsDesktop.gameObject.SetActive(true);
				} else {
					_gelButtons.Buttons.InstructionsMobile.gameObject.SetActive(true);
				}
			}

			// Finally show everything
			_gelButtons.Show();
		}
	}
}
