/*
 * Keeps a mute button in step with one of the SoundManager's mute flags, and lets the player
 * change that flag. Awake caches the manager. Start shows the current flag and subscribes to the
 * manager's events. A click toggles the flag at once, while Press and Release together read a
 * horizontal drag. ToggleButtonState swaps between the two sprites.
 */
using UnityEngine;

namespace wellevio.sound
{
	public class BtnMute : MonoBehaviour
	{
		public enum MuteType
		{
			MUTE_ALL,
			MUTE_MUSIC,
			MUTE_SFX,
		}
		
		/// <summary>
		/// Set in the inspector; it picks which flag is shown and which toggle OnClick and Release
		/// call.
		/// </summary>
		public MuteType muteType;
		
		[SerializeField]
		private GameObject _muteOnSprite;
		
		[SerializeField]
		private GameObject _muteOffSprite;
		
		private SoundManager _soundManger;
	
		/// <summary>
		/// Pointer x in screen pixels, taken by Press and compared by Release.
		/// </summary>
		private float mouseX;
			
		#region Unity Methods
	
		private void Awake()
		{	
			_soundManger = SoundManager.Instance;
		}

		/// <summary>
		/// Subscribes in Start, after Awake has cached the SoundManager; every type also listens to
		/// mute-all, since that changes music and SFX as well, and then shows its own flag.
		/// </summary>
		private void Start()
		{	
			switch(muteType)
			{
				case MuteType.MUTE_ALL:
					ToggleButtonState(_soundManger.IsMute);
					break;
				case MuteType.MUTE_MUSIC:
					ToggleButtonState(_soundManger.IsMuteMusic);
					_soundManger.MuteMusicEvent += new SoundManager.MuteMusicHandler(ToggleButtonState);
					break;
				case MuteType.MUTE_SFX:
					ToggleButtonState(_soundManger.IsMuteSFX);
					_soundManger.MuteSFXEvent += new SoundManager.MuteSFXHandler(ToggleButtonState);
					break;
			}
			
			// CheckMuteStatus also raises MuteAllEvent after a single-kind toggle, carrying
			// IsMute. With music muted and SFX not, that value is false, so music and SFX buttons
			// read their own flag instead.
			_soundManger.MuteAllEvent += new SoundManager.MuteAllHandler((isMute) => ToggleButtonState(
				muteType == MuteType.MUTE_MUSIC ? _soundManger.IsMuteMusic : muteType == MuteType.MUTE_SFX ? _soundManger.IsMuteSFX : isMute));
		}
		
		#endregion
		#region Button methods
		
		private void OnClick()
		{
			switch(muteType)
			{
				case MuteType.MUTE_ALL:
					_soundManger.ToggleMuteAll();
					break;
				case MuteType.MUTE_MUSIC:
					_soundManger.ToggleMuteMusic();
					break;
				case MuteType.MUTE_SFX:
					_soundManger.ToggleMuteSFX();
					break;
			}
		}
		
		public void Press() {
		
			mouseX = Input.mousePosition.x;
		}
		
		/// <summary>
		/// A drag to the right mutes and a drag to the left unmutes. Example: Press at x 100 while
		/// unmuted, then a release at 160 mutes, while a release at 40 or 100 changes nothing.
		/// </summary>
		public void Release() {
		
			switch(muteType)
			{
				case MuteType.MUTE_ALL:
					if(!_soundManger.IsMute) {
						
						if( Input.mousePosition.x > mouseX ) {

							_soundManger.ToggleMuteAll();
							ToggleButtonState(_soundManger.IsMute);
						}
					}
					else {

						if( Input.mousePosition.x < mouseX) {
							
							_soundManger.ToggleMuteAll();
							ToggleButtonState(_soundManger.IsMute);
						}
					}
				break;
				
				case MuteType.MUTE_MUSIC:
					if(!_soundManger.IsMuteMusic) {
						
						if( Input.mousePosition.x > mouseX ){

							_soundManger.ToggleMuteMusic();
							ToggleButtonState(_soundManger.IsMuteMusic);
						}
					}
					else {

						if( Input.mousePosition.x < mouseX) {

							_soundManger.ToggleMuteMusic();
							ToggleButtonState(_soundManger.IsMuteMusic);
						}
					}
				break;
				
				case MuteType.MUTE_SFX:
					if(!_soundManger.IsMuteSFX) {
						
						if( Input.mousePosition.x > mouseX ) {
							
							_soundManger.ToggleMuteSFX();
							ToggleButtonState(_soundManger.IsMuteSFX);
						}
					}
					else {

						if( Input.mousePosition.x < mouseX ) {
						
							_soundManger.ToggleMuteSFX();
							ToggleButtonState(_soundManger.IsMuteSFX);
						}
					}
				break;		
			}
			
			// Reset so that a Release with no new Press compares against where the last one ended.
			mouseX = Input.mousePosition.x;
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Shows _muteOnSprite while unmuted and _muteOffSprite while muted, never both.
		/// </summary>
		private void ToggleButtonState(bool isMuted)
		{
			NGUITools.SetActive(_muteOnSprite, !isMuted );
			
			NGUITools.SetActive(_muteOffSprite, isMuted );
		}
		#endregion
	}
}
