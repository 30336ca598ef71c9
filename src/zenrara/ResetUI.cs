using UnityEngine;

namespace zenrara {
 public class ResetUI : MonoBehaviour {
  
  public ResetUI() {
   
  }

  void Awake () {
   
   // Hides every active ZenraRaMenu on load. FindObjectsOfType skips inactive objects.
   ZenraRaMenu[] items = FindObjectsOfType(typeof(ZenraRaMenu)) as ZenraRaMenu[];
   
   foreach(ZenraRaMenu item in items) {
    
    NGUITools.SetActive(item.gameObject, false);
   }
  }
 }
}
