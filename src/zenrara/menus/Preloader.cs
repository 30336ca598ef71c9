/*
 * Shows a progress bar while another scene loads in the background, then hands over to it. Start
 * begins a coroutine that waits 1 s and starts the load with activation held back. Update copies
 * the load progress to the slider until it reaches 0.9 or finishes. It then fills the bar, pauses,
 * fades the panel out, and only then lets the new scene activate.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween.Core;
using Holoville.HOTween;

namespace zenrara.menus
{
public class Preloader : MonoBehaviour
	{
		public delegate void LoadedOBBsSuccessful();
		
		[SerializeField]
		private UISlider _slider;
		[SerializeField]
		private string _levelName = "menu_background";
		
		private AsyncOperation _levelAsyncOperation = null;
		private bool _loadingComplete = false;
	    
		void Awake ()
		{
			
		}
		
		// Use this for initialization
		void Start ()
		{
			_slider.value = 0;
			this.StartLoadingGame();
		}

		void StartLoadingGame()
		{
				this.StartCoroutine("LoadPro");
		}
		
		// Update is called once per frame
		void Update ()
		{
			if(!_loadingComplete && _levelAsyncOperation != null)
			{
				// While activation is held back, Unity stops progress at 0.9, so this threshold is
				// what marks the load as finished.
				if(_levelAsyncOperation.isDone || _levelAsyncOperation.progress >= 0.9f)
			    {
					Debug.Log ("♦ (Preloader) Loading Complete.");
					this.StartCoroutine(this.ActivateScene());
			    }
			    else
			    {
					Debug.Log ("♦ (Preloader) Loading Progress=" + _levelAsyncOperation.progress);
					_slider.value = _levelAsyncOperation.progress;
			    }
			}
		}
	    
		IEnumerator LoadPro()
		{
			yield return new WaitForSeconds(1);
			Debug.LogWarning("ASYNC LOAD STARTED - DO NOT EXIT PLAY MODE UNTIL SCENE LOADS... UNITY WILL CRASH");
			_levelAsyncOperation = Application.LoadLevelAsync(_levelName);
			_levelAsyncOperation.allowSceneActivation = false;
			Debug.Log ("♦ (Preloader) Start Loading.");
			yield return _levelAsyncOperation;
		}
	    
		IEnumerator ActivateScene()
		{
			// This is set before the first yield and so takes effect at once inside
			// StartCoroutine, which stops Update from starting this coroutine a second time.
			_loadingComplete = true;
			
			float pauseTime = 0.4f;
			HOTween.To(_slider, pauseTime, new TweenParms()
					.Prop("value", 1f)
			);

			// The bar fills in 0.4 s and the wait is 1.0 s, so it sits full for about 0.6 s before
			// the fade.
			yield return new WaitForSeconds(pauseTime * 2.5f); //slight delay so user knows we're near 100%
			
			this.FadeOut();
		}

		void FadeOut()
		{
			// The fade needs a UIPanel on this same object.
			UIPanel panel = this.gameObject.GetComponent<UIPanel>();
			HOTween.To(panel, 0.3f, new TweenParms()
					.Prop("alpha", 0f)
					.Ease(EaseType.EaseOutSine)
					.OnComplete(this.StartNewSceen)
			);
		}

		void StartNewSceen()
		{
			if(_levelAsyncOperation != null)
			{
				Debug.Log ("♦ (Preloader) Scene Activated.");
				_levelAsyncOperation.allowSceneActivation = true;
			}
		}
	}
}
