/*
 * Buys one upgrade of the skill type set in the inspector through the wolf pack manager when
 * clicked.
 */
using UnityEngine;
using Holoville.HOTween;

namespace zenrara.menus
{
    public class WolfSelectBuyPowerupBtn : MonoBehaviour
    {

        [SerializeField]
        WolfPackManager.SkillType _skillType;

        void OnClick()
        {
            ZenraRaManager.Instance.WolfPackManager.PurchaseWolfUpgrade(_skillType);
        }
    }

}
