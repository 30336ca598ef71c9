/*
 * Drives the in-game HUD: lives as a row of hearts, scent count, bone count and distance, all read
 * from the LevelScoreData the manager holds when the menu is enabled. OnEnable resets the labels
 * and hearts, subscribes to the score events and the manager's game-ready event, shows bones or
 * distance by game mode, then pulls every value once through UpdateHUD; OnDisable unsubscribes and
 * drops the data reference. Hearts start active but invisible, fade and slide in on game ready,
 * and each lives update animates out the heart at the index equal to the new life count.
 */
using Holoville.HOTween;
using UnityEngine;



namespace zenrara.menus
{	
	public class GameMenu : MonoBehaviour
	{
		[SerializeField] private GameObject
			_lives;
		[SerializeField] private GameObject
			_scents;
		[SerializeField] private GameObject
			_bones;
		[SerializeField] private GameObject
			_distance;
		[SerializeField] private float
			_iconTweenSize;
		[SerializeField] private float
			_iconTweenDelay;
		[SerializeField] private float
			_iconTweenInDuration;
		[SerializeField] private float
			_iconTweenOutDuration;
		[SerializeField] private EaseType
			_iconTweenInEase;
		[SerializeField] private EaseType
			_iconTweenOutEase;
		[SerializeField] private float
			_tweenDelay;
		[SerializeField] private float
			_tweenDuration;

		private ZenraRaManager
			_uiManager;
		/// <summary>
		/// The grid's child list is cached once in Awake, so hearts added later are not part of the
		/// loops below.
		/// </summary>
		private UIGrid
			_livesGrid;
		private BetterList<Transform>
			_heartList;
		private UILabel
			_scentsLabel;
		private UILabel
			_bonesLabel;
		private UILabel
			_distanceLabel;
		private UI2DSprite
			_scentsIcon;
		private UI2DSprite
			_bonesIcon;
		
		private LevelScoreData
			_levelScoreData;

		private float
			_heartYPos;

		private void Awake()
		{
			_uiManager = ZenraRaManager.Instance;
			_livesGrid = _lives.GetComponent<UIGrid>();
			_heartList = _livesGrid.GetChildList();
			
			// Each of the scents, bones and distance objects needs a child named "Label"; scents
			// and bones also need one named "Icon".
			_scentsLabel = _scents.transform.FindChild("Label").GetComponent<UILabel>();
			_bonesLabel = _bones.transform.FindChild("Label").GetComponent<UILabel>();
			_distanceLabel = _distance.transform.FindChild("Label").GetComponent<UILabel>();
			_scentsIcon = _scents.transform.FindChild("Icon").GetComponent<UI2DSprite>();
			_bonesIcon = _bones.transform.FindChild("Icon").GetComponent<UI2DSprite>();
		}

		private void OnEnable()
		{
			_levelScoreData = _uiManager.LevelScoreData;

			// Returning here also skips every subscription, which is why OnDisable returns early
			// on the same null.
			if(_levelScoreData == null){
				Debug.Log("♦ (GameMenu) LevelScoreData is null.");
				return;
			}

			Debug.Log("♦ (GameMenu) LevelScoreData.Lives: " + _levelScoreData.Lives);

			// Lives are hidden for level IDs 0 and 1, unless the loaded scene's name contains
			// "endless".
			if(Globals.levelID <= 1 && Application.loadedLevelName.IndexOf("endless") == -1){
				_lives.SetActive(false);
			}else{
				_lives.SetActive(true);
			}

			ResetUI();

			_levelScoreData.HUDUpdatedEvent += UpdateHUD;
			_levelScoreData.LivesUpdatedEvent += OnLivesUpdate;
			_levelScoreData.DistanceUpdatedEvent += OnDistanceUpdated;
			_levelScoreData.BonesUpdatedEvent += OnBonesUpdated;
			_levelScoreData.ScentUpdatedEvent += OnScentUpdated;

			_uiManager.GameReadyEvent += OnGameReady;

			// Game modes other than these two leave bones and distance in whatever state they were
			// already in.
			switch(_levelScoreData.gameMode)
			{
				case Globals.GameMode.wolfout:
					NGUITools.SetActive(_bones, false);
					NGUITools.SetActive(_distance, true);
					break;
				case Globals.GameMode.story:
					NGUITools.SetActive(_bones, true);
					NGUITools.SetActive(_distance, false);
					break;
			}

			UpdateHUD();
		}

