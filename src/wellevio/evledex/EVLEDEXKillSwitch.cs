/*
 * Shows the kill-switch message from the config manager in its label once it starts.
 */
using UnityEngine;

namespace wellevio.evledex{
	public class EVLEDEXKillSwitch : MonoBehaviour
	{
		[SerializeField] private UILabel _label;

		// Use this for initialization
		void Start () 
		{
			_label.text = EVLEDEXConfigManager.Instance.shouldKillCopy;
		}
	}

}
