/*
 * Fills an attached UIPopupList with English, Spanish and French, starts on English, and sets the
 * localization language to whichever entry is chosen.
 */
using UnityEngine;
using I2.Loc;

public class LanguagePopup : MonoBehaviour {
    void Start() {
        UIPopupList popup = GetComponent<UIPopupList>();

        popup.items.Clear();
        popup.items.Add("English");
        popup.items.Add("Spanish");
        popup.items.Add("French");

        EventDelegate.Add(popup.onChange, new EventDelegate.Callback(OnValueChange));
        popup.value = "English";
    }

    public void OnValueChange() {
        LocalizationManager.CurrentLanguage = UIPopupList.current.value;
    }
}
