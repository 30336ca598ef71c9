/*
 * Holds the four ZenraRaMenu references assigned in the Inspector, read-only through lowercase
 * properties. GelManager uses them to set popup flags, subscribe to transition-out events, and
 * show the instructions, pause and settings menus.
 */
using UnityEngine;

namespace wellevio.evledex.gel {
	[System.Serializable]
	public class GelMenus {
		
		[SerializeField] private zenrara.ZenraRaMenu _home;
		[SerializeField] private zenrara.ZenraRaMenu _instructions;
		[SerializeField] private zenrara.ZenraRaMenu _pause;
		[SerializeField] private zenrara.ZenraRaMenu _settings;
	
		public zenrara.ZenraRaMenu home {
			get {
				return _home;
			}
			private set {
				_home = value;
			}
		}
		
		public zenrara.ZenraRaMenu instructions {
			get {
				return _instructions;
			} 
			private set {
				_instructions = value;
			}
		}

		public zenrara.ZenraRaMenu pause {
			get {
				return _pause;
			}
			private set {
				_pause = value;
			}
		}

		public zenrara.ZenraRaMenu settings {
			get {
				return _settings;
			}
			private set {
				_settings = value;
			}
		}
	}
}