		private void OnDisable()
		{
			if(_levelScoreData == null)
				return;

			_levelScoreData.HUDUpdatedEvent -= UpdateHUD;
			_levelScoreData.LivesUpdatedEvent -= OnLivesUpdate;
			_levelScoreData.DistanceUpdatedEvent -= OnDistanceUpdated;
			_levelScoreData.BonesUpdatedEvent -= OnBonesUpdated;
			_levelScoreData.ScentUpdatedEvent -= OnScentUpdated;
			
			_levelScoreData = null;

			_uiManager.GameReadyEvent -= OnGameReady;
		}

		//Reset the labels before displaying this panel
		private void ResetUI()
		{
			_distanceLabel.text = "0m";
			_scentsLabel.text = "0";
			_bonesLabel.text = "0/" + _levelScoreData.BonesTotal;

			ResetHearts();

		}

		//Turn on all hearts to alpha 1
		private void ResetHearts()
		{
			// This alpha of 1 is set back to 0 by UpdateHearts below, so hearts stay invisible
			// until TweenHeartIn fades them in.
			foreach(Transform heart in _heartList)
			{
				UI2DSprite heartSprite = heart.gameObject.GetComponent<UI2DSprite>();
				heartSprite.alpha = 1;
			}
			
			_livesGrid.Reposition();
			UpdateHearts(_levelScoreData.Lives);
		}

		private void TweenIcon(UI2DSprite icon)
		{
			Sequence mySequence = new Sequence();
			mySequence.AppendInterval(_iconTweenDelay);
			
			mySequence.Append(
				HOTween.To(icon.transform, _iconTweenInDuration, new TweenParms()
				          	.Prop("localScale", new Vector3(_iconTweenSize,_iconTweenSize))
				          	.Ease(_iconTweenInEase)
				          	));
			
			mySequence.Append(
				HOTween.To(icon.transform, _iconTweenOutDuration, new TweenParms()
				          	.Prop("localScale", new Vector3(1,1))
				          	.Ease(_iconTweenOutEase)
				          	));
			
			mySequence.Play();
		}

