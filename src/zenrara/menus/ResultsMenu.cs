/*
 * Shows the end-of-run results screen each time the object is enabled, for either the endless
 * wolfout mode or story mode. OnEnable reads the shared LevelScoreData from the ZenraRaManager
 * singleton and adds the run's scent to the pack's total. It then picks the mode's panel, fills
 * its labels with starting values and starts a coroutine that tweens public int fields toward the
 * run's numbers. One update callback copies those fields into whichever label a tween names, while
 * one looping sequence pulses the icon of the stat being counted. After the panels are set up, the
 * scores are saved, wolfout sends its stored record to the backend, and achievement counters are
 * updated.
 */
using UnityEngine;
using System.Collections;

using I2.Loc;
using achievements;


namespace zenrara.menus
{
    using levels;
    using enums;
    using wellevio;
    using p3.events;
    using wellevio.evledex;
    using wellevio.evledex.tracking;

    public class ResultsMenu : MonoBehaviour
    {
        /// <summary>
        /// Root of the wolfout panel; OnEnable shows it for the wolfout game mode and hides it for
        /// story.
        /// </summary>
        [SerializeField] private GameObject _wolfoutMenu = null;
        [SerializeField, Space(10) ] private UILabel _wolfoutScentLbl = null;
        [SerializeField] private UILabel _wolfoutScentTotalLbl = null;
        [SerializeField] private UILabel _wolfoutDistanceLbl = null;
        [SerializeField] private UI2DSprite _wolfoutDistanceIcon = null;
        [SerializeField] private UI2DSprite _wolfoutScentIcon = null;
        /// <summary>
        /// The best label/value pair and the two high labels are shown as alternatives:
        /// CheckHighScore shows the best pair when the run did not beat the stored record, and the
        /// two high labels when it did.
        /// </summary>
        [SerializeField] private UILabel _wolfoutBestLabel = null;
        [SerializeField] private UILabel _wolfoutBestValue = null;
        [SerializeField] private UILabel _wolfoutHighLabel1 = null;
        [SerializeField] private UILabel _wolfoutHighLabel2 = null;

        [SerializeField, Space(10) ] private GameObject _storyMenu = null;
        [SerializeField] private GameObject _storySuccess = null;
        [SerializeField] private GameObject _storyFailed = null;
        [SerializeField] private UILabel _storyBonesLbl = null;
        [SerializeField] private UILabel _storyBonesTotalLbl = null;
        [SerializeField] private UILabel _storyScentLbl = null;
        [SerializeField] private UILabel _storyScentTotalLbl = null;
        [SerializeField] private UI2DSprite _storyBonesIcon = null;
        [SerializeField] private UI2DSprite _storyScentIcon = null;

        [SerializeField] private UILabel _storyWinLbl = null;
        [SerializeField] private UILabel _storyFailLbl = null;

        /// <summary>
        /// Hidden on every enable; no method in this class turns it back on.
        /// </summary>
        [SerializeField] private GameObject _distanceAchievement = null;

        /// <summary>
        /// Set in Awake; OnEnable uses it, relying on Unity calling Awake before the first
        /// OnEnable.
        /// </summary>
        private ZenraRaManager _uiManager = null;
        /// <summary>
        /// Re-read from the manager on every enable, so each showing of the menu reflects the
        /// latest score data.
        /// </summary>
        private LevelScoreData _levelScoreData = null;
        
        /// <summary>
        /// These fields are public because HOTween's Prop animates them by their string names. The
        /// tweens write interpolated values here and OnLabelUpdateCallback copies them to labels,
        /// so renaming a field breaks the matching Prop string.
        /// </summary>
        [HideInInspector] public int _tweenDistance = 0;
        [HideInInspector] public int _tweenScent = 0;
        [HideInInspector] public int _tweenScentTotal = 0;
        [HideInInspector] public int _tweenBones = 0;
        
        /// <summary>
        /// _textTweenDuration is the full length of the distance and bones count-ups, and the scent
        /// tweens use 80% of it: 2.0 s gives 1.6 s. _textTweenDelay is the pause before any
        /// counting starts.
        /// </summary>
        [SerializeField, Space(10)] private float _textTweenDuration = 2.0f;
        [SerializeField] private float _textTweenDelay = 1.0f;

        private Holoville.HOTween.Sequence _tweenSequence = null;
        /// <summary>
        /// Looping pulse on the icon being counted, or null when none runs; PulseIcon and StopPulse
        /// are its only writers.
        /// </summary>
        private Holoville.HOTween.Sequence _pulseSequence = null;
        [SerializeField] private float _pulseIncrement = 0.1f;
        [SerializeField] private float _pulseDuration = 0.3f;

