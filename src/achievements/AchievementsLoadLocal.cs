using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// One entry of the achievement list that the achievements screen shows.
/// </summary>
public class LocalAchievement {
	public string name;
	public string copy;
	public string icon;
	public bool awarded;
}

/// <summary>
/// Loads the local achievement list (name, copy and icon of each) that the achievements screen shows.
/// </summary>
public class AchievementsLoadLocal : MonoBehaviour {

	public string dataPath = "ui/achievements_local";

	public List<LocalAchievement> LocalAchievements { get; private set; }

	public void Load () {
		LocalAchievements = new List<LocalAchievement>();
		TextAsset data = Resources.Load(dataPath) as TextAsset;
		foreach (JSONNode entry in JSON.Parse(data.text)["achievements"].AsArray) {
			LocalAchievements.Add(new LocalAchievement {
				name = entry["name"],
				copy = entry["copy"],
				icon = entry["icon"]
			});
		}
	}
}
