/*
 * Holds the counters of one run and raises a parameterless event whenever one changes, so
 * listeners re-read the properties they need. The constructor stores the mode, level, wolf and
 * bone total, then calls Reset, which sets lives by mode and zeroes every counter. Gameplay feeds
 * changes through the Update methods. Save writes story progress and all-bones flags, or the
 * wolfout distance record, to PlayerPrefs.
 */
using UnityEngine;
namespace zenrara {
 public class LevelScoreData {
  
  public Globals.GameMode gameMode;
  
  /// <summary>
  /// Cached before Reset runs, because the wolfout branch of Reset reads wolf attributes through
  /// it.
  /// </summary>
  private ZenraRaManager _uiManager;
  
  public LevelScoreData(Globals.GameMode gameMode, int levelID, int wolfID, int totalBones) {
   Debug.Log("♦ (LevelScoreData) WolfID: "+wolfID);
   
   _uiManager = ZenraRaManager.Instance;
   this.gameMode = gameMode;
   
   LevelID = levelID;
   WolfID = wolfID;
   BonesTotal = totalBones;
   
   // Runs last so that WolfID and _uiManager are already set; no handler can be attached yet, so
   // Reset's HUD event does not fire here.
   Reset();
  }
  
  public int LevelID
  {
   get; set;
  }
  
  public int Lives 
  {
   get; set;
  }
  
  public int WolfID
  {
   get; set;
  }
  
  public int Distance
  {
   get; private set;
  }
  
  public int ScentsCollected
  {
   get; private set;
  }
  
  public int ScentsTotal
  {
   get; set;
  }

  public int BonesCollected
  {
   get; private set;
  }
  
  public int BonesTotal
  {
   get; set;
  }
  
  public int Jumps
  {
   get; private set;
  }
  
  public int Smashes
  {
   get; private set;
  }
  
  public int Pickups
  {
   get; private set;
  }
  
  public void UpdateDistance(int count){
   
   // Skips unchanged values so listeners fire only on a real change: calling with 120 twice raises
   // the event once.
   if (Distance == count) {
    return;
   }

   Distance = count;

   if (DistanceUpdatedEvent != null) {
    DistanceUpdatedEvent();
   }
  }
  
  public void UpdateLives(int count=0) {
   // Removes exactly one life, with no lower bound, so a call at 0 leaves Lives at -1.
   Lives--;
   
   if (LivesUpdatedEvent != null) {
    LivesUpdatedEvent();
   } 
  }
  
  public void UpdateScents(int count) {
   ScentsCollected += count;
   
   if (ScentUpdatedEvent != null) {
    ScentUpdatedEvent();
   } 
  }
  
  public void UpdateBones(int count) {
   BonesCollected += count;
   
   if (BonesUpdatedEvent != null) {
    BonesUpdatedEvent();
   } 
  }
  
  public void UpdateJumps() {
   Jumps++;
    
   if (JumpUpdatedEvent != null) {
    JumpUpdatedEvent();
   } 
  }
  
  public void UpdateSmashes() {
   Smashes++;
   
   if (SmashUpdatedEvent != null) {
    SmashUpdatedEvent();
   } 
  }
  
  public void UpdatePickups() {
   Pickups++;
    
   if (PickupsUpdatedEvent != null) {
    PickupsUpdatedEvent();
   } 
  }
  
  public void Reset() {
   
   // Story runs start with STARTING_LIVES, and wolfout runs use the wolf's total strength, so
   // strength 5 gives 5 lives; in CUTSCENE mode Lives keeps its previous value.
   if (gameMode == Globals.GameMode.story) {
    Lives = Globals.STARTING_LIVES;
   }
   else if (gameMode == Globals.GameMode.wolfout) {
    Lives = _uiManager.WolfPackManager.GetWolfAttributes(WolfID).totalValues.strength; 
   }
 
   Distance = 0;
   ScentsCollected = 0;
   BonesCollected = 0;
   Jumps = 0;
   Smashes = 0;
   Pickups = 0;

   if (HUDUpdatedEvent != null) {
    HUDUpdatedEvent();
   }
   
  }
  
