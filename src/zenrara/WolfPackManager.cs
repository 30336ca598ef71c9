/*
 * Loads the wolf, cost and limit tables from a JSON resource, and keeps the player's scent
 * currency and upgrade levels in PlayerPrefs under keys that start with "wolfpack_". Awake parses
 * the file and, on the first run, writes the starting values. GetWolfAttributes combines a wolf's
 * own values with the player's upgrade levels and the limit tables into a WolfPackData.
 * PurchaseWolfUpgrade checks the cost against Scent, deducts it, raises the level, saves, updates
 * achievement tasks and reports the upgrade for tracking. ScentUpdateEvent fires whenever Scent is
 * assigned and after each purchase.
 */
using UnityEngine;
using SimpleJSON;

namespace zenrara
{
		public class WolfPackManager : MonoBehaviour
		{
				public delegate void ScentUpdateHandler ();
				/// <summary>
				/// Handlers get no arguments and read Scent themselves.
				/// </summary>
				public event ScentUpdateHandler ScentUpdateEvent;
		
				public enum SkillType
				{
						/// <summary>
						/// GetWolfSkillNameFromSkillType maps these to PlayerPrefs keys: Moon_Path
						/// to autopilot, Super_Sense to scentMagnet, Multiplier to scentMultiplier,
						/// Shadow_Shield to shield and Life to strength.
						/// </summary>
						Moon_Path,
						Super_Sense,
						Multiplier,
						Shadow_Shield,
						Life
				}
				
				public const string WOLFPACK = "wolfpack_";
				
				public const string FIRST_PLAY = "first_play";
				public const string AUTOPILOT = "autopilot";
				public const string MAGNET = "scentMagnet";
				public const string MULTIPLIER = "scentMultiplier";
				public const string SCENT = "scent";
				public const string SHIELD = "shield";
				public const string STRENGTH = "strength";
				
				private JSONNode _wolfDataJSON;
				private JSONNode _upgradeCostsJSON;
				private JSONNode _userLimitsJSON;
				private JSONNode _wolfLimitsJSON;
				private JSONNode _userInitalValuesJSON;
		
				/// <summary>
				/// Scent reads and writes PlayerPrefs directly and keeps no cached copy, so it
				/// returns 0 while the key is missing. Every assignment saves to disk and raises
				/// ScentUpdateEvent.
				/// </summary>
				public int Scent {
						get {
								return PlayerPrefs.GetInt (WOLFPACK + SCENT);
						}
						set {						
								PlayerPrefs.SetInt (WOLFPACK + SCENT, value);
				PlayerPrefs.Save ();
								if (ScentUpdateEvent != null) ScentUpdateEvent ();
						}
				}
		
				public JSONNode WolfDataJSON {
						get { return _wolfDataJSON; }
						private set { _wolfDataJSON = value; }
				}
		
				private void Awake ()
				{
						//load the data JSON file
						TextAsset data = Resources.Load ("ui/wolfpack_data") as TextAsset;
						
						//parse the JSON file and load into JSON objects
						JSONNode tempJSONNode = JSONNode.Parse (data.text); 
			
			// The resource must have these five top-level sections; the fields below keep one
			// section each.
			_wolfDataJSON = tempJSONNode ["wolfData"];	
						_upgradeCostsJSON = tempJSONNode ["upgradeCosts"];
			_userLimitsJSON = tempJSONNode ["userLimits"];
			_wolfLimitsJSON = tempJSONNode ["wolfLimits"];
						 _userInitalValuesJSON = tempJSONNode ["userInitialValues"];
						
						// InitUserValues writes the first_play marker, so the starting values are
						// written only once for each PlayerPrefs store.
						if (!PlayerPrefs.HasKey (WOLFPACK + FIRST_PLAY)) {
								InitUserValues ();
						}
						
				}  
		
				public void InitUserValues ()
				{				
						// The starting scent comes from "startingScent", while each upgrade reads
						// the entry named after its own key.
						PlayerPrefs.SetInt (WOLFPACK + SCENT, _userInitalValuesJSON ["startingScent"].AsInt);
						PlayerPrefs.SetInt (WOLFPACK + STRENGTH, _userInitalValuesJSON [STRENGTH].AsInt);
						PlayerPrefs.SetInt (WOLFPACK + SHIELD, _userInitalValuesJSON [SHIELD].AsInt);
						PlayerPrefs.SetInt (WOLFPACK + AUTOPILOT, _userInitalValuesJSON [AUTOPILOT].AsInt);
						PlayerPrefs.SetInt (WOLFPACK + MULTIPLIER, _userInitalValuesJSON [MULTIPLIER].AsInt);
						PlayerPrefs.SetInt (WOLFPACK + MAGNET, _userInitalValuesJSON [MAGNET].AsInt);
						PlayerPrefs.SetString (WOLFPACK + FIRST_PLAY, "complete");
            PlayerPrefs.SetInt("Story_Levels_Complete", 0);
            PlayerPrefs.SetInt("Wolfout_Record", 0);

				}
		
