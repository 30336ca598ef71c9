/*
 * Animates a sprite's fill between 0 and 1 over a set time, emptying it for a countdown and
 * filling it otherwise. Update steps the fill each frame and snaps to the end value when time runs
 * out.
 */
using UnityEngine;

namespace zenrara {
 public class PieTimer : MonoBehaviour {

  [SerializeField]
  private UI2DSprite _sprite;
  
  private bool _isStarted = false;
  private float _duration = 5;
  private float _pieIncrement;
  private bool _countdown;

  void Awake() {

  }
  
  void Start () {

  }
  
  void Update () {

   if (_isStarted) {
    _duration -= Time.deltaTime;
    
    if (_duration > 0) {

     if (_countdown) {
      _sprite.fillAmount -= _pieIncrement * Time.deltaTime;
     }
     else {
      _sprite.fillAmount += _pieIncrement * Time.deltaTime;
     }
    }
    else {
     
     if (_countdown) {
      _sprite.fillAmount = 0;
     }
     else {
      _sprite.fillAmount = 1;
     }
     _isStarted = false;
    }

   }
  }

  public void StartTimer(float duration, bool countdown = true) {
   
   if (duration <= 0) {
    Debug.Log("♦ (PieTimer) Duration is 0 or less :(");
   }

   _duration = duration;
   _countdown = countdown;
   // The fill moves one full sprite per duration, so 4 seconds gives 0.25 per second. A duration
   // of 0 gives an infinite rate, and the first Update then snaps to the end value.
   _pieIncrement = 1.0f/_duration;
   
   if (_countdown) {
    _sprite.fillAmount = 1;
   }
   else {
    _sprite.fillAmount = 0;
   }
   
   _isStarted = true;
  }
  
  public void Reset() {
   _isStarted = false;
   
   if (_countdown) {
    _sprite.fillAmount = 1;
   }
   else {
    _sprite.fillAmount = 0;
   }
  }
 }
}
