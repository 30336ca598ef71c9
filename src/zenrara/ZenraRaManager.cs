using UnityEngine;
using System;

using Holoville.HOTween;
using HOTween = Holoville.HOTween.HOTween;
using Holoville.HOTween.Core;
using wellevio.evledex;
using wellevio.evledex.tracking;
using wellevio.evledex.gel;
using zenrara.EVLEDEX.tracking;
using zenrara.menus;
using SimpleJSON;

namespace zenrara
{
	public class ZenraRaManager : MonoBehaviour
	{
		public enum CameraMoveDirectionType {
			Left,
			Right
		}

		public enum UISceneType {
			MENU_BACKGROUND,
			CUTSCENEMANAGER,
			GAME
		}

		public enum LevelType {
			Chase,
			Escape,
			Endless,
			Explore,
			Follow,
			Race
		}

		public enum TutorialType {
			Move,
			Jump,
			Duck,
			Smash,
			Scent
		}

		// Init
		[SerializeField] private UISceneType _homeScene;

		// Core scripts
		[SerializeField] private GelManager _gelManager;
		[SerializeField] private achievements.AchievementManager _achievementManager;

		// Menus
		[SerializeField] private ZenraRaMenu _mainMenu;
		[SerializeField] private ZenraRaMenu _wolfselectMenu;
		[SerializeField] private ZenraRaMenu _mapLevelSelectMenu;
		[SerializeField] private ZenraRaMenu _gameMenu;
		[SerializeField] private ZenraRaMenu _resultsMenu;
		[SerializeField] private ParentGate _parentGate;
		[SerializeField] private InGamePopup _inGamePopup;
		[SerializeField] private TutorialPopup _tutorialPopup;

		private bool _isPaused;
		private JSONNode _bonesJson;
		private Tweener _rotationTween;
	
		public delegate void DelegatePause(bool isPaused);
		public event DelegatePause PauseEvent;

		public delegate void DelegateCameraMove(CameraMoveDirectionType direection, bool isInstant = false);
		public event DelegateCameraMove CameraMoveEvent;
		
		public delegate void DelegateCameraReset();
		public event DelegateCameraReset CameraResetEvent;

		public delegate void PickupCollectedDelegate(zenrara.WolfPackManager.SkillType skill, float duration);
		public event PickupCollectedDelegate PickupCollectedEvent;
		public event PickupCollectedDelegate PickupCancelledEvent;

		public delegate void LevelScoreDataDelegate();
		public event LevelScoreDataDelegate LevelScoreDataEvent;

		public delegate void GameReadyDelegate();
		public event GameReadyDelegate GameReadyEvent;
		
		public GelManager GelManager {
			get { return _gelManager; }
			private set { _gelManager = value; }
		}

		public achievements.AchievementManager AchievementManager {
			get { return _achievementManager; }
		}
		
		public LevelScoreData LevelScoreData { get; private set; }

		public WolfPackManager WolfPackManager { get; private set; }
		public TrackingHelper TrackingHelper { get; private set; }
		
		public ZenraRaMenu CurrentMenu { get; private set; }
		
		public AchievementsLoadLocal AchievementsLocal { get; private set; }
		
		// Singleton instance of this class
		private static ZenraRaManager _instance = null;
		/// <summary>
		/// Lazily looks up the manager in the scene if Awake has not yet run; returns null with a
		/// warning when none exists.
		/// </summary>
		public static ZenraRaManager Instance {
			get
			{
				if (_instance == null) {
					_instance = (ZenraRaManager)FindObjectOfType(typeof(ZenraRaManager));              
					if (_instance != null) {
						DontDestroyOnLoad(_instance.gameObject);	
					} else {
						Debug.LogWarning("♦ (ZenraRaManager) Cound not find the ZenraRaManager GameObject.");
					}
				}
				return _instance;
			}
		}

