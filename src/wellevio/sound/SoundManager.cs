using UnityEngine;

using Holoville.HOTween.Core;
using Holoville.HOTween;

namespace wellevio.sound
{
	/// <summary>
	/// Persistent singleton with pooled SFX channels and one music channel; the mute state is
	/// stored in PlayerPrefs under "IsMute".
	/// </summary>
	public class SoundManager : MonoBehaviour
	{
		public enum SoundType
		{
			SFX,
			
			Music
		}
	
		[SerializeField]
		private bool _isMute;
		
		[SerializeField]
		private bool _isMuteSFX;
		
		[SerializeField]
		private bool _isMuteMusic;
		
		[SerializeField]
		private int _numberOfSFX = 5;		// the number of sfx that can play at a time
		
		/// <summary>
		/// Music methods use only index 0, so they assume this stays 1.
		/// </summary>
		private int _numberOfMusic = 1;		// the number of music that can play at a time
		
		private AudioSource[] _channelsSFX;
		private AudioSource[] _channelsMusic;
		
		private static SoundManager _instance;		
	
		#region Delegates
		public delegate void MuteAllHandler(bool isMute);
		
		public event MuteAllHandler MuteAllEvent;
		
		public delegate void MuteMusicHandler(bool isMute);
		
		public event MuteMusicHandler MuteMusicEvent;
		
		public delegate void MuteSFXHandler(bool isMute);
		
		public event MuteSFXHandler MuteSFXEvent;
		#endregion
	
