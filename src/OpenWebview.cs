/*
 * Holds an inspector-set url and a flag for hiding a title.
 */
using UnityEngine;

public class OpenWebview : MonoBehaviour {

 public string url;
 public bool disableTitle;
 
 void Awake() {
 }
 
 void OnClick () {
 }

}
