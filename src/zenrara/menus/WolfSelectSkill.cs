/*
 * Draws the row of up to ten dots for one skill of the selected wolf and enables that skill's buy
 * button. The skill type is mapped to a field name read by reflection from the wolf data's
 * maxValues, userValues and wolfValues. Dots below the maximum show "Available", dots below the
 * user value show "UserValue", and the next wolfValue dots show "WolfValue" with a staggered
 * fly-in tween. The row is redrawn on each WolfChangedEvent and each ScentUpdateEvent. The scent
 * redraw uses the last stored _wolfID and _wolfData.
 */
using UnityEngine;
using Holoville.HOTween;
using I2.Loc;

namespace zenrara.menus
{
    public class WolfSelectSkill : MonoBehaviour
    {
        #region consts
        /// <summary>
        /// These strings are passed to Type.GetField, so they must match the public field names in
        /// the value objects exactly.
        /// </summary>
        public const string AUTOPILOT = "autopilot";
        public const string MAGNET = "scentMagnet";
        public const string MULTIPLIER = "scentMultiplier";
        public const string SHIELD = "shield";
        public const string STRENGTH = "strength";
        #endregion

        #region public vars
        [SerializeField]
        WolfSelectMenu _wolfMenu;

        [SerializeField]
        UIButton _buyButton;

        [SerializeField]
        UIGrid _skillIndicatorGrid;

        [SerializeField]
        WolfPackManager.SkillType _skillType;
        public WolfPackManager.SkillType SkillType { get { return _skillType; } private set { _skillType = value; } }

        #endregion

        #region priv vars
        WolfPackManager _wolfpackManager;
        WolfPackData _wolfData;
        BetterList<Transform> _indicators;
        /// <summary>
        /// Stays 0 until a wolf change arrives, so the first draw from OnEnable uses wolf 0.
        /// </summary>
        int _wolfID;

        /// <summary>
        /// A wolf dot at row position i starts at x = 460 - 28 * i and flies to zero. For example,
        /// position 3 starts at x = 376.
        /// </summary>
        int _dotStart = 460;
        int _dotSpacing = 28;
        float _dotTweenDuration = 0.6f;
        float _dotTweenDelay = 0.4f;
        float _dotTweenInterval = 0.15f;
        #endregion

        #region Awake
        void Awake()
        {

        }
        #endregion

        #region OnEnable
        void OnEnable()
        {
            _wolfpackManager = ZenraRaManager.Instance.WolfPackManager;
            // The indicator list is fetched again on each enable. OnScentUpdated then draws the
            // row at once.
            _indicators = _skillIndicatorGrid.GetChildList();

            _wolfpackManager.ScentUpdateEvent += OnScentUpdated;
            _wolfMenu.WolfChangedEvent += OnWolfChanged;
            OnScentUpdated();
        }
        #endregion

        #region OnDisable
        void OnDisable()
        {
            _wolfpackManager.ScentUpdateEvent -= OnScentUpdated;
            _wolfMenu.WolfChangedEvent -= OnWolfChanged;
        }
        #endregion

        #region InitBuyButton()
        void InitBuyButton()
        {
            // A skill at its maximum can't be bought.
            _buyButton.isEnabled = !_wolfpackManager.IsWolfAttributeFull(_skillType);
        }
        #endregion

        /// <summary>
        /// Zeichnet die Skilldots.
        /// Zeichnet zuerst die Anzahl der möglichen Skills für diesen Wolf
        /// Zeichnet anschließend die erreichten Skills, wenn includeWolf auf true
        /// </summary>
        /// <param name="includeWolf">If false, only user values will be drawn, no values from the wolf</param>
        #region InitSkillValues(bool includeWolf = true)
        void InitSkillValues(bool includeWolf = true)
        {
            // Clearing every indicator first hides dots left on by a previous wolf.
            DectivateIndicators();

            string skillType = string.Empty;
            // Any skill type outside these five cases leaves the name empty, and GetField would
            // then find no field.
            switch (_skillType)
            {
                case WolfPackManager.SkillType.Moon_Path:
                    skillType = AUTOPILOT;
                    break;
                case WolfPackManager.SkillType.Super_Sense:
                    skillType = MAGNET;
                    break;
                case WolfPackManager.SkillType.Multiplier:
                    skillType = MULTIPLIER;
                    break;
                case WolfPackManager.SkillType.Shadow_Shield:
                    skillType = SHIELD;
                    break;
                case WolfPackManager.SkillType.Life:
                    skillType = STRENGTH;
                    break;
            }

            // GetField by name finds public fields only, and the value is unboxed to int, so each
            // field must be a public int.
            int maxValues = (int)_wolfData.maxValues.GetType().GetField(skillType).GetValue(_wolfData.maxValues);
            int userValue = (int)_wolfData.userValues.GetType().GetField(skillType).GetValue(_wolfData.userValues);
            int wolfValue = (int)_wolfData.wolfValues.GetType().GetField(skillType).GetValue(_wolfData.wolfValues);

            int delay = 0;
            // The count is fixed at 10, so the grid needs at least ten children and values above
            // 10 draw no more dots.
            for (int i = 0; i < 10; i++)
            {
                Transform child = _indicators[i];
                Transform availableIndicator = child.Find("Available");
                Transform userIndicator = child.Find("UserValue");
                Transform wolfIndicator = child.Find("WolfValue");

                if (availableIndicator == null || userIndicator == null || wolfIndicator == null)
                {
                    Debug.LogWarning("♦ (WolfSelectSkill) Cound not find the 'availableIndicator' or 'userIndicator' gameOject");
                    return;
                }

                // For example, max 6, user 2 and wolf 3 give user dots at 0 and 1 and tweened wolf
                // dots at 2 to 4 with delay indices 0 to 2. Dot 5 shows only as available, and 6
                // to 9 are hidden. With includeWolf false, dots 2 to 5 show only as available.
                if (i < maxValues)
                {
                    NGUITools.SetActive(availableIndicator.gameObject, true);
                    if (i < userValue)
                    {
                        NGUITools.SetActive(userIndicator.gameObject, true);
                    }
                    else if (i < userValue + wolfValue && includeWolf)
                    {
                        NGUITools.SetActive(wolfIndicator.gameObject, true);
                        TweenInDot(wolfIndicator.gameObject, i, delay);
                        delay++;
                    }
                }
                else
                {
                    NGUITools.SetActive(userIndicator.gameObject, false);
                    NGUITools.SetActive(wolfIndicator.gameObject, false);
                    NGUITools.SetActive(availableIndicator.gameObject, false);
                }
            }
        }
        #endregion