        /// <summary>
        /// Pack scent before and after this run's scent was added, e.g. a total of 150 after
        /// collecting 30 gives 120 and 150; the total label tweens from the first to the second.
        /// </summary>
        private int _startingTotalScent = 0;
        private int _endTotalScent = 0;
        
        
        private void Awake()
        {
            _uiManager = ZenraRaManager.Instance;
        }

        private void OnEnable()
        {
            _levelScoreData = _uiManager.LevelScoreData;
            
            // Reset runs before the scent is added, so _tweenScentTotal first holds the pre-run
            // total; the Populate methods later set the same value again from the subtracted
            // figure.
            Reset();
            // Adds the run's scent to the pack total once per enable. The Populate methods
            // subtract ScentsCollected back out to get the starting figure, so they must run after
            // this line.
            _uiManager.WolfPackManager.Scent += _levelScoreData.ScentsCollected;

            NGUITools.SetActive(_distanceAchievement, false);

            // For a game mode other than wolfout or story, no animation starts and both panels
            // keep their current active states.
            switch (_levelScoreData.gameMode)
            {
                // Populate Wolfout results
                case Globals.GameMode.wolfout:
                    NGUITools.SetActive(_wolfoutMenu, true);
                    NGUITools.SetActive(_storyMenu, false);
                    PopulateEndlessUI();
                    // CheckHighScore runs before Save below, so it compares against the record as
                    // stored before this Save call.
                    CheckHighScore();
                    break;

                // Populate Story Results
                case Globals.GameMode.story:
                    NGUITools.SetActive(_wolfoutMenu, false);
                    NGUITools.SetActive(_storyMenu, true);
                    // Globals.levelSuccess picks the success or failure subpanel and its localized
                    // subtitle; PopulateStoryUI then runs in either case.
                    if (Globals.levelSuccess == true) {
                        NGUITools.SetActive(_storySuccess, true);
                        NGUITools.SetActive(_storyFailed, false);
                        ShowStoryResultsWin();
                        }
                    else {
                        NGUITools.SetActive(_storySuccess, false);
                        NGUITools.SetActive(_storyFailed, true);
                        ShowStoryResultsFail();
                        }
                    PopulateStoryUI();
                    break;
            }
        

            // save scores
            _levelScoreData.Save();

            // send hishscore to EVLEDEX backend
            switch (_levelScoreData.gameMode) {
                case Globals.GameMode.wolfout:
                    // Only wolfout sends a score; story mode does nothing here. SendHighscore
                    // reads PlayerPrefs after Save has run.
                    SendHighscore();
                    break;
                case Globals.GameMode.story:
                    break;
            }

            // Runs for every mode after saving. It reads Globals.levelSuccess and Globals.gameMode
            // rather than the score data's mode.
            CheckAchievements();
            
        }

        /// <summary>
        /// Builds a localization key from Globals.levelID padded to two digits: level 3 gives
        /// RESULTS_STORY_SUB_WIN_03 and level 12 gives RESULTS_STORY_SUB_WIN_12.
        /// </summary>
        public void ShowStoryResultsWin()
        {
            int lvlid = Globals.levelID;
            string id = lvlid.ToString();
            
            if (id.Length<2) 
            {
                id = "0"+ id;
            }
            
            string resultstxt = LocalizationManager.GetTermTranslation("RESULTS_STORY_SUB_WIN_"+id);
            _storyWinLbl.text = resultstxt;
            
        }
        
        /// <summary>
        /// Same padding as ShowStoryResultsWin but with the FAIL key, e.g. level 7 gives
        /// RESULTS_STORY_SUB_FAIL_07.
        /// </summary>
        public void ShowStoryResultsFail()
        {
            
            int lvlid = Globals.levelID;
            string id = lvlid.ToString();
            
            if (id.Length<2) 
            {
                id = "0"+ id;
            }
            string resultstxt = LocalizationManager.GetTermTranslation("RESULTS_STORY_SUB_FAIL_"+id);
            _storyFailLbl.text = resultstxt;
            
        }

        /// <summary>
        /// Zeroes the count-up fields and returns the icons to their resting scales, so a repeated
        /// enable starts from a known state rather than from the last run's final values.
        /// </summary>
        private void Reset()
        {
            _tweenDistance = 0;
            _tweenScent = 0;
            _tweenScentTotal = _uiManager.WolfPackManager.Scent;
            _tweenBones = 0;
            ResetIconsScale();
        }

