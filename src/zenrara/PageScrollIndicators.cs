/*
 * Marks the current page by switching an On/Off child pair under each grid item. Every item is
 * first set to Off, then the item at the page index gets its On child shown. PageScrollManager
 * calls ShowPage whenever its page changes.
 */
using UnityEngine;

namespace zenrara {
 public class PageScrollIndicators : MonoBehaviour {
  
  [SerializeField]
  public UIGrid _grid;
  
  private BetterList<Transform> _indicators;
  
  void Awake() {
   // The child list is captured once here, while ShowPage looks up the chosen item on the grid
   // directly.
   _indicators = _grid.GetChildList();
   
   DectivateIndicators();
  }
  
  public void ShowPage(int pageID) {
    
   DectivateIndicators();
   
   Transform indicator = _grid.GetChild(pageID);
   
   if (indicator == null) {
    Debug.LogWarning("♦ (PageScrollIndictor) Cound not find the 'Child' gameOject");
    return;
   }

   
   Transform on = indicator.Find("On");
    
   if (on != null) {
    NGUITools.SetActive(on.gameObject, true);
   }
   else {
    Debug.LogWarning("♦ (PageScrollIndictor) Cound not find the 'On' indicator");
   }
  }
  
  private void DectivateIndicators() {
   
   if (_indicators == null) return;
   
   for (int i=0, n=_indicators.size; i<n; i++) {
    Transform indicator = _indicators[i];
    Transform on = indicator.Find("On");
    Transform off = indicator.Find("Off");
    
    if (on != null && off != null) {
     NGUITools.SetActive(off.gameObject, true);
     NGUITools.SetActive(on.gameObject, false);
    }
    else {
      Debug.LogWarning("♦ (PageScrollIndictor) Cound not find the 'on' or 'off' gameOject");
    }
   }
  }
 }
}
