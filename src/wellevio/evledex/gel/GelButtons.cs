/*
 * Holds the seven GEL button references assigned in the Inspector and exposes them read-only,
 * since every setter is private and only serialization fills the fields. AllButtons gathers them
 * into one list so GelManager can switch their clickable state together.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System.Collections.Generic;

namespace wellevio.evledex.gel {
	/// <summary>
	/// Serializable so the seven fields can be set inline on the GelManager component that owns an
	/// instance.
	/// </summary>
	[System.Serializable]public class GelButtons  {
		
		[SerializeField]private UIButton _back;
		[SerializeField]private UIButton _home;
		[SerializeField]private UIButton _instructionsDesktop;
		[SerializeField]private UIButton _instructionsMobile;
		[SerializeField]private UIButton _mute;
		[SerializeField]private UIButton _pause;
		[SerializeField]private UIButton _settingsDesktop;
		
		public UIButton Back {
			get {
				return _back;
			}
			private set {
				_back = value;
			}
		}

		public UIButton Home {
			get {
				return _home;
			}
			private set {
				_home = value;
			}
		}
		
		public UIButton InstructionsDesktop {
			get {
				return _instructionsDesktop;
			}
			private set {
				_instructionsDesktop = value;
			}
		}

		public UIButton InstructionsMobile {
			get {
				return _instructionsMobile;
			}
			private set {
				_instructionsMobile = value;
			}
		}
		
		public UIButton Mute {
			get {
				return _mute;
			}
			private set {
				_mute = value;
			}
		}

		public UIButton Pause {
			get {
				return _pause;
			}
			private set {
				_pause = value;
			}
		}

		public UIButton SettingsDesktop {
			get {
				return _settingsDesktop;
			}
			private set {
				_settingsDesktop = value;
			}
		}

		// Return all buttons as a list
		[HideInInspector] public List<UIButton> AllButtons {get {
				// A new list is built on every read, so changing it never changes the fields.
				// Unassigned buttons appear as null entries, always in the order Back, Home,
				// InstructionsDesktop, InstructionsMobile, Mute, Pause, SettingsDesktop.
				List<UIButton> _allButtons = new List<UIButton>();
				_allButtons.Add(Back);
				_allButtons.Add(Home);
				_allButtons.Add(InstructionsDesktop);
				_allButtons.Add(InstructionsMobile);
				_allButtons.Add(Mute);
				_allButtons.Add(Pause);
				_allButtons.Add(SettingsDesktop);
				return _allButtons;
		}}
	}
}