		/// <summary>
		/// Keeps the first instance alive across scene loads and destroys later copies, so only one
		/// manager survives.
		/// </summary>
		void Awake() {
			if (_instance == null) {
				_instance = this;
				DontDestroyOnLoad(this);
			} else {
				if (this != _instance) {
					// Destroying the duplicate is deferred to the end of the frame, so the lines
					// below still run on it.
					Destroy(gameObject);
				}         
			}

			TrackingHelper = this.GetComponent<TrackingHelper>();

			WolfPackManager = gameObject.GetComponent<WolfPackManager>();
		}

		/// <summary>
		/// Menus are hidden on every load and then only CurrentMenu is reshown, so it must be set
		/// before the load starts.
		/// </summary>
		void OnLevelWasLoaded(int level) {
			Globals.sceneActive = Application.loadedLevelName;
			HideAllMenus();
		
			// Ignore if we are in the preloader scene
			if (Globals.sceneActive == "preloader") return;
			
			// Crossfade to scenes
			CameraFade.StartAlphaFade(Color.black, true, 0.6f, 0f);
			
			// Show the menu
			if (CurrentMenu != null) {
				// Slide the camera to the right side if we are showing the wolf select
				if (CurrentMenu == _wolfselectMenu || CurrentMenu == _mapLevelSelectMenu) {
					// Jumps the camera instantly to the side used by wolf select and map level
					// select.
					if (CameraMoveEvent != null)
						CameraMoveEvent(CameraMoveDirectionType.Left, true);
				}
				
				// Show the current menu
				CurrentMenu.Show(ZenraRaMenu.MenuType.FadeIn);
			}
		}

		void Start() {
			Init();
			_achievementManager.Init();
			ShowMenu(_mainMenu, null, false, false);
		}

		void OnApplicationQuit() {
			TrackingHelper.TrackTimeEnd();
		}
		
		void OnApplicationPause(bool pauseStatus) {
			if (pauseStatus) {

			} else {

			}
		}

		void OnApplicationFocus (bool focusStatus) {
			// Refresh config if coming into focus from another app
			if (focusStatus) {
				// Reloads config only while the main menu is both current and active.
				if (CurrentMenu == _mainMenu && _mainMenu.gameObject.activeSelf) {
					EVLEDEXConfigManager.Instance.LoadConfig(false);
				}
			}
		}
		
		public void Init() {
			// Init HOTween
			HOTween.Init(false, true, true);
			// Menu tweens must still animate while Time.timeScale is 0 during pause.
			HOTween.defUpdateType = UpdateType.TimeScaleIndependentUpdate;

			// Load level bones
			TextAsset jsonAsset = Resources.Load("ui/level_bones") as TextAsset;	
			var jsonData = JSON.Parse(jsonAsset.text);
			_bonesJson = jsonData["bones"];

			// Hide all menu items
			HideAllMenus();

			// Init the scene
			Globals.sceneActive = Application.loadedLevelName;

			// Add listener to the pause event
			_gelManager.PauseEvent += new GelManager.PauseDelegate(TogglePause);
			_gelManager.SettingsEvent += new GelManager.SettingsDelegate(OnSettings);
			_gelManager.MuteEvent += new GelManager.BackDelegate(TrackingHelper.TrackSound);

			// Refresh achivements
			AchievementsLocal = this.gameObject.GetComponent<AchievementsLoadLocal>();
			AchievementsLocal.Load();

			// Track app start
			wellevio.evledex.tracking.Tracking.TrackPage ("cbbc.wolfblood.shadow_runners.appstart.page");

		}

