using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pairs a lookup name with a clip for the library's inspector list.
/// </summary>
[System.Serializable]
public class AudioClipInfo
{  		// Tell the Unity editor that this is Serializable; ie can be set in the Inspector
	public string name;													// The name of this audio clip, used to look up the clip from the Dictionary.
	public AudioClip audioclip;											// The AudioClip.
}

[System.Serializable]
// Tell Unity thatthe AudioClipLibrary requires there to be an AudioSource component attached to the gameobject this AudioClipLibrary is attached to
[RequireComponent(typeof(AudioSource))]
public class AudioClipLibrary
{
	// Store a reference to the AudioSource used to play the Audioclips from the AudioClipLibrary
	public AudioSource audiosource;
	
	// If there are more than 0 audioclips in here, the first one in the array
	// will be played if Play() is called without specifying an AudioClip to play.
	public AudioClipInfo[] audioclips;
	
	/// <summary>
	/// Built lazily on first use; later edits to audioclips are not picked up once this exists.
	/// </summary>
	private Dictionary<string, AudioClip> audiodict;  	// A dictionary lets you look up data from a list very quickly.
		
	/// <summary>
	/// Make sure the dictionary is populated
	/// </summary>
	private void Initialise()
	{
		if(audiodict != null)																					// If the dictionary is populated
		{
			return;
		}
		
		audiodict = new Dictionary<string, AudioClip>();														// Create a new dictionary
		
		//populate dictionary
		foreach(AudioClipInfo clipinfo in audioclips)															// For each audio clip in the array
		{
			// Assigns by index, so a name that appears twice keeps its last clip.
			audiodict[clipinfo.name] = clipinfo.audioclip;														// Store the audioclip as a value in the dictionary, keyed with the audioclips name.
		}
	}
	
	/// <summary>
	/// Runs audiosource.PlayOneShot for a particular audioclip, identified by name.
	/// </summary>
	public void PlayOneShot(string clipname)
	{
		Initialise();																							// Make sure the dictionary is initialised
		
		if(!audiodict.ContainsKey(clipname))																	// If the dictionary does not contain an audio clip called "clipname"
		{
			Debug.LogError("The audiodictionary does not contain: "+clipname);									// Log an error
		}
		else
		{
			audiosource.PlayOneShot(audiodict[clipname]);														// Otherwise, play the audio clip keyed in with the name "clipname"
		}
	}
	
	/// <summary>
	/// Plays the specified audioclip.
	/// </summary>
	public void PlayOneShot(AudioClip clip)
	{
		Initialise();																							// Ensure the dictionary is initialised
		
		audiosource.PlayOneShot(clip);																			// Play the audio clip
	}
	
	/// <summary>
	/// Runs audiosource.Play for a particular audioclip, identified by name.
	/// </summary>
	public void Play(bool loop = false, string clipname = "")													// Have reasonable defaults here so that Play could be called without any arguments
	{			
		Initialise();		
		
		if(audiosource != null)																					// If the audio source exists (ie, is not null)
		{
			//Check if the clipname is in the dictionary and set the audio source's clip
			if(clipname != string.Empty && audiodict.ContainsKey(clipname))										// If clipname is not empty and it is a key in the audiodictionary
			{
				if(audiodict[clipname] == null)																	// If the audioclip keyed with clipname is null
				{
					Debug.LogError("The audioclip for "+clipname+" is missing! What are you Sam and Alex doing????"); // Log an error
					return;																						// Exit the method early
				}
				// Clips are compared by name, so a different clip with the same name is not
				// swapped in.
				if(audiosource.clip == null || audiodict[clipname].name != audiosource.clip.name)				// If the audiosource has no clip, or its clip differs from the audioclip keyed with clipname
				{
					audiosource.clip = audiodict[clipname];														// Set the audioclip on the audio source
				}
			}
			else if(clipname == string.Empty && audioclips.Length > 0)											// If clipname is empty and there is more than 0 audioclips in the audioclip array
			{
				audiosource.clip = audioclips[0].audioclip;														// set the default audioclip in the audiosource
			}
			else if(clipname != string.Empty)																	// If clipname is not in the dictionary
			{
				Debug.LogError("The audiodictionary does not contain: "+clipname);									// Log an error
				return;																							// Exit the method early
			}
			
			audiosource.loop = loop;																			// Set the audiosource's loop property
			
			audiosource.Play();																					// Play the audio source!
		}
		else																									// Otherwise the audio source is null
		{
			Debug.LogError("An audiosource in the Audioclip library is NULL");									// Log an error
		}
	}
	
	public void Stop()
	{
		Initialise();
		
		if(audiosource != null)
		{
			audiosource.Stop();																					// Simple enough...
		}
	}
}
