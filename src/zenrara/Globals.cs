/*
 * Shared static state and PlayerPrefs key names for the game. The current level, wolf, mode and
 * run result live here so menus and gameplay read the same values. The level ID constants decide
 * which completed story level unlocks which named wolf in LevelScoreData.
 */
using UnityEngine;
using System;

namespace zenrara {
 public static class Globals {
  
  public enum GameMode {wolfout, story, CUTSCENE}
  public enum Scene {preloader, menus, cutscene, game}

  public const string STORY_LEVELS_COMPLETE = "Story_Levels_Complete";
  public const string STORY_ALL_BONES = "All_Bones_"; //append level ID
  public const string WOLFOUT_RECORD = "Wolfout_Record";
  public const string TUTORIAL_COMPLETE = "Tutorial_Complete"; //original tutorial
  public const string TUTORIAL_WOLF_SELECT_COMPLETE = "Tutorial_WolfSelect_Complete"; //tutorial for the wolf select screen
  public const string TX_LEVELS_UNLOCKED = "TX_Levels_Unlocked";
  public const string TRACKING_ENABLED = "Tracking_Enabled";
  public const string CONFIG_REFRESH_TIME = "Config_Refresh_Time";
  
  //Story
  public static int levelID = -1;
  
  /// <summary>
  /// Built from levelID on each read, so the default -1 gives "Level_-1" and levelID 4 gives
  /// "Level_4".
  /// </summary>
  public static string LevelName 
  {
   get { return "Level_"+levelID.ToString(); }
  }
  
  public static string LevelType
  {
   get; set;
  }
  
  public static string LevelCharacter
  {
   get; set;
  }

  public static string sceneActive="preloader";
  public static int wolfID=0;

  public static GameMode gameMode;  //wolfout or story
  
  /// <summary>
  /// LevelScoreData.Reset uses this as the life count for story runs, while wolfout runs take lives
  /// from the wolf's strength instead.
  /// </summary>
  public static int STARTING_LIVES = 3;
  public static bool isTutorial;
  
  public static bool levelSuccess;
  public static int levelProgress;
  
  //Character Unlocks 
  public const int LEVEL_UNLOCK_WOLFOUT = 3;
  public const int LEVEL_UNLOCK_BASIC = 6;
  
  /// <summary>
  /// LevelScoreData.CheckForWolfUnlock matches each level ID from here on and returns the WOLF_NAME
  /// constant with the same suffix.
  /// </summary>
  public const int LEVEL_UNLOCK_RHYDIAN = 10;
  public const int LEVEL_UNLOCK_DACIA = 11;
  public const int LEVEL_UNLOCK_CERI = 12;
  public const int LEVEL_UNLOCK_ARAN = 13;
  public const int LEVEL_UNLOCK_JANA = 14;
  public const int LEVEL_UNLOCK_GERWYN = 15;
  public const int LEVEL_UNLOCK_VICTORIA = 16;
  public const int LEVEL_UNLOCK_MEINIR = 17;
  /// <summary>
  /// Stores the flag as 0 or 1 under TUTORIAL_COMPLETE, and with no saved key the default 0 reads
  /// as false.
  /// </summary>
  public static bool tutorialFinished {
   get{ return Convert.ToBoolean(PlayerPrefs.GetInt(TUTORIAL_COMPLETE,0));}
   set { PlayerPrefs.SetInt(TUTORIAL_COMPLETE, Convert.ToInt32(value)); }
  } 
  public const int TOTAL_LEVELS_WITH_TX = 17;
  
  //CHARACTERS
  public const string WOLF_NAME_RHYDIAN = "Rhydian";
  
  public const string WOLF_NAME_DACIA = "Dacia";
  public const string WOLF_NAME_CERI = "Ceri";
  public const string WOLF_NAME_ARAN = "Aran";
  public const string WOLF_NAME_JANA = "Jana";
  public const string WOLF_NAME_GERWYN = "Gerwyn";
  public const string WOLF_NAME_VICTORIA = "Victoria";
  public const string WOLF_NAME_MEINIR = "Meinir";
 }
}
