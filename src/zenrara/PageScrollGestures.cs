/*
 * Turns swipes from a GestureDetector into page turns on a PageScrollManager. Left and down go to
 * the next page, and right and up go to the previous one.
 */
using UnityEngine;
using wellevio.utils;

namespace zenrara {
 [RequireComponent(typeof(GestureDetector))]
 public class PageScrollGestures : MonoBehaviour {
  
  [SerializeField]
  private PageScrollManager _pageScrollManager;
  [SerializeField]
  private GestureDetector _guestures;
  
  void OnEnable(){
   // Subscribing here and removing in OnDisable keeps one handler per enable and stops page turns
   // while disabled.
   _guestures.GuestureDirectionEvent += OnGuesture;
  } 

  void OnDisable(){
   _guestures.GuestureDirectionEvent -= OnGuesture; 
  }
  
  private void OnGuesture(GestureDetector.GuestureDirectionType direction) {
   
   switch (direction) {
    case GestureDetector.GuestureDirectionType.Left:
     _pageScrollManager.Scroll(PageScrollManager.DirectionType.Next);
     break;
     
    case GestureDetector.GuestureDirectionType.Right:
     _pageScrollManager.Scroll(PageScrollManager.DirectionType.Previous);
     break;
     
    case GestureDetector.GuestureDirectionType.Up:
     _pageScrollManager.Scroll(PageScrollManager.DirectionType.Previous);
     break;
     
    case GestureDetector.GuestureDirectionType.Down:
     _pageScrollManager.Scroll(PageScrollManager.DirectionType.Next);
     break;
   }
  }
  
 }
}