        /// <summary>
        /// Sets the labels to their starting text before the coroutine begins, so the delay shows
        /// 0, 0m and the pre-run total rather than old values.
        /// </summary>
        private void PopulateEndlessUI()
        {
            // E.g. pack scent 500 after adding 40 collected: the total counts from 460 to 500.
            _startingTotalScent = _uiManager.WolfPackManager.Scent - _levelScoreData.ScentsCollected;
            _endTotalScent = _uiManager.WolfPackManager.Scent;

            _tweenScentTotal = _startingTotalScent;

            _wolfoutScentLbl.text = "0";
            _wolfoutScentTotalLbl.text = _startingTotalScent.ToString();
            _wolfoutDistanceLbl.text = "0m";

            // The coroutine runs on this MonoBehaviour, so deactivating the GameObject stops it.
            StartCoroutine(AnimateEndless());
        }

        private void PopulateStoryUI()
        {
            // Same start and end scent as the wolfout path. Bones have no running total, only a
            // fixed suffix such as "/12" built from BonesTotal.
            _startingTotalScent = _uiManager.WolfPackManager.Scent - _levelScoreData.ScentsCollected;
            _endTotalScent = _uiManager.WolfPackManager.Scent;
            
            _tweenScentTotal = _startingTotalScent;

            _storyBonesLbl.text = "0";
            _storyBonesTotalLbl.text = "/" + _levelScoreData.BonesTotal;
            _storyScentLbl.text = "0";
            _storyScentTotalLbl.text = _startingTotalScent.ToString();

            StartCoroutine(AnimateStory());
        }


        /// <summary>
        /// Counts distance first and waits for it through WaitForCompletion, then runs the scent
        /// and total count-ups side by side. The pulse moves from the distance icon to the scent
        /// icon and stops when the total tween completes; with no scent collected, the distance
        /// pulse is stopped at once.
        /// </summary>
        private IEnumerator AnimateEndless( )
        {
            yield return new WaitForSeconds( _textTweenDelay );
            
            // Distance
            PulseIcon(_wolfoutDistanceIcon);
            // EaseOutCirc makes the number rise fast and settle slowly. The label passed to
            // OnUpdate tells OnLabelUpdateCallback which field to print.
            yield return StartCoroutine( Holoville.HOTween.HOTween.To(this, _textTweenDuration, new Holoville.HOTween.TweenParms().
                Prop("_tweenDistance", _levelScoreData.Distance).Ease(Holoville.HOTween.EaseType.EaseOutCirc)
                .OnUpdate(OnLabelUpdateCallback, _wolfoutDistanceLbl) ).WaitForCompletion());

            // Scent count
            if (_levelScoreData.ScentsCollected > 0)
            {
                PulseIcon(_wolfoutScentIcon);
                // These two tweens are not awaited and have equal durations, so only the total's
                // OnComplete is used to end the pulse.
                Holoville.HOTween.HOTween.To(this, _textTweenDuration * 0.8f, new Holoville.HOTween.TweenParms().
                Prop("_tweenScent", _levelScoreData.ScentsCollected).Ease(Holoville.HOTween.EaseType.EaseOutCirc).
                OnUpdate(OnLabelUpdateCallback, _wolfoutScentLbl));

                Holoville.HOTween.HOTween.To(this, _textTweenDuration * 0.8f, new Holoville.HOTween.TweenParms().
                Prop("_tweenScentTotal", _endTotalScent).Ease(Holoville.HOTween.EaseType.EaseOutCirc).
                OnUpdate(OnLabelUpdateCallback, _wolfoutScentTotalLbl).
                OnComplete(StopPulse));
            }
            else
            {
                StopPulse();
            }
            
            
        }

