/*
 * Fills the achievements menu each time it is enabled, pairing the grid's child entries with the
 * manager's local achievement list by index. Entry i shows achievement i's copy text in upper case
 * and exactly one icon child, named after the achievement's icon plus "_on" or "_off" depending on
 * whether it is awarded. Entries beyond the list's length are deactivated. A saved PlayerPrefs key
 * marks an achievement as awarded on the shared list object.
 */
using UnityEngine;
using System.Collections.Generic;

namespace zenrara.menus{
public class Achievements : MonoBehaviour {

	[SerializeField]
	UIScrollView _scrollView;
	[SerializeField]
	UIGrid _grid;


	void Awake(){

	}

	void OnEnable ()
	{
		_scrollView.ResetPosition ();
		List<LocalAchievement> achievements = ZenraRaManager.Instance.AchievementsLocal.LocalAchievements;
		int achLen = achievements.Count;

		// The number of grid children caps what is shown, so any achievements past the last child
		// are never displayed.
		BetterList<Transform> childList = _grid.GetChildList();

		for(int i = 0; i < childList.size; i++)
		{
			Transform entry = childList[i];
			HideAllIcons(entry);
	
			if(i < achLen)
			{
				LocalAchievement thisAchievement = achievements[i];
				entry.gameObject.SetActive(true);
		
				UILabel labelField = entry.FindChild("Label").gameObject.GetComponent<UILabel>();

				labelField.text = thisAchievement.copy.ToUpper();
				
				string key = "ACH-COMPLETE_" + thisAchievement.name;
				// This only ever sets the flag to true; an achievement already flagged stays
				// awarded even without the key.
				if(PlayerPrefs.HasKey(key))
				{
					thisAchievement.awarded = true;
				}
				if(thisAchievement.awarded)
				{
					ShowIcon(entry, thisAchievement.icon, true);
				}
				else
				{
					ShowIcon(entry, thisAchievement.icon, false);
				}
			}
			else
			{
				entry.gameObject.SetActive(false);
			}
		}

		UpdateScrollviewSize();
		_scrollView.UpdatePosition();
		_scrollView.ResetPosition();
	
	}

	void HideAllIcons(Transform entry)
	{
		UI2DSprite[] icons = entry.gameObject.GetComponentsInChildren<UI2DSprite>();
	
		
		foreach(UI2DSprite spr in icons)
		{
			
			spr.gameObject.SetActive(false);
			
		}
		
		entry.gameObject.SetActive(true);
	
	}
	
	void ShowIcon(Transform entry, string iconName, bool isAwarded)
	{

		string visString = "_off";
		if(isAwarded)
		{
			visString = "_on";
		}
		// For example, icon "star" that is not yet awarded looks up a direct child named
		// "star_off".
		Transform selectedIcon = entry.FindChild(iconName + visString);
		
		
		selectedIcon.gameObject.SetActive(true);

	}

	void UpdateScrollviewSize()
	{
	}
}
}
