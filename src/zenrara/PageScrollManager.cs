using UnityEngine;

namespace zenrara {
 /// <summary>
 /// Pages through a grid inside a scroll view, springing to the chosen page and keeping the dots
 /// and PageIDEvent listeners in step.
 /// </summary>
 public class PageScrollManager : MonoBehaviour {
  
  [SerializeField]
  public UIScrollView _scrollView;
  [SerializeField]
  public UIGrid _grid;
  [SerializeField]
  public PageScrollIndicators _pageIndicators;
  
  [SerializeField]
  private float _speed = 8;
  [SerializeField]
  private bool _loop = true;
  [SerializeField]
  private bool _savePage = true;
  [SerializeField]
  private float _offsetX = 0;
  
  private int _savedPageID;
  private int _pageID;
  
  private BetterList<Transform> _pages;
  
  public int PageID
  {
   get  { return _pageID; }
   private set {
    _pageID = value;
   }
  }

  void Start() {  
   _pages = _grid.GetChildList();
   
   // The pager always starts on the first page.
   _pageID = 0;

   _savedPageID = _pageID;

   UpdatePageIndicators();
  }

  void OnEnable() {
   
   // With _savePage on, showing the pager again returns to the last page. Otherwise it snaps back
   // to the first page.
   if (_savePage) {
    _pageID = _savedPageID;
    ScrollTheScrollView();
   }
   else {
    _pageID = 0;
    _scrollView.ResetPosition();
   }

   UpdatePageIndicators();
  }
  
  public void Scroll(DirectionType direction) {
   
   switch (direction) {
    case DirectionType.Previous:
     _pageID--;
     break;
     
    case DirectionType.Next:
     _pageID++;
     break;
   }

   int count = _pages.size;

   // Looping wraps around. With 4 pages, previous from 0 goes to 3 and next from 3 goes to 0.
   if (_loop) {
    if (_pageID < 0) {
     _pageID = count-1;
    }
    else if (_pageID >= count) {
     _pageID = 0;
    }
   }
   else {
    // Without looping, the ID is clamped to 0..count-1.
    if (_pageID < 0) {
     _pageID = 0;
     this.enabled = false;
    }
    else if (_pageID >= count) {
     _pageID = count-1;
    }
   }
   
   Transform child = _grid.GetChild(_pageID);

   
   if (child) {
    // This is the page's position in scroll-view space. Springing to its negative brings that page
    // to the view's origin.
    Vector3 pos = _scrollView.transform.worldToLocalMatrix.MultiplyPoint3x4(child.transform.position);

    //Some pages will require an x offset. This is because the pages are off centered from the center of the grid.
    //ie: Achievements grid is 4 achievements, but only shows 3 in the loader
    pos.x -=  _offsetX;
    
    SpringPanel.Begin(_scrollView.gameObject, -pos, _speed);
   }
   
   ScrollTheScrollView();
   UpdatePageIndicators();
   // Remembered so OnEnable can come back to this page.
   _savedPageID = _pageID;
   
   // Listeners receive the ID after it has been wrapped or clamped.
   if (PageIDEvent != null) {
    PageIDEvent(_pageID);
   }
  }
  
  private void ScrollTheScrollView() {
   Transform child = _grid.GetChild(_pageID);
   
   if (child) {
    Vector3 pos = _scrollView.transform.worldToLocalMatrix.MultiplyPoint3x4(child.transform.position);

    //Some pages will require an x offset. This is because the pages are off centered from the center of the grid.
    //ie: Achievements grid is 4 achievements, but only shows 3 in the loader
    pos.x -=  _offsetX;
    
    SpringPanel.Begin(_scrollView.gameObject, -pos, _speed);
   }
  }
  
  private void UpdatePageIndicators() {
   if (_pageIndicators != null) {
    _pageIndicators.ShowPage(_pageID);
   }
  }
  
  public enum DirectionType {
   Previous,
   Next
  }
  
  public delegate void DelegatePageID(int pageID);
  public event DelegatePageID PageIDEvent;
 }
}