		//Turn on an appropriate amount of hearts
		private void UpdateHearts(int numLives)
		{
			// With 5 hearts and numLives 3, hearts 0 to 2 are active and 3 to 4 inactive; all get
			// scale 1 and alpha 0.
			for(int i = 0; i < _heartList.size; i++)
			{
				GameObject heart = _livesGrid.GetChild(i).gameObject;
				heart.transform.localScale = Vector3.one;
				
				heart.GetComponent<UI2DSprite>().alpha = 0;
				if(i < numLives)
				{
					heart.SetActive(true);
				}
				else
				{
					heart.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Only active hearts animate, each 0.15 s after the one before it: with a _tweenDelay of
		/// 0.5, heart 2 starts at 0.8 s. Each heart fades in over 60% of _tweenDuration while
		/// sliding in from 200 units to the right of its grid position, then pops to scale 2 and
		/// settles back to 1.
		/// </summary>
		private void TweenHeartIn()
		{
			for(int i = 0; i < _heartList.size; i++)
			{
				GameObject heart = _livesGrid.GetChild(i).gameObject;
				
				if(heart.activeInHierarchy)
				{
					float tweenDelay = _tweenDelay + 0.15f * i;
					UI2DSprite mySprite = heart.GetComponent<UI2DSprite>();
					mySprite.alpha = 0;
					HOTween.To(mySprite, _tweenDuration * 0.6f, new TweenParms().Delay(tweenDelay)
					           .Prop("alpha", 1f)
					           .Ease(EaseType.EaseInQuad));

					int offsetX = 200;

					Vector3 startPos = new Vector3(heart.transform.localPosition.x + offsetX, heart.transform.localPosition.y);
					Vector3 endPos = new Vector3(heart.transform.localPosition.x, heart.transform.localPosition.y);

					heart.transform.localPosition = startPos;
					
					Sequence mySequence = new Sequence();
					mySequence.AppendInterval(tweenDelay);
					
					mySequence.Append(
						HOTween.To(heart.transform, _tweenDuration, new TweenParms()
						           	.Prop("localPosition", endPos)
						           	.Ease(EaseType.EaseInCubic)
						           	))
						.AppendInterval(0.05f)
						.Append(
						HOTween.To(heart.transform, 0.05f, new TweenParms()
						           	.Prop("localScale", new Vector3(2, 2))
						           	.Ease(EaseType.EaseInSine)
						           	))
						.AppendInterval(0.1f)
						.Append(
						HOTween.To(heart.transform, 0.2f, new TweenParms()
						           	.Prop("localScale", new Vector3(1, 1))
						           	.Ease(EaseType.EaseOutSine)));
					
					mySequence.Play();
				}
			}
		}

		/// <summary>
		/// Timeline from the call: at 0.2 s the heart pops to scale 2 over 0.05 s, holds 0.1 s,
		/// then shrinks to 0.2 over 0.4 s from 0.35 s. From 0.5 s it also drops 100 units and fades
		/// to alpha 0 over 0.4 s, after which it is deactivated.
		/// </summary>
		private void TweenHeartOut(UI2DSprite heart)
		{
			Vector3 endPos = heart.transform.localPosition;
			endPos.y -= 100;

			float scaleUpOffset = 0.2f;

			float delay = scaleUpOffset + 0.3f;
			float duration = 0.4f;

			Sequence mySequence = new Sequence();
			mySequence.AppendInterval(scaleUpOffset);
			
			mySequence.Append(
				HOTween.To(heart.gameObject.transform, 0.05f, new TweenParms()
				           .Prop("localScale", new Vector3(2, 2))
				           .Ease(EaseType.EaseInSine)
				           ))
				.AppendInterval(0.1f)
				.Append(
				HOTween.To(heart.gameObject.transform, duration, new TweenParms()
					.Prop("localScale", new Vector3(0.2f, 0.2f))
			           .Ease(EaseType.EaseOutSine)));
			mySequence.Play();

			HOTween.To(heart.gameObject.transform, duration, new TweenParms()
					.Delay(delay)
					.Prop("localPosition", endPos)
			           .Ease(EaseType.EaseOutQuad));

			HOTween.To(heart, duration, new TweenParms()
					.Delay(delay)
					.Prop("alpha", 0f)
			           .Ease(EaseType.EaseOutQuad)
					.Delay(delay)
					.OnComplete(delegate() {
						heart.gameObject.SetActive(false);
					}));

		}

		private void OnGameReady()
		{
			TweenHeartIn();
		}

		/// <summary>
		/// Wolfout refreshes only scents, story refreshes scents and bones, and any other mode
		/// refreshes neither; lives and distance are refreshed in every mode.
		/// </summary>
		private void UpdateHUD()
		{
			OnLivesUpdate();
			OnDistanceUpdated();

			switch(_levelScoreData.gameMode)
			{
				case Globals.GameMode.wolfout:
					OnScentUpdated();
					break;
				case Globals.GameMode.story:
					OnScentUpdated();
					OnBonesUpdated();
					break;
			}
		}

		private void OnLivesUpdate()
		{
			// The heart at index Lives is the first one past the remaining lives: with Lives
			// dropping from 3 to 2, heart 2, the third, animates out. When no child exists at that
			// index, nothing animates.
			Transform child = _livesGrid.GetChild(_levelScoreData.Lives);

			if(child){
				UI2DSprite heart = child.gameObject.GetComponent<UI2DSprite>();
				TweenHeartOut(heart);
			}
		}

		private void OnDistanceUpdated()
		{
			_distanceLabel.text = _levelScoreData.Distance.ToString() + "m";
		}

		private void OnScentUpdated()
		{
			// Each update also pulses the icon to _iconTweenSize and back to 1, after
			// _iconTweenDelay.
			_scentsLabel.text = _levelScoreData.ScentsCollected.ToString();
			TweenIcon(_scentsIcon);
		}

		private void OnBonesUpdated()
		{
			_bonesLabel.text = _levelScoreData.BonesCollected.ToString() + "/" + _levelScoreData.BonesTotal.ToString();
			TweenIcon(_bonesIcon);
		}
	}
}
