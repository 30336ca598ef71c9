/*
 * Fetches the leaderboard through the EvreNex manager and fills the grid's existing rows with the
 * results. OnEnable hides the list, starts a spinning loader, subscribes to the scores event and
 * requests scores; OnScoresRecieved stops the loader, shows the list, writes names and scores into
 * the first rows and hides the rest. No rows are created: the grid must already hold one child per
 * displayed entry.
 */
using UnityEngine;
using wellevio.evledex;
using System.Collections.Generic;
using GAPI;
using Holoville.HOTween;


namespace zenrara.menus
{	
	public class Leaderboard : MonoBehaviour
	{
		[SerializeField] private UIScrollView
			_scrollView;
		[SerializeField] private UIGrid
			_grid;
		[SerializeField] private UI2DSprite
			_loaderSprite;

		private P3EVLEDEXEvreNexManager
			_evrenexManager;
		/// <summary>
		/// Kept so HideLoader can kill the endless rotation once scores arrive.
		/// </summary>
		private Tweener
			_rotationTween;

		private void Awake()
		{
			_evrenexManager = P3EVLEDEXEvreNexManager.Instance;
		}

		private void OnEnable()
		{
			_scrollView.gameObject.SetActive(false);
			_scrollView.ResetPosition();
			ShowLoader();
			_evrenexManager.ScoresRecievedEvent += OnScoresRecieved;
			_evrenexManager.GetScores();
			achievements.AchievementManager.Instance.AddValue("complete-10-level", 11);
			achievements.AchievementManager.Instance.AddValue("complete-10-level", 13);
		}

		private void OnDisable()
		{	
			_evrenexManager.ScoresRecievedEvent -= OnScoresRecieved;
		}

		private void ShowLoader()
		{
			if(_loaderSprite != null){
				_loaderSprite.gameObject.SetActive(true);
				// Loops(-1) repeats forever, and the relative flag adds 360 degrees of z rotation
				// every 0.7 s. The loader also fades in from alpha 0 over 0.3 s.
				_rotationTween = HOTween.To(_loaderSprite.transform, 0.7f,
				           new TweenParms()
				           .Loops(-1)
				           .Prop ("localRotation", new Vector3(1,1,360), true)
				           .Ease(EaseType.Linear)
				           );
				HOTween.From(_loaderSprite, 0.3f, new TweenParms().Prop("alpha", 0f));
			}
		}

		private void HideLoader()
		{
			if(_loaderSprite != null){
				// Fades to half alpha over 0.2 s, then kills the rotation and hides the sprite.
				HOTween.To(_loaderSprite, 0.2f,
				           new TweenParms()
				           .Prop ("alpha", 0.5f)
				           .OnComplete( 
				           	delegate(){
				           		_rotationTween.Kill();
				           		_loaderSprite.gameObject.SetActive(false);
				           	}
				           ));
			}
		}

		private void OnScoresRecieved(List<HighscoresEntry> highscoreList)
		{	
			HideLoader();
			_scrollView.gameObject.SetActive(true);
			// The count is capped by the number of rows: 15 scores with 10 rows fill only rows 0
			// to 9.
			int currRecord = highscoreList.Count;
			int listSize = _grid.GetChildList().size;
			
			//Only show however many the score list has if there are more children
			if(currRecord > listSize)
				currRecord = listSize;
			
			for(int i = 0; i < currRecord; i++)
			{
				Transform child = _grid.GetChild(i);
				HighscoresEntry currentEntry = highscoreList[i];
				
				// Each row needs children named "Label - name" and "Label - score".
				Transform txtName = child.FindChild("Label - name");
				Transform txtScore = child.FindChild("Label - score");
				
				UILabel lblName = txtName.GetComponent<UILabel>();
				UILabel lblScore = txtScore.GetComponent<UILabel>();
				
				lblName.text = currentEntry.displayName;
				lblScore.text = currentEntry.highscore.ToString();
				
				// Rows are switched back on here, so rows hidden by an earlier, shorter list show
				// again.
				child.gameObject.SetActive(true);
			}
			
			//Hide the remaining backings, start it at the end of the list and decrement
			if(currRecord < listSize)
			{
				// With 3 scores and 10 rows, rows 9 down to 3 are hidden; a child named "Spacer"
				// in that range stays active.
				for(int i = listSize - 1; i >= currRecord; i--)
				{
					Transform child = _grid.GetChild(i);
					
					if(child.gameObject != null && child.gameObject.name != "Spacer")
						child.gameObject.SetActive(false);
				}
			}
		}
	}
}