		#region Properties
		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="wellevio.sound.SoundManager"/> is mute.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is mute; otherwise, <c>false</c>.
		/// </value>
		public bool IsMute
		{
			get{ return _isMute;}
			// Muting all forces SFX and music mute on, but unmuting leaves them as they are, so
			// callers must clear them; only IsMute is saved.
			private set { 
			
				_isMute = value;
				
				// Set the other flags accordingly
				if(value)
				{
					_isMuteSFX = value;
					_isMuteMusic = value;
				}
				
				PlayerPrefs.SetInt("IsMute", System.Convert.ToInt32(value)); 
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether the sound effects of this <see cref="wellevio.sound.SoundManager"/> are mute.
		/// </summary>
		/// <value>
		/// <c>true</c> if the sound effects are mute; otherwise, <c>false</c>.
		/// </value>
		public bool IsMuteSFX
		{
			get{ return _isMuteSFX;}
			private set { 
			
				_isMuteSFX = value;
				
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether the music of this <see cref="wellevio.sound.SoundManager"/> is mute.
		/// </summary>
		/// <value>
		/// <c>true</c> if the music is mute; otherwise, <c>false</c>.
		/// </value>
		public bool IsMuteMusic
		{
			get{ return _isMuteMusic;}
			private set { 
			
				_isMuteMusic = value;
				
			}
		}
		/// <summary>
		/// Gets the instance of SoundManager
		/// </summary>
		public static SoundManager Instance
		{ 	
			get
			{	
				// Falls back to a scene search for a manager whose Awake has not run yet, and
				// keeps it across scene loads.
				if(_instance == null)
				{	
					_instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
			
					// Check to see if it's a valid instance
					if(_instance != null)
						GameObject.DontDestroyOnLoad(_instance.gameObject);
					else
						Debug.LogWarning("(SoundManager) Cound not find the SoundManager GameObject.");			
				}
		
				return _instance;
			}
		}
		#endregion
		#region Unity Methods
	
		/// <summary>
		/// If a sound manager already exists it will destroy the one placed in the scene, else keeps this instance
		/// </summary>
		void Awake()
		{	
			// The first manager to wake is kept; any later one destroys its own GameObject, but
			// still runs the PlayerPrefs read below.
			if(_instance == null)
			{	
				_instance = this; // Set the instance
				GameObject.DontDestroyOnLoad(this);
			}
			else
				if(this != _instance)
					GameObject.Destroy(gameObject);
			
			// A missing key reads as 0, so the default is unmuted; this sets the flags only and
			// does not change channel volumes.
			IsMute = System.Convert.ToBoolean(PlayerPrefs.GetInt("IsMute"));
		}
		
		// Use this for initialization
		void Start ()
		{
		
		}
	
		// Update is called once per frame
		void Update ()
		{	
		}
		#endregion
		#region Public Methods
		/// <summary>
		/// Initialises the sfx and music channels.
		/// </summary>
		public void Init()
		{			
			// Lazy and idempotent; the channel count is fixed when this first runs, so changing
			// _numberOfSFX later has no effect.
			if(_channelsSFX == null) 
			{	
				_channelsSFX = new AudioSource[_numberOfSFX];
				
				for(int i = 0; i < _numberOfSFX; i++)
				{	
					_channelsSFX[i] = new GameObject("SFX Channel " + (i + 1), typeof(AudioSource)).audio;
					
					// Parent the channels under the root gameObject
					_channelsSFX[i].transform.parent = this.transform;
				}
			}
			
			if(_channelsMusic == null) 
			{	
				_channelsMusic = new AudioSource[_numberOfMusic];
				
				for(int i = 0; i < _numberOfMusic; i++)
				{	
					_channelsMusic[i] = new GameObject("Music Channel " + (i + 1), typeof(AudioSource)).audio;
					
					// Parent the channels under the root gameObject
					_channelsMusic[i].transform.parent = this.transform;
				}
			}
		}
		
		/// <summary>
		/// Plays the sound
		/// </summary>
		/// <param name='clip'>
		/// Clip.
		/// </param>
		/// <param name='soundType'>
		/// Type.
		/// </param>
		public void PlaySound(AudioClip clip, SoundType soundType = SoundType.SFX, float volume = 1f, float fadeIn = 0, float delay = 0, bool loop = false, bool multiInstance = false)
		{	
			// Each kind starts silent while its own mute is on.
			if(soundType == SoundType.Music ? _isMuteMusic : _isMuteSFX)
			volume = 0f;
				
			if( _channelsMusic == null || _channelsSFX == null ) {
				Init();
			}
				
			switch(soundType)
			{
				// Music can only play one at a time
				case SoundType.Music:
				
					// Check if the song is already playing
					foreach(AudioSource channel in _channelsMusic)
					{
						// Asking again for a clip already loaded on a music channel does nothing,
						// which keeps a track from restarting.
						if(channel.clip == clip)
						{
							return;
						}
					}
					
					AudioClip oldSound = _channelsMusic[0].clip;
					
					// A cross-fade happens only when a track is already loaded and fadeIn is above
					// zero; otherwise the channel is stopped and the new track starts on it.
					if( oldSound != null && fadeIn > 0 ) {
						CrossFadeMusic(oldSound, clip, fadeIn, volume);	
					}
					else {
						_channelsMusic[0].Stop();
						
						// Music always loops here, whatever the loop argument says.
						PlayAudioClip(_channelsMusic, clip, volume, fadeIn, delay, true);	
					}
					
				break;
			
				// Play sound effect
				case SoundType.SFX:
					// When every SFX channel is busy, the sound is dropped.
					PlayAudioClip(_channelsSFX, clip, volume, fadeIn, delay,false, false);
				break;
			}
			
			return;
		}
		
		public void StopSound(AudioClip clip, float fadeOut = 0)
		{
			Init();
			
			foreach(AudioSource channel in _channelsMusic)
			{
				if(channel.clip == clip)
				{
					// Only fade out if the music isn't mute - other it conflicts when setting volumn 
					if(!IsMuteMusic && fadeOut > 0) {
						Holoville.HOTween.HOTween.To (channel, fadeOut, new TweenParms().NewProp("volume", 0f)
							.Ease(EaseType.EaseOutCubic)
							.OnComplete(StopChannel, channel)
						);
					}
					else {
						// The clip is cleared, as StopChannel does, so the track can be asked for again.
						channel.clip = null;
						channel.Stop();
					}
				}
			}
			
			foreach(AudioSource channel in _channelsSFX)
			{
				if(channel.clip == clip)
				{
					// Only fade out if the music isn't mute - other it conflicts when setting volumn 
					if(!_isMuteSFX && fadeOut > 0) {
						// The SFX fade goes down to 0.5 rather than 0 before the channel stops.
						Holoville.HOTween.HOTween.To (channel, fadeOut, new TweenParms().NewProp("volume", 0.5f)
							.Ease(EaseType.EaseOutCubic)
							.OnComplete(StopChannel, channel)
						);
					}
					else {
						channel.Stop();
					}
				}
			}
		}
		
		/// <summary>
		/// The tween runs even with a zero duration; the clip is cleared on completion, so
		/// PlaySound can start the same track again.
		/// </summary>
		public void StopMusic(float fadeOut = 0) {
		
			Init();
			
			AudioSource musicChannel = _channelsMusic[0];
			Holoville.HOTween.HOTween.To (musicChannel, fadeOut, new TweenParms().NewProp("volume", 0f)
				.Ease(EaseType.EaseOutCubic)
				.OnComplete(StopChannel, musicChannel)
			);
		}
		
		public void CrossFadeMusic(AudioClip oldSound, AudioClip newSound, float duration, float volume)
		{
			AudioSource musicChannel = _channelsMusic[0];
			
			// Fades the old track out over the full duration, then fades the new one in over the
			// same time, so the cross-fade takes twice as long.
			Holoville.HOTween.HOTween.To (musicChannel, duration, new TweenParms().NewProp("volume", 0f)
				.Ease(EaseType.EaseOutCubic)
				.OnComplete( () =>
					{
						musicChannel.Stop();
								
						musicChannel.clip 		= newSound;
						musicChannel.loop		= true;
						musicChannel.volume 	= 0f;
						musicChannel.Play();
								
						Holoville.HOTween.HOTween.To(musicChannel, duration, new TweenParms().NewProp("volume", volume).Ease(EaseType.EaseOutCubic));
					})				
			);
		}
		
		/// <summary>
		/// Mutes all sound effects and music.
		/// </summary>
		public void ToggleMuteAll()
		{
			// Turning all mute off also unmutes SFX and music, because their flags follow IsMute
			// here.
			IsMute = !IsMute;
			
			MuteSFX(IsMute);
			MuteMusic(IsMute);
			
			// The global listener volume is set as well, which silences one-shots on any
			// AudioSource.
			AudioListener.volume = IsMute ? 0f : 1f;
			
			// Check if anything is subscribed
			if(MuteAllEvent != null) {
			
				// Call Mute all event
				MuteAllEvent(IsMute);
			}		
		}
		
		/// <summary>
		/// Mutes all sound effects.
		/// </summary>
		public void ToggleMuteSFX()
		{
			// The per-type mute is not saved; CheckMuteStatus brings IsMute, which is, in line with it.
			_isMuteSFX = !_isMuteSFX;
			
			MuteSFX(_isMuteSFX);
					
			// Check if anything is subscribed
			if(MuteSFXEvent != null) {
			
				// Call Mute sfx event
				MuteSFXEvent(_isMuteSFX);
			}		
			
			CheckMuteStatus();
		}
		
		/// <summary>
		/// Mutes all music.
		/// </summary>
		public void ToggleMuteMusic()
		{	
			_isMuteMusic = !_isMuteMusic;
			
			MuteMusic(_isMuteMusic);
						
			// Check if anything is subscribed
			if(MuteMusicEvent != null) {
			
				// Call Mute music event
				MuteMusicEvent(_isMuteMusic);
			}		
			
			CheckMuteStatus();
		}
		#endregion
		#region Private Methods
		
		private void PlayAudioClip(AudioSource[] channels, AudioClip clip, float volume = 1f, float fadeIn = 0, float delay = 0, bool loop = false, bool multiInstance = false)
		{						
			foreach(AudioSource channel in channels)
			{
				if(!channel.isPlaying)
				{
					channel.clip 	= clip;
					channel.loop 	= loop;
			
					// While its kind is muted, a sound starts silent.
					if(channels == _channelsMusic ? _isMuteMusic : _isMuteSFX)
					volume = 0f;
					
					if(fadeIn > 0 || delay > 0) 
					{
						channel.volume 	= 0f;
					
						Holoville.HOTween.HOTween.To(channel, fadeIn, new TweenParms().Delay(delay).NewProp("volume", volume).Ease(EaseType.EaseInCubic));
					}
					else
					{	
						channel.volume 	= volume;			
					}
					
					if(!multiInstance) {
						// The delay is in seconds, as the tween's Delay that holds back the fade.
						channel.PlayDelayed(delay);
					}
					else {
						channel.PlayOneShot(clip);
					}
				
					break;
				}
			}
		}

		private void MuteSFX(bool isMute)
		{	
			Init();
			
			_isMuteSFX = isMute;
			
			float volume = !_isMuteSFX ? 1f : 0f;
		
			// This resets any per-sound volume to 1.
			for(int i = 0; i < _numberOfSFX; i++)
			{
				_channelsSFX[i].volume = volume;
					
			}
		}
		
		private void MuteMusic(bool isMute)
		{		
			Init();
			
			_isMuteMusic = isMute;
			
			float volume = !_isMuteMusic ? 1f : 0f;
		
			for(int i = 0; i < _numberOfMusic; i++)
			{
				_channelsMusic[i].volume = volume;
			}
		}
		
		/// <summary>
		/// Keeps IsMute, and the listener volume that follows it, consistent with the two per-type flags.
		/// </summary>
		void CheckMuteStatus()
		{	
			if(IsMute)
			{
				// If the sound is mute, but no music or sfx are mute, set IsMute to false
				if(!_isMuteMusic || !_isMuteSFX)
				{
					IsMute = false;
					
				}
			}
			else
			{
				// If the sound isn't mute and the music and sfx are mute then mute the sound
				if(_isMuteMusic && _isMuteSFX)
				{
					IsMute = true;
				
				}
			}
			
			AudioListener.volume = IsMute ? 0f : 1f;
			
			// Check if anything is subscribed
			if(MuteAllEvent != null) {
			
				// Call Mute all event
				MuteAllEvent(IsMute);
			}
		}
		#endregion
		#region TweenCallbacks
		
		private void StopChannel(TweenEvent tweenEvent) {
			AudioSource channel = ((object[])tweenEvent.parms)[0] as AudioSource;
			
			// Clearing the clip lets PlaySound's "already playing" check accept the same track
			// again.
			channel.clip = null;
			channel.Stop();
		}
		#endregion
	}
}
