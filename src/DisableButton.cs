/*
 * Keeps a button usable whenever its object is shown, then disables it after one click.
 */
using UnityEngine;

public class DisableButton : MonoBehaviour {

    public UIButton button;

    void OnEnable(){
        if(button == null) button = gameObject.GetComponent<UIButton>();
        button.isEnabled = true;
    }

    void OnClick(){
        button.isEnabled = false;
    }
}
