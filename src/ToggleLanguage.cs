/*
 * Every three seconds rotates the language from Spanish to English to French and back to Spanish;
 * any other current language jumps to Spanish.
 */
using UnityEngine;
using I2.Loc;

public class ToggleLanguage : MonoBehaviour
{
    void Start()
    {
        Invoke("test", 3);
    }

    void test()
    {
        switch (LocalizationManager.CurrentLanguage)
        {
            case "Spanish":
                LocalizationManager.CurrentLanguage = "English"; break;
            case "English":
                LocalizationManager.CurrentLanguage = "French"; break;
            default:
                LocalizationManager.CurrentLanguage = "Spanish"; break;
        }

        // Rescheduling here keeps the cycle running indefinitely.
        Invoke("test", 3);
    }

}
