// Stand-in for I2 Localization's Localize component (outside code that can't be had): on enable and
// on a language change it translates its term, lets its callback change the text, and writes it
// into the UILabel beside it.
using UnityEngine;

namespace I2.Loc
{
	public class Localize : MonoBehaviour
	{
		public string Term = string.Empty;
		public EventCallback LocalizeCallBack = new EventCallback();

		// The text being localized; a callback may change it before it is shown.
		public static string MainTranslation;

		void OnEnable()
		{
			OnLocalize();
		}

		public void OnLocalize()
		{
			MainTranslation = LocalizationManager.GetTermTranslation(Term);
			LocalizeCallBack.Execute(this);
			UILabel label = GetComponent<UILabel>();
			if (label != null && MainTranslation != null)
				label.text = MainTranslation;
		}
	}
}
