/*
 * Keeps the most recently awakened instance as a global access point. It holds a mute flag and a
 * base volume, applies them to this object's AudioSource, and stores the mute state in
 * PlayerPrefs.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

    static AudioManager _instance;

    public static AudioManager Instance
    {
 	    get { return _instance; }
    }

	public void Awake()
	{
		_instance = this;
	}

    public virtual void OnDestroy()
	{
		_instance = null;
	}

	public void OnApplicationQuit()
	{
		_instance = null;
	}

    public void SetMute(bool state)
    {
        mute = state;
    }

    public float masterSoundVolume = 1f;

    private bool _mute = false;
    public bool mute
    {
        get { return this._mute; }
        set 
        {
            // Equal values are skipped only when the preference key already exists; without the
            // key, even an unchanged value writes it and sets the volume.
            if (_mute == value  && PlayerPrefs.HasKey("AudioManager.on"))
            {
                return;
            }
            this._mute = value; 
            PlayerPrefs.SetInt("AudioManager.on",  value? 1: 0);
            audio.volume = value ? 0 : standardVolume;
        }
    }

    private float _standardVolume = 1f;

    public float standardVolume
    {
        get { return this._standardVolume; }
        set { this._standardVolume = Mathf.Clamp01(value); }
    }
}