		/// <summary>
		/// Opens a menu
		/// </summary>
		/// <param name="newMenu">New menu.</param>
		/// <param name="oldMenu">Current menu.</param>
		/// <param name="isPopup">Is this a popup.</param>
		/// <param name="requiresParentGate">True if it requires a parent gate to open.</param>
		public void ShowMenu(ZenraRaMenu newMenu, ZenraRaMenu oldMenu, bool isPopup, bool requiresParentGate) {
			
			if (oldMenu != null) {
				// previousMenu and isPopup are only set when an old menu exists, which CloseMenu
				// relies on to slide or fade back.
				newMenu.previousMenu = oldMenu;
				newMenu.isPopup = isPopup;
				
				if (requiresParentGate == false) {
					if (!newMenu.isPopup) {
						// Slide menu away
						oldMenu.Hide(ZenraRaMenu.MenuType.SlideLeft);
						newMenu.Show(ZenraRaMenu.MenuType.SlideLeft);
						
						// Slide the camera to the right side if we are showing the wolf select
						if (CameraMoveEvent != null)
							CameraMoveEvent(CameraMoveDirectionType.Left, false);
					} else {
						newMenu.Show(ZenraRaMenu.MenuType.FadeIn);
					}
				} else {
					// The gate opens newMenu itself once passed; neither menu is shown or hidden
					// here.
					ShowParentGate(newMenu, oldMenu, null);
				}
			} else {
				// Fade menu
				newMenu.Show(ZenraRaMenu.MenuType.FadeIn);
			}

			// Hide the in game popup incase it is still visible
			if (_inGamePopup.isVisible == true) _inGamePopup.Hide();

			// Hide the tutorial popup incase it is still visible
			if (_tutorialPopup.isVisible == true) _tutorialPopup.Hide();
			
			// Set even when a parent gate was shown instead, so CurrentMenu names the gated target
			// before the gate is passed.
			CurrentMenu = newMenu;
		}
		
		/// <summary>
		/// Closes a menu
		/// </summary>
		/// <param name="menu">If no menu is passed we assume we're closing <code>this.CurrentMenu</code>.</param>
		public void CloseMenu(ZenraRaMenu menu = null) {
			if (menu == null) menu = CurrentMenu;

			// A cutscene is closed by destroying its manager object and returning to map level
			// select, not by hiding the menu.
			if (menu.isCutscene == true) {
				GameObject oldCutsceneObject = GameObject.Find("CutsceneManagerGameObject");
				if (oldCutsceneObject != null) Destroy(oldCutsceneObject);
				GoMapLevelSelect();
			} else {
				// Let the previous menu handle closing - PopupMenu uses FadeOut, standard menus SlideRight
				if (menu.isPopup) {
					menu.Hide(ZenraRaMenu.MenuType.FadeOut);
				} else {
					menu.Hide(ZenraRaMenu.MenuType.SlideRight);
					menu.previousMenu.Show(ZenraRaMenu.MenuType.SlideRight);
					
					// Slide the camera to the left side if we were showing the wolf select
					if (CameraMoveEvent != null)
						CameraMoveEvent(CameraMoveDirectionType.Right, false);
				}
			}
			
			// Runs on every branch, so after closing, CurrentMenu is whatever the closed menu came
			// from, which can be null for a menu opened with no old menu.
			CurrentMenu = menu.previousMenu;
		}

		public void GoHome() {
			// Reset the timescale
			ResetTimeScale();

			if (CameraResetEvent != null) CameraResetEvent();

			// Set the previous menu to the main menu
			CurrentMenu.previousMenu = _mainMenu;
			
			// Load the main menu scene
			LoadScene(_homeScene, CurrentMenu, _mainMenu);
		}
		
		public void GoWolfSelect() {
			// Reset the timescale
			ResetTimeScale();

			if (CameraResetEvent != null) CameraResetEvent();

			// Set the previous menu to the wolf select, and the wolf select's to the main menu
			CurrentMenu.previousMenu = _wolfselectMenu;
			_wolfselectMenu.previousMenu = _mainMenu;
			
			// Load the wolf select scene
			LoadScene(_homeScene, CurrentMenu, _wolfselectMenu);
		}

		public void GoMapLevelSelect() {
			// Reset the timescale
			ResetTimeScale();

			if (CameraResetEvent != null) CameraResetEvent();

			// Set the previous menu to the map level select
			CurrentMenu.previousMenu = _mapLevelSelectMenu;
			
			// Load the map level select scene
			LoadScene(_homeScene, CurrentMenu, _mapLevelSelectMenu);
		}