        #region Show()
        void TweenInDot(GameObject dot, int dotPositon, int delay)
        {
            // For example, delay index 2 gives 0.4 + 0.15 * 2 = 0.7 seconds before the dot moves.
            float compDelay = _dotTweenDelay + (_dotTweenInterval * delay);
            // Gives a zero vector, and only x is then set to the dot's start offset.
            Vector3 startPos = _dotStart * Vector3.zero;
            startPos.x = _dotStart - (dotPositon * _dotSpacing);

            UI2DSprite sprite = dot.GetComponent<UI2DSprite>();
            sprite.alpha = 0;
            sprite.transform.localPosition = startPos;

            // The fade-in takes half the move time and starts together with the move.
            HOTween.To(sprite, _dotTweenDuration * 0.5f, new TweenParms().Prop("alpha", 1f).Ease(EaseType.EaseOutQuad).Delay(compDelay));

            // After the delay the dot moves to local zero over 0.6 seconds. It then pops to scale
            // 2 for 0.05 seconds and eases back to 1 over 0.2 seconds.
            Sequence swag = new Sequence();
            swag.AppendInterval(compDelay);
            swag.Append(HOTween.To(dot.transform, _dotTweenDuration, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutQuad)));
            swag.AppendInterval(0.05f);
            swag.Append(HOTween.To(dot.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(2, 2)).Ease(EaseType.Linear)));
            swag.AppendInterval(0.1f);
            swag.Append(HOTween.To(dot.transform, 0.2f, new TweenParms().Prop("localScale", new Vector3(1, 1)).Ease(EaseType.EaseOutQuad)));
            swag.Play();
        }
        #endregion

        #region Deactivate()
        /// <summary>
        /// A child missing any of the three indicators is logged and skipped, and the loop goes on.
        /// </summary>
        void DectivateIndicators()
        {
            for (int i = 0; i < _indicators.size; i++)
            {
                Transform child = _indicators[i];
                Transform availableIndicator = child.Find("Available");
                Transform userIndicator = child.Find("UserValue");
                Transform wolfIndicator = child.Find("WolfValue");

                if (availableIndicator != null && userIndicator != null && wolfIndicator != null)
                {
                    NGUITools.SetActive(availableIndicator.gameObject, false);
                    NGUITools.SetActive(userIndicator.gameObject, false);
                    NGUITools.SetActive(wolfIndicator.gameObject, false);
                }
                else
                {
                    Debug.LogError("♦ (WolfSelectSkill) Cound not find the 'on' or 'off' gameOject");
                }
            }
        }
        #endregion

        #region OnWolfChanged(int wolfID)
        void OnWolfChanged(int wolfID)
        {
            // A negative ID keeps the previous wolf's data and redraws without wolf dots.
            if (wolfID >= 0)
            {
                _wolfID = wolfID;
                _wolfData = _wolfpackManager.GetWolfAttributes(_wolfID);
                InitSkillValues(true);
            }
            else
            {
                InitSkillValues(false);
            }
        }
        #endregion

        #region OnScentUpdated()
        void OnScentUpdated()
        {
            // This redraw uses includeWolf true, so the wolf dots replay their tween on every
            // scent update.
            _wolfData = _wolfpackManager.GetWolfAttributes(_wolfID);
            InitSkillValues();
            InitBuyButton();
        }
        #endregion
    } 
}
