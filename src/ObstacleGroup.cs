/*
 * Serializable containers for obstacle prefabs: named single sets, and groups of named prefab
 * arrays tagged with a difficulty label.
 */
using System;
using UnityEngine;

[Serializable]
public class ObstacleSingle
{
	public string name;
	public GameObject[] prefabs;
}

[Serializable]
public class ObstacleGroup
{
	public ObstacleArray[] prefabgroup;
	public string difficulty = "Difficulty";
}

[Serializable]
public class ObstacleArray
{
	public string groupname;
	public GameObject[] prefabs;
}
