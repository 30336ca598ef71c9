/*
 * Puts the cost of the configured skill upgrade into I2 Localization's current main translation by
 * replacing its {COST} placeholder.
 */
using UnityEngine;
using Holoville.HOTween;

namespace zenrara.menus
{
    public class WolfSelectPowerupCost : MonoBehaviour
    {
        #region public vars
        [SerializeField]
        WolfPackManager.SkillType _skillType;
        #endregion

        #region Awake
        void Awake()
        {
             
        }
        #endregion

        #region Use this for initialization
        void Start()
        {

        }
        #endregion

        #region OnModifyLocalization()
        public void OnModifyLocalization()
        {
            // A null or empty translation has no placeholder to fill, so the cost is not looked
            // up.
            if (string.IsNullOrEmpty(I2.Loc.Localize.MainTranslation)) return;
            int costs = ZenraRaManager.Instance.WolfPackManager.GetWolfUpgradeCost(_skillType);
            // For example, "COST {COST}" with a cost of 300 becomes "COST 300".
            I2.Loc.Localize.MainTranslation = I2.Loc.Localize.MainTranslation.Replace("{COST}", costs.ToString());
        }
        #endregion
    }
}
