/*
 * Loads the gameplay scene that matches the global mode flags and then destroys its own object.
 * Story mode picks a scene by level ID, for example ID 12 loads "TX_2". Otherwise endless loads,
 * unless the MVP flag sends an unfinished tutorial first.
 */
using UnityEngine;
using zenrara;

public class GameSceneForwarder : MonoBehaviour
{
	private void Start()
	{
		if(Globals.gameMode == Globals.GameMode.story)
		{
			if(Globals.levelID < 11)
			{
				Application.LoadLevel("storymode_level" + Globals.levelID);
			}
			else
			{
				Application.LoadLevel("TX_" + (Globals.levelID-10));
			}
		}
		else
		{
			if(DebugBools.isMVP)
			{
				if(Globals.tutorialFinished)
				{
					Application.LoadLevel("game_endless");
				}
				else
				{
					Globals.isTutorial = true;
					Application.LoadLevel("storymode_tutorial");
				}
			}
			else
			{
				Application.LoadLevel("game_endless");
			}
		}
		Destroy(gameObject);
	}
}
