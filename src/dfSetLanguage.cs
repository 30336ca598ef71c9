/*
 * Switches to the Language field on an OnClick message, ignoring names the manager lacks.
 */
using UnityEngine;
using I2.Loc;

public class dfSetLanguage : MonoBehaviour {
    public string Language;

    private void OnClick() {
        if (LocalizationManager.HasLanguage(Language))
            LocalizationManager.CurrentLanguage = Language;
    }
}
