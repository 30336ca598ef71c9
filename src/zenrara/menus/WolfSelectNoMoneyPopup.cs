/*
 * Fills the not-enough-scent popup's second subtitle from the WOLF_SELECT_NO_SCENT_SUB2 term. It
 * replaces {COST} with the upgrade cost of the given skill, for example 250 gives "250", and
 * uppercases the result.
 */
using UnityEngine;

namespace zenrara.menus
{
    public class WolfSelectNoMoneyPopup : MonoBehaviour
    {
        public UILabel title;
        public UILabel sub1;
        public UILabel sub2;

        public void Init(WolfPackManager.SkillType skillType)
        {
            int costs = ZenraRaManager.Instance.WolfPackManager.GetWolfUpgradeCost(skillType);

            string text = I2.Loc.LocalizationManager.GetTermTranslation("WOLF_SELECT_NO_SCENT_SUB2");
            text = text.Replace("{COST}", costs.ToString());
            sub2.text = text.ToUpper();
        }
    }
}
