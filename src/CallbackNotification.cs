/*
 * Fills the {PLAYER_COLOR} placeholder in the current translation with the translated Color/Red
 * term, and leaves empty translations untouched.
 */
using UnityEngine;
using I2.Loc;

public class CallbackNotification : MonoBehaviour {
    // Methods

    public void OnModifyLocalization() {
        if (string.IsNullOrEmpty(Localize.MainTranslation))
            return;

        string colorTxt = LocalizationManager.GetTermTranslation("Color/Red");
        Localize.MainTranslation = Localize.MainTranslation.Replace("{PLAYER_COLOR}", colorTxt);
    }
}
