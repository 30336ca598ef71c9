/*
 * On an OnClick message, such as the one Button sends, switches to Language if the manager has it.
 */
using UnityEngine;
using I2.Loc;

public class SetLanguage : MonoBehaviour {
    public string Language;

    private void OnClick() {
        if (LocalizationManager.HasLanguage(Language))
            LocalizationManager.CurrentLanguage = Language;
    }
}