		public void TutorialComplete() {
			// Cancel tutorial status
			Globals.isTutorial = false;

			if (Globals.gameMode == Globals.GameMode.CUTSCENE) {
				GoWolfSelect();
			} else {
				// Go back to the main menu
				GoHome();
			}
		}
		
		public void ShowParentGate(ZenraRaMenu newMenu, ZenraRaMenu oldMenu, string optionalURL, bool openInWebview = false) {
			Debug.Log("♦ (ZenraRaManager) ShowParentGate: " + optionalURL);
			
			// Grab the menu settings off the parent gate
			ZenraRaMenu thisMenu = _parentGate.gameObject.GetComponent<ZenraRaMenu>();
			thisMenu.isPopup = true;
			thisMenu.previousMenu = oldMenu;

			_parentGate.thisMenu = thisMenu;
			_parentGate.newMenu = newMenu;
			_parentGate.previousMenu = oldMenu;
			_parentGate.optionalURL = optionalURL;
			_parentGate.openInWebview = openInWebview;
			
			// Show the parent gate
			thisMenu.Show(ZenraRaMenu.MenuType.FadeIn);
		}
		
		public void OpenURL(string url, bool requiresParentGate = false, bool openInWebview = false) {
			Debug.Log("♦ (ZenraRaManager) OpenURL: " + url);

			if (requiresParentGate == true) {
				// The current menu is both target and return menu, so passing the gate leaves the
				// menu where it was.
				ShowParentGate(CurrentMenu, CurrentMenu, url, openInWebview);
			} else {
				// Webview links are not opened here when no gate is required.
				if (!openInWebview) {
					Application.OpenURL(url);
				}
			}
		}
		
		public void LoadScene(UISceneType scene, ZenraRaMenu oldMenu, ZenraRaMenu newMenu) {
			string sceneName = scene.ToString().ToLower();

			// Set before the scene loads so OnLevelWasLoaded knows which menu to show once the new
			// scene is up.
			CurrentMenu = newMenu;
			
			// Reload the scene if necessary as we need to hide menu layers etc
			if (Application.loadedLevelName != sceneName || scene == UISceneType.GAME) {
				// The scene name is the lower-cased enum name, so UISceneType.MENU_BACKGROUND
				// loads "menu_background"; renaming an enum value renames the scene it loads.
				CameraFade.StartAlphaFade(Color.black, false, 0.6f, 0f, () => { Application.LoadLevel(sceneName); }  );
			} else {
				// Close the current menu
				CloseMenu(oldMenu);
			}
		}
			
		public void LevelSelected(Globals.GameMode gameMode, int levelID = 0, int wolfID = 0) {
			Globals.gameMode = gameMode;
			Globals.levelID = levelID;
			Globals.wolfID = wolfID;

			// Get the number of bones for this level from the JSON
			JSONNode boneLevel = _bonesJson[levelID - 1];
			int maxBones = boneLevel.AsInt;
			LevelScoreData = new LevelScoreData(gameMode, levelID, wolfID, maxBones);

			if (LevelScoreDataEvent != null)
				LevelScoreDataEvent();
			
			// Track level start
			TrackingHelper.TrackLevelSelected();
		}

		public void CutSceneStarted () {
			TrackingHelper.TrackCutsceneStarted();
		}

		public void CutSceneSkipped(int sceneID) {
			LoadScene(UISceneType.GAME, CurrentMenu, _gameMenu);
			
			TrackingHelper.TrackCutsceneSkipped(sceneID);
		}

		public void CutSceneComplete() {
			LoadScene(UISceneType.GAME, CurrentMenu, _gameMenu);
		}
		
		// Game
		
		public void GameLevelStarted(LevelType levelType) {
			// Grab suffix for level type
			Globals.LevelType = levelType.ToString().ToLower();
		
			// Track level start
			TrackingHelper.TrackLevelStarted();
		}

