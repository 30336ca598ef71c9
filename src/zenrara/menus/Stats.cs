/*
 * Drives an on/off switch for analytics tracking, showing the button for the current
 * Tracking.IsEnabled state. A tap on the visible button flips the state. A press/release pair also
 * flips it when the pointer moved sideways in the matching direction. Each change goes through
 * EnableTracking, which refreshes the buttons and reports the new state.
 */
using UnityEngine;

using wellevio;
using p3.events;
using wellevio.evledex.tracking;

namespace zenrara.menus
{
    using enums;

    public class Stats : MonoBehaviour
    {
        [SerializeField] private UI2DSprite _onBtn = null;
        [SerializeField] private UI2DSprite _offBtn = null;

        private float mouseX;
        
        
        private void Awake()
        {
            DisplayState();
        }

        private void OnEnable()
        {
            // tracking
            ZenraRaManager.Instance.TrackingHelper.TrackStatsPage();

            DisplayState();
        }

        #region Control Callbacks
        
        /// <summary>
        /// Called from the on button, so tapping it turns tracking off; ClickOff does the reverse.
        /// </summary>
        public void ClickOn()
        {
            EnableTracking(false);
        }
        
        public void ClickOff()
        {
            EnableTracking(true);
        }

        public void Press()
        {
            mouseX = Input.mousePosition.x;
        }

        /// <summary>
        /// Compares the release x with the press x. When tracking is enabled, a move right turns it
        /// off; when disabled, a move left turns it on. No movement, or movement the other way,
        /// leaves it unchanged.
        /// </summary>
        public void Release()
        {
            // going right (stat is on)
            if(Tracking.IsEnabled)
            {
                // turn off
                if(Input.mousePosition.x > mouseX)
                    EnableTracking(false);
            }
            // going left (stat is off)
            else
            {
                if(Input.mousePosition.x < mouseX)
                    EnableTracking(true);
            }

            mouseX = Input.mousePosition.x;
        }

        #endregion
        
        #region Private Functions

        private void EnableTracking(bool enable)
        {
            Tracking.Enable(enable);
            
            DisplayState();
            TrackInteraction();
        }

        private void DisplayState()
        {
            if(Tracking.IsEnabled)
            {
                // Turn On
                NGUITools.SetActive(_onBtn.gameObject, true);
                NGUITools.SetActive(_offBtn.gameObject, false);
            }
            else
            {
                // Turn Off
                NGUITools.SetActive(_onBtn.gameObject, false);
                NGUITools.SetActive(_offBtn.gameObject, true);
            }
        }

        private void TrackInteraction()
        {
            if(Tracking.IsEnabled)
            {
                ZenraRaManager.Instance.TrackingHelper.TrackStats("on");
            }
            else
            {
                // Tracking is briefly enabled again so the "off" event can be sent, then disabled,
                // leaving the state as the user set it.
                Tracking.Enable(true);
                ZenraRaManager.Instance.TrackingHelper.TrackStats("off");
                Tracking.Enable(false);
            }
        }

        #endregion
    }
}
