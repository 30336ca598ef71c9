/*
 * Runs the wolf select screen: it shows the scent balance and runs a two-step tutorial until it is
 * finished once. On each enable it refreshes the lock state and the current page. Page changes
 * from the scroll manager become WolfChangedEvent, with -1 for a locked page, and set whether the
 * play button is enabled. WolfSelect3DWolves and WolfSelectSkill listen to its events. Tutorial
 * completion is stored in PlayerPrefs under "Tutorial_WolfSelect_Complete", which PlayerPrefs
 * reads as 0 until it is written.
 */
using UnityEngine;
using Holoville.HOTween;
using System;
using wellevio.evledex.gel;

namespace zenrara.menus
{
    public class WolfSelectMenu : MonoBehaviour
    {
        [SerializeField]
        PageScrollManager _pageScrollManager;
        [SerializeField]
        UIGrid _grid;
        [SerializeField]
        WolfSelect3DWolves _wolves;

        [SerializeField]
        UILabel _scentValue;

        [SerializeField]
        UIPanel _tutorial1;
        [SerializeField]
        UIPanel _tutorial2;
        [SerializeField]
        GameObject _popups;

        [SerializeField]
        UIButton _playButton;

        [SerializeField]
        GameObject _all;

        [SerializeField]
        GameObject _noMoneyPopup;

        private ZenraRaManager _uiManager;
        private WolfPackManager _wolfpackManager;
        WolfSelectLockWolves _wolfSelectLockWolves;

        public event TutoralShowDelegate TutoralShowEvent;
        public event TutoralClosedDelegate TutoralClosedEvent;
        public event WolfChangedDelegate WolfChangedEvent;

        void Awake()
        {
            _uiManager = ZenraRaManager.Instance;
            _wolfpackManager = _uiManager.WolfPackManager;

            // Unlike the subscriptions in OnEnable, this one is made once here and does not follow
            // the enable state.
            _wolfpackManager.ScentUpdateEvent += OnScentUpdate;
            _wolves.gameObject.SetActive(true); //Damit sie Shader korrekt gesetzt wird

            _all.SetActive(true);
            _popups.SetActive(true);

            //unlock wolves
            _wolfSelectLockWolves = new WolfSelectLockWolves(_grid);
        }

        /// <summary>
        /// CheckWolves must run before OnWolfChanged, because OnWolfChanged reads UnlockedWolves.
        /// </summary>
        void OnEnable()
        {
            NGUITools.SetActive(_tutorial1.gameObject, false);
            NGUITools.SetActive(_tutorial2.gameObject, false);

            OnScentUpdate();
            CheckIfTutorialIsNeeded();

            _wolfSelectLockWolves.CheckWolves();

            _pageScrollManager.PageIDEvent += OnWolfChanged;
            _uiManager.GelManager.BackEvent += OnBack;

            // Pushes the current page straight away, so listeners get a wolf without waiting for a
            // scroll.
            OnWolfChanged(_pageScrollManager.PageID);
        }

        void OnDisable()
        {
            _pageScrollManager.PageIDEvent -= OnWolfChanged;
            _uiManager.GelManager.BackEvent -= OnBack;
        }

        #region Tutorial Methods
        public void ShowTutorial2()
        {
            CloseTutorial(_tutorial1);

            ShowTutorial(_tutorial2);
        }
        /// <summary>
        /// Marks the tutorial done, turns gestures back on and raises the closed event.
        /// WolfSelect3DWolves handles that event in OnPopupClose and fades its wolf back in.
        /// </summary>
        public void CloseTutorial2()
        {
            PlayerPrefs.SetInt("Tutorial_WolfSelect_Complete", 1);
            CloseTutorial(_tutorial2);

            _wolves.GuesturDetector.isEnabled = true;

            if (TutoralClosedEvent != null)
            {
                TutoralClosedEvent();
            }
        }

        #endregion

        void CheckIfTutorialIsNeeded()
        {
            // The key reads as 0 until CloseTutorial2 writes 1, and 0 converts to false, so a
            // first visit shows tutorial 1 after 0.5 seconds.
            if (!Convert.ToBoolean(PlayerPrefs.GetInt("Tutorial_WolfSelect_Complete")))
            {
                ShowTutorial(_tutorial1, 0.5f);

                _wolves.GuesturDetector.isEnabled = false;

                if (TutoralShowEvent != null)
                {
                    TutoralShowEvent();
                }
            }
        }

        void ShowTutorial(UIPanel _tutorial, float delay = 0.0f)
        {
            // Alpha is zeroed before activation, so the panel appears transparent and fades to 1
            // over 0.3 seconds after the delay.
            _tutorial.alpha = 0;
            HOTween.To(_tutorial, 0.3f, new TweenParms().Delay(delay).Prop("alpha", 1f).Ease(EaseType.EaseOutSine));
            NGUITools.SetActive(_tutorial.gameObject, true);
        }

        void CloseTutorial(UIPanel tutorial)
        {
            HOTween.To(tutorial, 0.2f, new TweenParms().Prop("alpha", 0f).Ease(EaseType.EaseInSine).
                                                                        OnComplete(delegate
                                                                        {
                                                                            tutorial.gameObject.SetActive(false);
                                                                            // After hiding, alpha is put back to 1.
                                                                            // ShowTutorial's reset to 0 is what makes the next
                                                                            // show start invisible.
                                                                            tutorial.alpha = 1;
                                                                        }));
        }

        #region OnWolfChanged(int pageID)
        void OnWolfChanged(int pageID)
        {
            // pageID must lie within 0 to UnlockedWolves.Length - 1. A locked page is reported as
            // -1 and disables play.
            if (_wolfSelectLockWolves.UnlockedWolves[pageID])
            {
                if (WolfChangedEvent != null)
                {
                    WolfChangedEvent(pageID);
                }
                _playButton.isEnabled = true;
            }
            else
            {
                if (WolfChangedEvent != null)
                {
                    WolfChangedEvent(-1);
                }
                _playButton.isEnabled = false;
            }

        }
        #endregion

        #region OnScentUpdate()
        void OnScentUpdate()
        {
            _scentValue.text = _wolfpackManager.Scent.ToString();
        }
        #endregion

        void OnBack()
        {
            // An alpha above 0 is taken as the sign that a tutorial is showing.
            if (_tutorial1.alpha > 0)
            {
                CloseTutorial(_tutorial1);
            }

            if (_tutorial2.alpha > 0)
            {
                CloseTutorial(_tutorial2);
            }
        }

        public delegate void TutoralShowDelegate();
        public delegate void TutoralClosedDelegate();

        public delegate void WolfChangedDelegate(int wolfID);
    }
}
