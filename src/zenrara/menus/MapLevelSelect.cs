/*
 * Builds the story map each time it is enabled. Every story button is locked, then those below the
 * saved completed count are marked and unlocked, and the next one is unlocked as playable. TX
 * buttons are then revealed up to the module number in the app-specific config, and ones newly
 * added since the last visit scale and fade in. The saved TX count is clamped to, or raised to,
 * that module number. The panel fades in on enable, fades out on the Gel back event, and is reset
 * to transparent on disable.
 */
using UnityEngine;
using zenrara.menus;
using wellevio.evledex;
using wellevio.evledex.gel;
using Holoville.HOTween;
using P3Menu = zenrara.ZenraRaMenu;

namespace zenrara.menus
{
	public class MapLevelSelect : MonoBehaviour
	{
		[SerializeField]
		private MapLevelButton[] _levelButtons;
		[SerializeField]
		[Space(5)]
		private MapLevelButton[] _txLevelButtons;
		[SerializeField]
		[Space(5)]
		private UIScrollView _scrollview;
		[SerializeField]
		private UIScrollBar _scrollBar;
		[SerializeField]
		[Space(5)]
		private float _txTweenDuration;
		[SerializeField]
		private float _txTweenDelay;

		#region PROPERTIES
		private ZenraRaManager _uiManager;
		private UIPanel _panel;
		
		private int _levelsComplete;
		#endregion
		
		#region LIFE CYCLE
		
		void Awake ()
		{
			_uiManager = ZenraRaManager.Instance;
			_panel = this.gameObject.GetComponent<UIPanel>();
		}

		void OnEnable()
		{			
			_scrollview.ResetPosition();
			_levelsComplete = PlayerPrefs.GetInt("Story_Levels_Complete");
			Debug.Log ("♦ (MapLevelSelect) Levels completed: " + _levelsComplete);

			InitLevelButtons ();
			InitTXButtons ();

			// The debug unlocks run after the normal setup, so they override the locks it just
			// applied.
			if (DebugBools.storyUnlockAll) {
				foreach (MapLevelButton lb in _levelButtons) {
					lb.UnLock();
				}
			}

			if (DebugBools.storyUnlockTxAll) {
				foreach (MapLevelButton lb in _txLevelButtons) {
					lb.gameObject.SetActive (true);
					lb.UnLock ();
				}
			}

			// The back handler is added here and removed in OnDisable, so it only fires while the
			// map is shown.
			_uiManager.GelManager.BackEvent += this.OnBack;

			TweenIn ();
		}


		void OnDisable()
		{			
			_uiManager.GelManager.BackEvent -= this.OnBack;
			_panel.alpha = 0;
		}
		#endregion


		#region UTILITIES
		private void InitLevelButtons()
		{			
			foreach (MapLevelButton lb in _levelButtons) {
				lb.Lock();
			}

			// For example, with 2 levels complete, buttons 0 and 1 get a flag and are unlocked,
			// and their bones are read from "All_Bones_1" and "All_Bones_2". The check below then
			// unlocks button 2 as the next level.
			for (int i = 0; i < _levelButtons.Length; i++) {
				if (i < _levelsComplete) {
					
					MapLevelButton levelButton = _levelButtons [i];
					levelButton.LevelComplete ();
					
					int bonesComplete = PlayerPrefs.GetInt ("All_Bones_" + (i+1));
					// Convert.ToBoolean on an int is true for any non-zero value, and a missing
					// key reads as 0.
					if (System.Convert.ToBoolean (bonesComplete)) {
						levelButton.BonesComplete ();
					}

					levelButton.UnLock ();
				}
			}
			// Once every story level is complete, the index is past the end and no extra button is
			// unlocked.
			if (_levelsComplete >= 0 && _levelsComplete < _levelButtons.Length) {
				MapLevelButton levelButton = _levelButtons [_levelsComplete];
				levelButton.UnLock ();
			}
		}

