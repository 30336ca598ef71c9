/*
 * Relays a mouse release as an OnClick message to this GameObject's components.
 */
using UnityEngine;

public class Button : MonoBehaviour {

    // Methods

    public void OnMouseUp() {
        this.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }
}