  public void Save() {
   
   //Save progress!
   if (Globals.gameMode == Globals.GameMode.story) {
    
    //Saving to track our achievements
    if (Globals.levelSuccess) {
     
     // With no saved key this reads 0, so any level ID of 0 or more passes the check below.
     int storyLevelsComplete = PlayerPrefs.GetInt(Globals.STORY_LEVELS_COMPLETE);

     if (LevelID >= storyLevelsComplete) {
      PlayerPrefs.SetInt(Globals.STORY_LEVELS_COMPLETE, Globals.levelID);
     }
     
     //track total bones per level
     bool isAllBones = false;
     // A level with BonesTotal 0 always counts as all bones; level 3 with 5 of 5 bones sets
     // All_Bones_3 to 1.
     if (BonesCollected >= BonesTotal) {
      isAllBones = true;
      PlayerPrefs.SetInt(Globals.STORY_ALL_BONES+LevelID.ToString(), 1);
     }

     // Empty unless this level unlocks a named wolf, and the name goes only to tracking.
     string isWolfUnlocked = CheckForWolfUnlock();
     ZenraRaManager.Instance.TrackingHelper.TrackLevelComplete(Globals.levelProgress, isAllBones, isWolfUnlocked);
    }
   }
   
   //Save progress!
   else  {
    // Any non-story mode lands here, and the record only rises: 900 over a stored 750 replaces it,
    // while an equal distance does not.
    int wolfoutRecord = PlayerPrefs.GetInt(Globals.WOLFOUT_RECORD);

    if (Distance > wolfoutRecord) {
     PlayerPrefs.SetInt(Globals.WOLFOUT_RECORD, Distance);
    }
   }
   
  }
  
  private string CheckForWolfUnlock() {
   string wolfName = string.Empty;
   
   // Unlisted levels return an empty name without the achievement, and LEVEL_UNLOCK_BASIC sets the
   // achievement with no name; level 12, for example, returns Ceri.
   switch(LevelID) {
    case Globals.LEVEL_UNLOCK_WOLFOUT:
     wolfName = string.Empty;
     break;
    
    case Globals.LEVEL_UNLOCK_BASIC:
     wolfName = string.Empty;
     UnlockAchievement();
     break;
     
    case Globals.LEVEL_UNLOCK_RHYDIAN:
     wolfName = Globals.WOLF_NAME_RHYDIAN;
     UnlockAchievement();
     break;
     
    case Globals.LEVEL_UNLOCK_DACIA:
     wolfName = Globals.WOLF_NAME_DACIA;
     UnlockAchievement();
     break;
     
    case Globals.LEVEL_UNLOCK_CERI:
     wolfName = Globals.WOLF_NAME_CERI;
     UnlockAchievement();
     break;
     
    case Globals.LEVEL_UNLOCK_ARAN:
     wolfName = Globals.WOLF_NAME_ARAN;
     UnlockAchievement();
     break;
     
    case Globals.LEVEL_UNLOCK_JANA:
     wolfName = Globals.WOLF_NAME_JANA;
     UnlockAchievement();
     break;   
     
    case Globals.LEVEL_UNLOCK_GERWYN:
     wolfName = Globals.WOLF_NAME_GERWYN;
     UnlockAchievement();
     break;
     
    case Globals.LEVEL_UNLOCK_VICTORIA:
     wolfName = Globals.WOLF_NAME_VICTORIA;
     UnlockAchievement();
     break;   
     
    case Globals.LEVEL_UNLOCK_MEINIR:
     wolfName = Globals.WOLF_NAME_MEINIR;
     UnlockAchievement();
     break;   
   }
   
   return wolfName;
  }

  private void UnlockAchievement() {
   achievements.AchievementManager.Instance.SetValue("unlock-wolfblood", 1);
  }

  //Handle deletegate events
  public event DelegateHUDUpdated HUDUpdatedEvent;
  /// <summary>
  /// An event with no handlers is null, so every raise above is null-checked.
  /// </summary>
  public event DelegateBonesUpdated BonesUpdatedEvent;
  public event DelegateScentUpdated ScentUpdatedEvent; 
  public event DelegateLivesUpdated LivesUpdatedEvent; 
  public event DelegateDistanceUpdated DistanceUpdatedEvent;
  public event DelegateJumpUpdated JumpUpdatedEvent;
  public event DelegateSmashUpdated SmashUpdatedEvent;
  public event DelegatePickupsUpdated PickupsUpdatedEvent;
  
  public delegate void DelegateBonesUpdated();
  public delegate void DelegateScentUpdated();
  public delegate void DelegateHUDUpdated();
  public delegate void DelegateLivesUpdated();
  public delegate void DelegateDistanceUpdated();
  public delegate void DelegateJumpUpdated();
  public delegate void DelegateSmashUpdated();
  public delegate void DelegatePickupsUpdated();
 }
}
