/*
 * Shows a popup that teaches one control, chosen by a tutorial type, or a completion message, and
 * hides it again. Show and ShowComplete hide the manager's gel, switch every icon off and turn on
 * the matching one. They then fill the upper-cased localized title and subtitle, activate the
 * object and tween the panel in. Hide shows the gel again, tweens the panel out and deactivates
 * the object when the tween ends.
 */
using UnityEngine;
using I2.Loc;

namespace zenrara.menus
{
    using enums;
    using wellevio;
    using wellevio.utils;

    public class TutorialPopup : MonoBehaviour
    {
        /// <summary>
        /// Set as soon as Show, ShowComplete or Hide is called, not when their tweens finish.
        /// </summary>
        [HideInInspector] public bool isVisible = false;

        [SerializeField] private GestureDetector _gestures = null;

        [SerializeField] private UI2DSprite _panel = null;
        [SerializeField] private UILabel _titlelabel = null;
        [SerializeField] private UILabel _subTitlelabel = null;

        /// <summary>
        /// Mobile and desktop icon sets; InitPopup turns on one icon from the set picked by
        /// P3Globals.isWeb.
        /// </summary>
        [SerializeField, Space(10)]
        private UI2DSprite _mobileIconBarge = null;
        [SerializeField] private UI2DSprite _mobileIconJump = null;
        [SerializeField] private UI2DSprite _mobileIconDuck = null;
        [SerializeField] private UI2DSprite _mobileIconSwipe = null;

        [SerializeField, Space(10)]
        private UI2DSprite _desktopIconBarge = null;
        [SerializeField] private UI2DSprite _desktopIconJump = null;
        [SerializeField] private UI2DSprite _desktopIconDuck = null;
        [SerializeField] private UI2DSprite _desktopIconSwipe = null;

        [SerializeField, Space(10)]
        private UI2DSprite _completeIcon = null;
        [SerializeField] private UI2DSprite _scentIcon = null;

        /// <summary>
        /// Hidden in Awake and shown only by ShowComplete; Show leaves it as it is.
        /// </summary>
        [SerializeField] private UIButton _closeBtn = null;
        
        // Tweening
        [SerializeField, Space(10)] private float _tweenDuration = 0f;
        /// <summary>
        /// Show and ShowComplete tween the panel from this scale and alpha up to its set values.
        /// Hide tweens back down to them, then deactivates the object and restores full values.
        /// </summary>
        private float _tweenScale = 0.8f;
        private float _tweenAlpha = 0.8f;
        
        /// <summary>
        /// Stored by Show for InitPopup to read.
        /// </summary>
        private ZenraRaManager.TutorialType _tutorialType;


        private void Awake()
        {
            NGUITools.SetActive(_closeBtn.gameObject, false);
        }

        private void Enable()
        {
        }

        /// <summary>
        /// Runs when Hide's alpha tween completes. Restoring scale 1 and alpha 1 after deactivating
        /// means the next From tween starts toward these full values.
        /// </summary>
        private void Disable()
        {
            NGUITools.SetActive(gameObject, false);
            _panel.gameObject.transform.localScale = Vector3.one;
            _panel.alpha = 1f;
        }
        
        /// <summary>
        /// The From tweens animate from 0.8 scale and alpha up to the panel's current values, so
        /// the panel must be at full values when this runs, as Disable leaves it.
        /// </summary>
        public void Show(ZenraRaManager.TutorialType tutorialType)
        {
            ZenraRaManager.Instance.GelManager.Hide();
            
            _tutorialType = tutorialType;

            // disable all icons
            DisableIcons();

            // populate contents
            InitPopup();
            
            // tween animation
            isVisible = true;
            NGUITools.SetActive(gameObject, true);
            Holoville.HOTween.HOTween.From(_panel.gameObject.transform, _tweenDuration, new Holoville.HOTween.TweenParms().
                                           Prop("localScale", new Vector3(_tweenScale, _tweenScale, 0)).Ease(Holoville.HOTween.EaseType.EaseInOutCirc));
            Holoville.HOTween.HOTween.From(_panel, _tweenDuration, new Holoville.HOTween.TweenParms().Prop("alpha", _tweenAlpha).Ease(Holoville.HOTween.EaseType.EaseInOutCirc));
        }

        public void Hide()
        {
            ZenraRaManager.Instance.GelManager.Show();
            
            // tween animation
            isVisible = false;
            // Both tweens share _tweenDuration; only the alpha tween's completion calls Disable,
            // so the object stays active until that tween ends.
            Holoville.HOTween.HOTween.To(_panel.gameObject.transform, _tweenDuration, new Holoville.HOTween.TweenParms().
                                         Prop("localScale", new Vector3(_tweenScale, _tweenScale, 0)).Ease(Holoville.HOTween.EaseType.EaseInOutCirc));
            Holoville.HOTween.HOTween.To(_panel, _tweenDuration, new Holoville.HOTween.TweenParms().Prop("alpha", _tweenAlpha).Ease(Holoville.HOTween.EaseType.EaseInOutCirc)
                                         .OnComplete(Disable));
        }
        