        /// <summary>
        /// Bones are counted first and awaited, then scent as on the wolfout path. With no bones
        /// the bones label stays at 0 with no pulse and scent starts right after the delay; with
        /// neither, nothing animates and StopPulse runs.
        /// </summary>
        private IEnumerator AnimateStory( )
        {
            yield return new WaitForSeconds( _textTweenDelay );

            // Bones
            if (_levelScoreData.BonesCollected > 0)
            {
                PulseIcon(_storyBonesIcon);
                yield return StartCoroutine( Holoville.HOTween.HOTween.To(this, _textTweenDuration, new Holoville.HOTween.TweenParms().
                Prop("_tweenBones", _levelScoreData.BonesCollected).Ease(Holoville.HOTween.EaseType.EaseOutCirc).
                OnUpdate(OnLabelUpdateCallback, _storyBonesLbl) ).WaitForCompletion());
            }

            // Scent count
            if (_levelScoreData.ScentsCollected > 0)
            {
                PulseIcon(_storyScentIcon);
                Holoville.HOTween.HOTween.To(this, _textTweenDuration * 0.8f, new Holoville.HOTween.TweenParms().
                Prop("_tweenScent", _levelScoreData.ScentsCollected).Ease(Holoville.HOTween.EaseType.EaseOutCirc).
                OnUpdate(OnLabelUpdateCallback, _storyScentLbl));

                Holoville.HOTween.HOTween.To(this, _textTweenDuration * 0.8f, new Holoville.HOTween.TweenParms().
                Prop("_tweenScentTotal", _endTotalScent).Ease(Holoville.HOTween.EaseType.EaseOutCirc).
                OnUpdate(OnLabelUpdateCallback, _storyScentTotalLbl).
                OnComplete(StopPulse));
            }
            else
            {
                StopPulse();
            }
            
            
        }

        /// <summary>
        /// Hides all four record labels, then shows one pair. PlayerPrefs.GetInt returns 0 for a
        /// missing key, so with no stored record any distance above 0 counts as new. An equal
        /// distance shows the old best: record 800 and run 800 shows "800m".
        /// </summary>
        private void CheckHighScore()
        {
            NGUITools.SetActive(_wolfoutBestLabel.gameObject, false);
            NGUITools.SetActive(_wolfoutBestValue.gameObject, false);
            NGUITools.SetActive(_wolfoutHighLabel1.gameObject, false);
            NGUITools.SetActive(_wolfoutHighLabel2.gameObject, false);

            int highDistance = PlayerPrefs.GetInt("Wolfout_Record");
            int currentDistance = _levelScoreData.Distance;
            if (currentDistance > highDistance)
            {
                NGUITools.SetActive(_wolfoutHighLabel1.gameObject, true);
                NGUITools.SetActive(_wolfoutHighLabel2.gameObject, true);
            }
            else
            {
                _wolfoutBestValue.text = highDistance + "m";
                NGUITools.SetActive(_wolfoutBestLabel.gameObject, true);
                NGUITools.SetActive(_wolfoutBestValue.gameObject, true);
            }
        }

        /// <summary>
        /// Only on web builds; other platforms send nothing. It sends the stored record, not this
        /// run's distance.
        /// </summary>
        private void SendHighscore()
        {
            if (P3Globals.isWeb)
            {
                int highDistance = PlayerPrefs.GetInt("Wolfout_Record");

                // send to backend
                Singleton<P3EVLEDEXEvreNexManager>.Instance.SendScore(highDistance);
            }
        }
        

        /// <summary>
        /// Stops any running pulse and resets all icon scales before reading the icon's scale, so
        /// the pulse builds from the resting scale and not from a mid-pulse value. One loop grows x
        /// and y by _pulseIncrement over _pulseDuration and shrinks back: with the defaults, 1.0 to
        /// 1.1 and back over 0.6 s. Loops(-1) repeats it until StopPulse.
        /// </summary>
        private void PulseIcon(UI2DSprite icon)
        {
            StopPulse();
            ResetIconsScale();

            Vector3 initialScale = icon.transform.localScale;
            
            _pulseSequence = new Holoville.HOTween.Sequence(new Holoville.HOTween.SequenceParms()
                .Loops(-1));            
            _pulseSequence.Append(Holoville.HOTween.HOTween.To(icon.transform, _pulseDuration, new Holoville.HOTween.TweenParms().
                Prop("localScale", new Vector3(initialScale.x + _pulseIncrement , initialScale.y + _pulseIncrement))
                .Ease(Holoville.HOTween.EaseType.EaseOutCirc)));
            _pulseSequence.Append( Holoville.HOTween.HOTween.To(icon.transform, _pulseDuration, new Holoville.HOTween.TweenParms().
                Prop("localScale", initialScale)
                .Ease(Holoville.HOTween.EaseType.EaseOutCirc)));
            _pulseSequence.Play();
        }

        private void ResetIconsScale()
        {
            _wolfoutDistanceIcon.transform.localScale = Vector3.one;
            // The wolfout scent icon rests at 1.2 rather than 1, so with the default increment its
            // pulse runs from 1.2 to 1.3.
            _wolfoutScentIcon.transform.localScale = new Vector3(1.2f, 1.2f);
            _storyBonesIcon.transform.localScale = Vector3.one;
            _storyScentIcon.transform.localScale = Vector3.one;
        }
        
