/*
 * A button that opens or closes a purchase popup for one skill. Opening shows the buy popup when
 * the skill is affordable and not full, otherwise the no-money popup filled with the cost. The
 * popup grows from 0.9 scale while the 3D wolf fades out. Closing shrinks the buy popup, then
 * resets its transform and alpha, deactivates it and shows the wolf again.
 */
using UnityEngine;
using Holoville.HOTween;

namespace zenrara.menus
{
    public class WolfSelectShowHideBuyPopup : MonoBehaviour
    {

        [SerializeField]
        ZenraRaMenu _wolfSelectMenu;
        [SerializeField]
        WolfPackManager.SkillType _skillType;
        [SerializeField]
        GameObject _popupMenuGO;
        [SerializeField]
        WolfSelectNoMoneyPopup _popupNoMoney;
        [SerializeField]
        ZenraRaMenu.DirectionType _direction;
        [SerializeField]
        WolfSelect3DWolves _3dwolves;


        bool _hasScents;

        void Awake()
        {

        }

        void OnClick()
        {
            _hasScents = CheckIfAffordable();
            Transform tra;

            // The Out direction always targets the buy popup, whatever the scent check gives.
            if (_hasScents || _direction == ZenraRaMenu.DirectionType.Out)
            {
                tra = _popupMenuGO.transform;
                
            }
            else
            {
                tra = _popupNoMoney.transform;
                _popupNoMoney.Init(_skillType);
            }

            NGUITools.BringForward(tra.gameObject);

            if (_direction == ZenraRaMenu.DirectionType.In)
            {
                // HOTween.From animates from the given value to the current one, so the popup
                // grows from 0.9 to its set scale.
                HOTween.From(tra, 0.3f, new TweenParms().Prop("localScale", new Vector3(0.9f, 0.9f, 0)).Ease(EaseType.EaseOutBack));
                HOTween.From(tra.GetComponent<UIPanel>(), 0.3f, new TweenParms().Prop("alpha", 1f).Ease(EaseType.EaseOutBack));

                _3dwolves.Hide();
            }
            else if (_direction == ZenraRaMenu.DirectionType.Out)
            {
                HOTween.To(tra, 0.2f, new TweenParms().Prop("localScale", new Vector3(0.9f, 0.9f, 0)).Ease(EaseType.EaseOutBack));
                // The popup's GameObject is passed as the completion argument that ResetGameObject
                // unpacks.
                HOTween.To(tra.GetComponent<UIPanel>(), 0.2f, new TweenParms().Prop("alpha", 1f).Ease(EaseType.EaseOutBack).OnComplete(ResetGameObject, tra.gameObject));
            }
            

            // Activation comes after the tweens are set up. For Out, the popup is already active.
            NGUITools.SetActive(tra.gameObject, true);
        }

        bool CheckIfAffordable()
        {
            WolfPackManager wpm = ZenraRaManager.Instance.WolfPackManager;

            bool hasAttribute = wpm.IsWolfAttributeAffordable(_skillType);
            bool isFull = wpm.IsWolfAttributeFull(_skillType);
            // Both conditions are needed. For example, an affordable but full skill still opens
            // the no-money popup.
            if (hasAttribute && !isFull)
                return true;
            else
                return false;
        }

        void ResetGameObject(TweenEvent data)
        {
            // Shows the wolf again and puts the popup back to identity rotation, zero position,
            // unit scale and alpha 1 before hiding it, so the next In tween starts from the same
            // layout.
            _3dwolves.Show();

            GameObject gameObject = (data.parms as object[])[0] as GameObject;
            gameObject.transform.localRotation = Quaternion.identity;
            gameObject.transform.localPosition = Vector3.zero;
            gameObject.transform.localScale = Vector3.one;
            gameObject.GetComponent<UIPanel>().alpha = 1;
            NGUITools.SetActive(gameObject, false);
        }
    }
}