		private void InitTXButtons()
		{
			// All TX buttons start hidden and locked. With no app-specific config they stay that
			// way.
			foreach (MapLevelButton lb in _txLevelButtons) {
				lb.gameObject.SetActive(false);
				lb.Lock();
			}

			SimpleJSON.JSONNode appSpecific =  EVLEDEXConfigManager.Instance.GetAppSpecific (); 

			if (appSpecific == null) {
				Debug.Log ("♦ (MapLevelSelect) No App-Specific data so no TX Levels.");
				return;
			}
				
			int txLevelsUnlocked = PlayerPrefs.GetInt("TX_Levels_Unlocked");
			int moduleID = appSpecific["module"].AsInt;

			//1. Logic for updating with Config.
			//if the module in config is lower than the amount of TX unlocked, update Playerprefs with the module.
			if(txLevelsUnlocked > moduleID){
				txLevelsUnlocked = moduleID;
				PlayerPrefs.SetInt ("TX_Levels_Unlocked",txLevelsUnlocked);
			}

			//2. Unlock already unlocked TX levels.
			for(int i=0; i < txLevelsUnlocked; i++){
				UnlockTXButton(i);
			}			

			//3. Now add new TX levels with an animation
			if (moduleID > txLevelsUnlocked) {
				int length = moduleID - txLevelsUnlocked;
				for(int i= 0; i < length; i++){
					MapLevelButton btn = UnlockTXButton(txLevelsUnlocked + i);
					// A missing button stops the loop, so no later button is animated.
					if(btn == null)
						return;
					// Each new button takes 0.4 s longer than the one before it.
					float duration = _txTweenDuration + (0.4f * i);
					btn.transform.localScale = new Vector3(0,0);
					HOTween.To(btn.transform, duration, new TweenParms()
						.Delay(_txTweenDelay)
						.Prop("localScale", new Vector3(1,1))
						.Ease(EaseType.EaseOutBack)						
					);

					UI2DSprite sprite = (UI2DSprite) btn.gameObject.GetComponent(typeof(UI2DSprite));
					sprite.alpha = 0;
					// The fade takes 60% of the scale time. For example, a 1.4 s scale gets a 0.84
					// s fade, both after the same delay.
					HOTween.To(sprite, duration*0.6f, new TweenParms()
						.Delay(_txTweenDelay)
						.Prop("alpha", 1f)
						.Ease(EaseType.EaseInQuad)						
					);


					// The saved count jumps straight to the module value, so these buttons animate
					// only on this visit.
					PlayerPrefs.SetInt("TX_Levels_Unlocked", moduleID);
				}
			}
		}

		private MapLevelButton UnlockTXButton(int id)
		{
			if (id < _txLevelButtons.Length) {
				MapLevelButton btn = _txLevelButtons [id];
				btn.gameObject.SetActive(true);

				// TX IDs continue after the story levels. For example, with 10 story buttons,
				// index 0 is level 11 and uses the key "All_Bones_11".
				int btnTxID = id + 1 + _levelButtons.Length;
				// As in the story loop, a TX level counts as complete once the completed count
				// reaches it.
				if (btnTxID <= _levelsComplete) {
					btn.LevelComplete ();
				}
			
				int bonesComplete = PlayerPrefs.GetInt ("All_Bones_" + (btnTxID));
				if (System.Convert.ToBoolean (bonesComplete)) {
					btn.BonesComplete ();
				}

				btn.UnLock ();
				return btn;
			} else {
				Debug.Log("♦ (MapLevelSelect) TX count is higher than the levels available.");
			}
			// Null tells the caller there is no button for this index.
			return null;
		}

		private void TweenIn ()
		{
			_panel.alpha = 0;
			HOTween.To(_panel, 0.3f, new TweenParms()
				.Prop("alpha", 1f)
				.Delay(0.1f)
				.Ease(EaseType.EaseOutCubic)
				);

			// After the panel fade starts, the scroll bar eases to 0.06 over 1 s.
			HOTween.To(_scrollBar, 1f, new TweenParms()
				.Delay(0.4f)
				.Prop("value", 0.06f)
				.Ease(EaseType.EaseInOutSine)
				);
		}

		private void TweenOut ()
		{
			HOTween.To(_panel, 0.3f, new TweenParms()
				.Prop("alpha", 0f)
				.Delay(0)
				.Ease(EaseType.EaseOutCubic)
			);
		}
		#endregion

		#region EVENT HANDLER
		private void OnBack ()
		{
			Debug.Log ("STORY BACK");
			TweenOut ();
		}
		#endregion
	}
}