        /// <summary>
        /// Checking for null and then dropping the reference makes repeated calls harmless, as when
        /// PulseIcon calls this before any pulse exists.
        /// </summary>
        private void StopPulse()
        {
            if(_pulseSequence != null)
                _pulseSequence.Clear();
            _pulseSequence = null;
        }

        /// <summary>
        /// The first block runs only on a successful level. It reads the All_Bones_N PlayerPrefs
        /// flags (a missing key reads as 0) in three checks: any of levels 1 to 10, all of levels 1
        /// to 10 on level 10, and all of levels 11 to 17 on level 17 or higher. The counter updates
        /// after that block run on every call.
        /// </summary>
        private void CheckAchievements()
        {
            var achievementManager = AchievementManager.Instance;

            if (Globals.levelSuccess)
            {
                if(  (PlayerPrefs.GetInt("All_Bones_1") > 0) ||
                     (PlayerPrefs.GetInt("All_Bones_2") > 0) ||
                     (PlayerPrefs.GetInt("All_Bones_3") > 0) ||
                     (PlayerPrefs.GetInt("All_Bones_4") > 0) ||
                     (PlayerPrefs.GetInt("All_Bones_5") > 0) ||
                     (PlayerPrefs.GetInt("All_Bones_6") > 0) ||
                     (PlayerPrefs.GetInt("All_Bones_7") > 0) ||
                     (PlayerPrefs.GetInt("All_Bones_8") > 0) ||
                     (PlayerPrefs.GetInt("All_Bones_9") > 0) ||
                     (PlayerPrefs.GetInt("All_Bones_10") > 0) )
                {
                    // Set to 1 when at least one of the flags for levels 1 to 10 is above 0.
                    achievementManager.SetValue("complete-2-stamp-level",1);
                }
                
                if( Globals.levelID == 10 )
                {
                   // Level 10 sets this counter to 10 directly rather than adding to it.
                   achievementManager.SetValue("complete-10-level",10);
                   
                   if(  (PlayerPrefs.GetInt("All_Bones_1") > 0) &&
                     (PlayerPrefs.GetInt("All_Bones_2") > 0) &&
                     (PlayerPrefs.GetInt("All_Bones_3") > 0) &&
                     (PlayerPrefs.GetInt("All_Bones_4") > 0) &&
                     (PlayerPrefs.GetInt("All_Bones_5") > 0) &&
                     (PlayerPrefs.GetInt("All_Bones_6") > 0) &&
                     (PlayerPrefs.GetInt("All_Bones_7") > 0) &&
                     (PlayerPrefs.GetInt("All_Bones_8") > 0) &&
                     (PlayerPrefs.GetInt("All_Bones_9") > 0) &&
                     (PlayerPrefs.GetInt("All_Bones_10") > 0) )
                     {
                         achievementManager.SetValue("complete-story-all-stamp",1);
                     }
                     
                }

                // Any level above 10 counts here; from 17 on, the next block applies as well.
                if( Globals.levelID > 10 )
                {
                   achievementManager.SetValue("complete-tx-level",1);
                }

                if( Globals.levelID >= 17 )
                {
                    achievementManager.SetValue("complete-tx-all",1);

                    if(  (PlayerPrefs.GetInt("All_Bones_11") > 0) &&
                     (PlayerPrefs.GetInt("All_Bones_12") > 0) &&
                     (PlayerPrefs.GetInt("All_Bones_13") > 0) &&
                     (PlayerPrefs.GetInt("All_Bones_14") > 0) &&
                     (PlayerPrefs.GetInt("All_Bones_15") > 0) &&
                     (PlayerPrefs.GetInt("All_Bones_16") > 0) &&
                     (PlayerPrefs.GetInt("All_Bones_17") > 0) )
                     {
                        achievementManager.SetValue("complete-tx-all-stamp",1);
                        _uiManager.TrackingHelper.TrackAllTXLevels();
                     }
                }

                // Starts true and is cleared by any achievement not yet awarded, so an empty list
                // also counts as all earned. Awarded is read after the SetValue calls above.
                bool allAchievementsEarned = true;

                foreach (Achievement achievement in achievementManager.achievements)
                {
                    if(!achievement.Awarded)
                    {
                        allAchievementsEarned = false;
                    }
                }

                if(allAchievementsEarned)
                {
                    _uiManager.TrackingHelper.TrackAllAchievements();
                }          

                // Requires every flag from 1 to 17 and is checked on each successful level,
                // whatever its ID.
                if( (PlayerPrefs.GetInt("All_Bones_1") > 0) &&
                 (PlayerPrefs.GetInt("All_Bones_2") > 0) &&
                 (PlayerPrefs.GetInt("All_Bones_3") > 0) &&
                 (PlayerPrefs.GetInt("All_Bones_4") > 0) &&
                 (PlayerPrefs.GetInt("All_Bones_5") > 0) &&
                 (PlayerPrefs.GetInt("All_Bones_6") > 0) &&
                 (PlayerPrefs.GetInt("All_Bones_7") > 0) &&
                 (PlayerPrefs.GetInt("All_Bones_8") > 0) &&
                 (PlayerPrefs.GetInt("All_Bones_9") > 0) &&
                 (PlayerPrefs.GetInt("All_Bones_10") > 0) &&
                 (PlayerPrefs.GetInt("All_Bones_11") > 0) &&
                 (PlayerPrefs.GetInt("All_Bones_12") > 0) &&
                 (PlayerPrefs.GetInt("All_Bones_13") > 0) &&
                 (PlayerPrefs.GetInt("All_Bones_14") > 0) &&
                 (PlayerPrefs.GetInt("All_Bones_15") > 0) &&
                 (PlayerPrefs.GetInt("All_Bones_16") > 0) &&
                 (PlayerPrefs.GetInt("All_Bones_17") > 0) )
                {
                   _uiManager.TrackingHelper.TrackAllBonesCollected();
                }
                
            }
            
            // In Wolfout we earn distance
            if(Globals.gameMode == Globals.GameMode.wolfout)
            {
                // Each distance counter receives the full run distance: a 700 m run passes 700 to
                // all seven.
                achievementManager.AddValue("run-500",_levelScoreData.Distance);
                achievementManager.AddValue("run-1500",_levelScoreData.Distance);
                achievementManager.AddValue("run-5000",_levelScoreData.Distance);
                achievementManager.AddValue("run-10000",_levelScoreData.Distance);
                achievementManager.AddValue("run-21k",_levelScoreData.Distance);
                achievementManager.AddValue("run-42k",_levelScoreData.Distance);
                achievementManager.AddValue("run-100k",_levelScoreData.Distance);
            }
            
            // These run for every mode, whether or not the level succeeded. pickup-3-power uses
            // SetValue with this run's Pickups, while the others use AddValue with the run's
            // counts.
            achievementManager.AddValue("pickup-5000",_levelScoreData.ScentsCollected);
            achievementManager.AddValue("pickup-1000",_levelScoreData.ScentsCollected);
            achievementManager.AddValue("pickup-500",_levelScoreData.ScentsCollected);
            achievementManager.AddValue("pickup-100",_levelScoreData.ScentsCollected);
            achievementManager.SetValue("pickup-3-power",_levelScoreData.Pickups);
            achievementManager.AddValue("smash10",_levelScoreData.Smashes);
            achievementManager.AddValue("smash50",_levelScoreData.Smashes);
            achievementManager.AddValue("smash500",_levelScoreData.Smashes);
            achievementManager.AddValue("jump500",_levelScoreData.Jumps);

        }


        /// <summary>
        /// The label arrives as the first element of the object[] given to OnUpdate. It is matched
        /// by reference and gets its own field printed, with an "m" suffix for distance. The three
        /// if/else-if groups are separate, and each label matches at most one branch.
        /// </summary>
        private void OnLabelUpdateCallback(Holoville.HOTween.TweenEvent tweenData)
        {
            UILabel lbl = (UILabel)((object[])tweenData.parms)[0];
            if (lbl == _wolfoutDistanceLbl)
                _wolfoutDistanceLbl.text = _tweenDistance + "m";
            else if (lbl == _wolfoutScentLbl)
                _wolfoutScentLbl.text = _tweenScent.ToString();
            else if (lbl == _wolfoutScentTotalLbl)
                _wolfoutScentTotalLbl.text = _tweenScentTotal.ToString();
            if (lbl == _storyBonesLbl)
                _storyBonesLbl.text = _tweenBones.ToString();
            else if (lbl == _storyScentLbl)
                _storyScentLbl.text = _tweenScent.ToString();
            if (lbl == _storyScentTotalLbl)
                _storyScentTotalLbl.text = _tweenScentTotal.ToString();
           
        }

    }
}