				public WolfPackData GetWolfAttributes (int wolfID)
				{
						// wolfID is used as an index into the wolfData array.
						JSONNode wolf = _wolfDataJSON [wolfID];
						WolfPackData wolfpackData = new WolfPackData ();
				
		wolfpackData.name = (string) wolf ["name"];
		wolfpackData.prfabName = (string) wolf ["prefabname"];
						
		//user attributes associated with upgrade values
						wolfpackData.userValues.autopilot = PlayerPrefs.GetInt (WOLFPACK + AUTOPILOT);
						wolfpackData.userValues.scentMagnet = PlayerPrefs.GetInt (WOLFPACK + MAGNET);
						wolfpackData.userValues.scentMultiplier = PlayerPrefs.GetInt (WOLFPACK + MULTIPLIER);
						wolfpackData.userValues.shield = PlayerPrefs.GetInt (WOLFPACK + SHIELD);
						wolfpackData.userValues.strength = PlayerPrefs.GetInt (WOLFPACK + STRENGTH);
						
						//wolf attributes
						wolfpackData.wolfValues.autopilot = wolf [AUTOPILOT].AsInt;
						wolfpackData.wolfValues.scentMagnet = wolf [MAGNET].AsInt;
						wolfpackData.wolfValues.scentMultiplier = wolf [MULTIPLIER].AsInt;
						wolfpackData.wolfValues.shield = wolf [SHIELD].AsInt;
						wolfpackData.wolfValues.strength = wolf [STRENGTH].AsInt;
						
						//Total user attributes
						wolfpackData.totalValues.autopilot = wolfpackData.userValues.autopilot + wolfpackData.wolfValues.autopilot;
						wolfpackData.totalValues.scentMagnet = wolfpackData.userValues.scentMagnet + wolfpackData.wolfValues.scentMagnet;
						wolfpackData.totalValues.scentMultiplier = wolfpackData.userValues.scentMultiplier + wolfpackData.wolfValues.scentMultiplier;
						wolfpackData.totalValues.shield = wolfpackData.userValues.shield + wolfpackData.wolfValues.shield;
						wolfpackData.totalValues.strength = wolfpackData.userValues.strength + wolfpackData.wolfValues.strength;
						
			//Max user attributes
						wolfpackData.maxValues.autopilot = _userLimitsJSON [AUTOPILOT].AsInt + _wolfLimitsJSON [AUTOPILOT].AsInt;
						wolfpackData.maxValues.scentMagnet = _userLimitsJSON [MAGNET].AsInt + _wolfLimitsJSON [MAGNET].AsInt;
						wolfpackData.maxValues.scentMultiplier = _userLimitsJSON [MULTIPLIER].AsInt + _wolfLimitsJSON [MULTIPLIER].AsInt;
						wolfpackData.maxValues.shield = _userLimitsJSON [SHIELD].AsInt + _wolfLimitsJSON [SHIELD].AsInt;
						wolfpackData.maxValues.strength = _userLimitsJSON [STRENGTH].AsInt + _wolfLimitsJSON [STRENGTH].AsInt;
						
						return wolfpackData;
				}
		
				public int GetWolfUpgradeByName (SkillType skillType)
				{
						string attributeName = GetWolfSkillNameFromSkillType (skillType);
						
						return PlayerPrefs.GetInt (WOLFPACK + attributeName);
				}
		
				public bool IsWolfAttributeFull (SkillType skillType)
		{
			string attributeName = GetWolfSkillNameFromSkillType (skillType);
			int playerUpgradeLevel = PlayerPrefs.GetInt (WOLFPACK + attributeName);
						// Only the user limit counts here. With a limit of 5, a stored level of 5
						// or more is full.
						int maxValue = _userLimitsJSON [attributeName].AsInt;
			int maxUpgradeLevel = maxValue;
			
						if (playerUpgradeLevel >= maxUpgradeLevel) {
								return true;
						}
			
						return false;
				}
		
				public bool IsWolfAttributeAffordable (SkillType skillType)
				{
						int cost = GetWolfUpgradeCost (skillType);
						
						if (Scent >= cost) {
								return true;
						}
			
						return false;
				}
		
