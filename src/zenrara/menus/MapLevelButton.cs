/*
 * A single map button for one level. Lock and UnLock set whether it can be clicked and which flag
 * and bone markers show. LevelComplete and BonesComplete only record state, so they must be called
 * before UnLock for their markers to appear. A click disables the button and reports its mode and
 * level ID to ZenraRaManager.
 */
using UnityEngine;
using zenrara.menus;
using Holoville.HOTween;

namespace zenrara.menus
{
	public class MapLevelButton : MonoBehaviour
	{
		[SerializeField]
		private Globals.GameMode _gameMode;
		[SerializeField]
		private int _levelID;
		[SerializeField]
		private UILabel _levelLabel;
		[SerializeField]
		private GameObject _bone;
		[SerializeField]
		private GameObject _flag;
		[SerializeField]
		private GameObject _portrait;
		[SerializeField]
		private bool _isTX;


		/// <summary>
		/// These flags only ever become true here, and they only take effect on the next UnLock
		/// call.
		/// </summary>
		private bool _hasFlag;
		private bool _hasBone;
		private UIButton _buttonComponent;

		void Awake ()
		{		
			_levelLabel.text = _levelID.ToString();
		}

		private void OnClick()
		{
			// This uses the component cached by Lock or UnLock, so one of them must have run
			// first. Disabling the button stops repeated clicks from sending the selection again.
			_buttonComponent.isEnabled = false;
			ZenraRaManager.Instance.LevelSelected(_gameMode, _levelID);
		}
		
		public void UnLock()
		{
			_buttonComponent = this.gameObject.GetComponent<UIButton>();
			_buttonComponent.isEnabled = true;
			if (!_isTX)
				NGUITools.SetActive (_levelLabel.gameObject, true);
			NGUITools.SetActive (_flag, _hasFlag);
			NGUITools.SetActive (_bone, _hasBone);
		}

		public void Lock()
		{
			_buttonComponent = this.gameObject.GetComponent<UIButton>();
			_buttonComponent.isEnabled = false;
			NGUITools.SetActive (_flag, false);
			NGUITools.SetActive (_bone, false);

		}

		public void LevelComplete()
		{
			_hasFlag = true;
		}

		public void BonesComplete()
		{
			_hasBone = true;
		}
	}
}