        /// <summary>
        /// Unlike Show, it stores no tutorial type and skips InitPopup; it sets fixed completion
        /// text and shows the close button and the complete icon.
        /// </summary>
        public void ShowComplete()
        {
            // disable all icons
            DisableIcons();
            
            ZenraRaManager.Instance.GelManager.Hide();
            
            // set text labels
            string title = LocalizationManager.GetTermTranslation("TUTORIAL_COMPLETE_TITLE");
            string subtitle = LocalizationManager.GetTermTranslation("TUTORIAL_COMPLETE_SUBTITLE");
            _titlelabel.text = title.ToUpper();
            _subTitlelabel.text = subtitle.ToUpper();

            NGUITools.SetActive(_closeBtn.gameObject, true);
            NGUITools.SetActive(_completeIcon.gameObject, true);

            // tween animation
            isVisible = true;
            NGUITools.SetActive(gameObject, true);
            Holoville.HOTween.HOTween.From(_panel.gameObject.transform, _tweenDuration, new Holoville.HOTween.TweenParms().
                                           Prop("localScale", new Vector3(_tweenScale, _tweenScale, 0)).Ease(Holoville.HOTween.EaseType.EaseInOutCirc));
            Holoville.HOTween.HOTween.From(_panel, _tweenDuration, new Holoville.HOTween.TweenParms().Prop("alpha", _tweenAlpha).Ease(Holoville.HOTween.EaseType.EaseInOutCirc));
        }

        /// <summary>
        /// Turns off all ten icons, so only the icon chosen afterward is visible.
        /// </summary>
        private void DisableIcons()
        {
            NGUITools.SetActive(_mobileIconBarge.gameObject, false);
            NGUITools.SetActive(_mobileIconJump.gameObject, false);
            NGUITools.SetActive(_mobileIconDuck.gameObject, false);
            NGUITools.SetActive(_mobileIconSwipe.gameObject, false);
            
            NGUITools.SetActive(_desktopIconBarge.gameObject, false);
            NGUITools.SetActive(_desktopIconJump.gameObject, false);
            NGUITools.SetActive(_desktopIconDuck.gameObject, false);
            NGUITools.SetActive(_desktopIconSwipe.gameObject, false);
            
            NGUITools.SetActive(_completeIcon.gameObject, false); 
            NGUITools.SetActive(_scentIcon.gameObject, false); 
        }

        /// <summary>
        /// Picks DESKTOP on web and MOBILE otherwise and appends it to each type's keys: Jump on
        /// mobile reads TUTORIAL_JUMP_TITLE_MOBILE. Scent uses one key pair with no platform suffix
        /// and a single icon. A type not in the switch leaves both texts empty and no icon shown.
        /// </summary>
        private void InitPopup()
        {
            string title = string.Empty;
            string message = string.Empty;
            string platform;
            
            if(P3Globals.isWeb)
            {
                platform = "DESKTOP";
            }  
            else
            {
                platform = "MOBILE";
            }
            
            switch(_tutorialType)
            {
                // smash
                case ZenraRaManager.TutorialType.Smash:
                {
                    if(!P3Globals.isWeb)
                        NGUITools.SetActive(_mobileIconBarge.gameObject, true);
                    else
                        NGUITools.SetActive(_desktopIconBarge.gameObject, true);

                    title = LocalizationManager.GetTermTranslation("TUTORIAL_SMASH_TITLE_" + platform );
                    message = LocalizationManager.GetTermTranslation("TUTORIAL_SMASH_SUBTITLE_" + platform );
                }
                break;
                // jump
                case ZenraRaManager.TutorialType.Jump:
                {
                    if(!P3Globals.isWeb)
                        NGUITools.SetActive(_mobileIconJump.gameObject, true); 
                    else
                        NGUITools.SetActive(_desktopIconJump.gameObject, true); 

                    title = LocalizationManager.GetTermTranslation("TUTORIAL_JUMP_TITLE_" + platform );
                    message = LocalizationManager.GetTermTranslation("TUTORIAL_JUMP_SUBTITLE_" + platform );
                }
                break;
                // duck
                case ZenraRaManager.TutorialType.Duck:
                {
                    if(!P3Globals.isWeb)
                        NGUITools.SetActive(_mobileIconDuck.gameObject, true);
                    else
                        NGUITools.SetActive(_desktopIconDuck.gameObject, true);

                    title = LocalizationManager.GetTermTranslation("TUTORIAL_DUCK_TITLE_" + platform );
                    message = LocalizationManager.GetTermTranslation("TUTORIAL_DUCK_SUBTITLE_" + platform );
                }
                break;
                // move
                case ZenraRaManager.TutorialType.Move:
                {
                    if(!P3Globals.isWeb)
                        NGUITools.SetActive(_mobileIconSwipe.gameObject, true);
                    else
                        NGUITools.SetActive(_desktopIconSwipe.gameObject, true);

                    title = LocalizationManager.GetTermTranslation("TUTORIAL_MOVE_TITLE_" + platform );
                    message = LocalizationManager.GetTermTranslation("TUTORIAL_MOVE_SUBTITLE_" + platform);
                }
                break;
                // scent-power
                case ZenraRaManager.TutorialType.Scent:
                {
                    NGUITools.SetActive(_scentIcon.gameObject, true);
                    
                    title = LocalizationManager.GetTermTranslation("TUTORIAL_SCENT_TITLE");
                    message = LocalizationManager.GetTermTranslation("TUTORIAL_SCENT_SUBTITLE");
                }
                break;
            }

            // Both texts are upper-cased before display, as in ShowComplete.
            _titlelabel.text = title.ToUpper();
            _subTitlelabel.text = message.ToUpper();
        }
    }

}
