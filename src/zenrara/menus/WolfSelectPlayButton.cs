/*
 * On click, reads the selected wolf from the scroll manager and stores its localized name,
 * lowercased, in Globals.LevelCharacter. In wolfout mode it sets a per-wolf achievement value to
 * 1. It then records the selection for tracking and hands game mode, level and wolf to
 * ZenraRaManager.
 */
using UnityEngine;
using Holoville.HOTween;
using achievements;

namespace zenrara.menus
{
    public class WolfSelectPlayButton : MonoBehaviour
    {
        [SerializeField]
        Globals.GameMode _gameMode;
        [SerializeField]
        PageScrollManager _scrollManager;

        int _wolfID;
        /// <summary>
        /// Stays -1 unless set in the inspector, and it is passed unchanged to LevelSelected.
        /// </summary>
        [SerializeField]
        int _levelID = -1;

        void Awake()
        {

        }

        void OnClick()
        {
            // Without a scroll manager, _wolfID keeps its default of 0, so wolf 0 is used.
            if (_scrollManager != null)
            {
                _wolfID = _scrollManager.PageID;
            }

            //Set Globals.LevelCharacter
            string id = _wolfID.ToString();
            if (_wolfID < 10) //Für Wölfe unter 10 muss man die 0 noch davor setzen
            {
                id = "0" + _wolfID.ToString();
            }
            // For example, wolf 7 looks up WOLF_SELECT_WOLF_07, the same term WolfSelectLockWolves
            // shows as the name label.
            string cWolf = I2.Loc.LocalizationManager.GetTermTranslation("WOLF_SELECT_WOLF_" + id);
            Globals.LevelCharacter = cWolf.ToLower();

            if (_gameMode == Globals.GameMode.wolfout)
            {
                AchievementManager.Instance.SetValue("wolfout_wolfblood_" + _wolfID, 1);
            }

            //Analytics
            ZenraRaManager.Instance.TrackingHelper.TrackWolfSelected();

            //Pass Information to ZenraRaManager
            ZenraRaManager.Instance.LevelSelected(_gameMode, _levelID, _wolfID);
        }
    }
}