		public void GameReady() {
			if (GameReadyEvent != null) GameReadyEvent();
		}
		
		public void GameLevelComplete(int progress) {
			Instance.TrackingHelper.TrackPlay();
			
			// Only exactly 100 counts as success; any lower progress is a failure.
			Globals.levelProgress = progress;
			if (Globals.levelProgress == 100)
				Globals.levelSuccess = true;
			else
				Globals.levelSuccess = false;
			
			// Show the popup win screen
			if (Globals.isTutorial) {
				_tutorialPopup.ShowComplete();
			} else {
				// The results menu opens as a popup over the game menu, so closing it fades out
				// rather than sliding.
				ShowMenu(_resultsMenu, _gameMenu, true, false);
			}
		}

		public void GameShowDeathPopup(TutorialType tutorialType) {
			_inGamePopup.tutorialType = tutorialType;
			_inGamePopup.isDeath = true;
			_inGamePopup.Show();
		}

		public void GameShowInGamePopup(TutorialType tutorialType) {
			_inGamePopup.tutorialType = tutorialType;
			_inGamePopup.isDeath = false;
			_inGamePopup.Show();
		}

		public void GameShowTutorial(TutorialType tutorialType) {
			// Toggles rather than sets, so every GameShowTutorial must be matched by exactly one
			// GameCloseTutorial or the pause state inverts.
			TogglePause();
			_tutorialPopup.Show(tutorialType);
		}

		public void GameCloseTutorial() {
			TogglePause();
			_tutorialPopup.Hide();
		}
		
		/// <summary>
		/// Score data is reset before reloading because LevelScoreData is only rebuilt by
		/// LevelSelected.
		/// </summary>
		public void RestartGame() {
			// Reset the timescale
			ResetTimeScale();
			
			// Reset the score data
			LevelScoreData.Reset();
			
			// Just reload the game scene, don't touch the menu
			LoadScene(UISceneType.GAME, CurrentMenu, _gameMenu);
		}
		
		public void ShowAchievement(int achievementID) {
			string name = string.Empty;

			TrackingHelper.TrackAchievement(name);
		}

		/// <summary>
		/// Flips pause state and time scale together, and also runs from the GelManager pause
		/// event.
		/// </summary>
		public void TogglePause() {
			// Time.timeScale of 0 stops scaled time; tweens keep running because HOTween is set to
			// time-scale-independent updates in Init.
			_isPaused = !_isPaused;

			if (_isPaused) {
				Time.timeScale = 0f;
			} else {
				Time.timeScale = 1f;
			}
			
			if (PauseEvent != null)
				PauseEvent(_isPaused);
		}
		
		public void PickupCollected(WolfPackManager.SkillType skill, float duration) {
			// Throws if no level has been selected yet, because LevelScoreData is only created in
			// LevelSelected.
			LevelScoreData.UpdatePickups();
			
			if (PickupCollectedEvent != null)
				PickupCollectedEvent(skill, duration);
			
			TrackingHelper.TrackPickup(skill.ToString().ToLower());
		}

		public void PickupCancelled(WolfPackManager.SkillType skill, float duration = 0f) {
			if (PickupCancelledEvent != null)
				PickupCancelledEvent(skill, duration);
		}

		/// <summary>
		/// Clears _isPaused as well so the next TogglePause pauses instead of resuming.
		/// </summary>
		private void ResetTimeScale() {
			Time.timeScale = 1f;
			_isPaused = false;
		}

		/// <summary>
		/// Acts only on active objects tagged "ZenraRaMenu"; inactive menus are not found and stay
		/// as they are.
		/// </summary>
		private void HideAllMenus() {
			GameObject[] menus = GameObject.FindGameObjectsWithTag("ZenraRaMenu");
			foreach(GameObject menu in menus) {
				NGUITools.SetActive(menu.gameObject, false);
			}
		}

		public void ShowLoader() {
		}
		
		public void HideLoader() {
		}


		private void OnSettings() {
			TrackingHelper.TrackSettings();
		}
	}
}