				public int GetWolfUpgradeCost (SkillType skillType)
				{
						string attributeName = GetWolfSkillNameFromSkillType (skillType);		
						int playerUpgradeLevel = GetPlayerUpgradeLevel (attributeName); //playerpref value
						// The cost table is indexed by level minus one: level 1 reads the first
						// cost and level 3 reads the third.
						int returnValue = _upgradeCostsJSON [playerUpgradeLevel - 1].AsInt;
								
						return returnValue;
				}
		
				public bool PurchaseWolfUpgrade (SkillType skillType)
				{
						string attributeName = GetWolfSkillNameFromSkillType (skillType);
						
						Debug.Log ("PurchaseWolfUpgrade" + skillType);
						Debug.Log ("Scent before" + Scent); 
			
						// IsWolfAttributeAffordable reads the cost with the same index, so the
						// amount checked is the amount deducted.
						if (IsWolfAttributeAffordable (skillType)) {
								//subtract the cost
								int playerUpgradeLevel = GetPlayerUpgradeLevel (attributeName); //playerpref value
								int cost = _upgradeCostsJSON [playerUpgradeLevel - 1].AsInt;
				// The Scent setter saves and raises ScentUpdateEvent before the new level is
				// stored. It is raised again further down, after the level has been saved.
				Scent -= cost;
								
								//upgrade the playerpref
								playerUpgradeLevel ++; //upgrade the attribute
								// The new level is stored only after Scent has been reduced; both
								// are written to disk by the Save call that follows.
								PlayerPrefs.SetInt (WOLFPACK + attributeName, playerUpgradeLevel);
								
				PlayerPrefs.Save();
				
								//test for achievements
								SaveAchievements (skillType);
				
				if (ScentUpdateEvent != null) ScentUpdateEvent ();
				
								//TRACKING POWERUP UPGRADE EVENT
				ZenraRaManager.Instance.TrackingHelper.TrackUpgrade(skillType, playerUpgradeLevel);
				
								return true;
						}
			
						return false;
				}
		
				public string GetWolfSkillNameFromSkillType (SkillType skillType)
				{					
						string skillTypeString = string.Empty;
						
						switch (skillType) {
						case SkillType.Moon_Path:
								skillTypeString = AUTOPILOT;
								break;
						case SkillType.Super_Sense:
								skillTypeString = MAGNET;
								break;
						case SkillType.Multiplier:
								skillTypeString = MULTIPLIER;
								break;
						case SkillType.Shadow_Shield:
								skillTypeString = SHIELD;
								break;
						case SkillType.Life:
								skillTypeString = STRENGTH;
								break;
						}
						
						return skillTypeString;
				}
		
				private int GetPlayerUpgradeLevel (string attributeName)
				{
						int playerUpgradeLevel = PlayerPrefs.GetInt (WOLFPACK + attributeName);
						
						// A negative level only logs a warning and is returned unchanged.
						if (playerUpgradeLevel < 0) {
								Debug.LogWarning ("(WolfPackManager) playerUpgradeLevel is below 0.");
						}
						
						return playerUpgradeLevel;
				}
		
				private void SaveAchievements (SkillType skillType)
				{						
						// Every purchase adds 1 to the "upgrade-powerup" task, which also runs the
						// achievement check.
						achievements.AchievementManager.Instance.AddValue ("upgrade-powerup", 1);
						
						// When the upgraded skill has reached its user limit, its own task is set
						// to 1.
						if (IsWolfAttributeFull (skillType)) {
								switch (skillType) {
								case SkillType.Life:
										achievements.AchievementManager.Instance.SetValue ("upgrade-max-life", 1);
										break;
								case SkillType.Moon_Path:
										achievements.AchievementManager.Instance.SetValue ("upgrade-max-path", 1);
										break;
								case SkillType.Multiplier:
										achievements.AchievementManager.Instance.SetValue ("upgrade-max-multi", 1);
										break;
								case SkillType.Shadow_Shield:
										break;
								case SkillType.Super_Sense:
										achievements.AchievementManager.Instance.SetValue ("upgrade-max-sense", 1);
										break;
								}
						}
						
						// ** test all powerups are maxxed out	
						
						if (IsWolfAttributeFull (SkillType.Life) &&
			    IsWolfAttributeFull (SkillType.Moon_Path) &&
				IsWolfAttributeFull (SkillType.Multiplier) &&
				IsWolfAttributeFull (SkillType.Shadow_Shield) &&
				IsWolfAttributeFull (SkillType.Super_Sense)) {
			achievements.AchievementManager.Instance.SetValue ("upgrade-max-all", 1);
								}
				}
		}
}
