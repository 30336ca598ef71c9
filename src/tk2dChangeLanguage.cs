/*
 * Changes the localization language through parameterless per-language methods; unknown names
 * leave the current language unchanged.
 */
using UnityEngine;
using I2.Loc;

public class tk2dChangeLanguage : MonoBehaviour {

    public void SetLanguage_English() { SetLanguage("English"); }
    public void SetLanguage_French() { SetLanguage("French"); }
    public void SetLanguage_Spanish() { SetLanguage("Spanish"); }

	public void SetLanguage( string LangName )
	{
		if (LocalizationManager.HasLanguage (LangName))
			LocalizationManager.CurrentLanguage = LangName;
    }


}
