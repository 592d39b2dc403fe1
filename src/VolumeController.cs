/*
 * Holds the global volume and the music on/off switch in static properties backed by PlayerPrefs,
 * loading each lazily on first read. Setters save the value and apply it at once, to AudioListener
 * or to the registered instance's music source. Awake registers the instance and applies the
 * stored settings.
 */
using UnityEngine;

#pragma warning disable 414

// Controls the global volume. Synchronises SoundManager and UI elements with saved values in a PlayerPref.
public class VolumeController : MonoBehaviour
{
	public static VolumeController Instance;
	
	public AudioSource MusicSrc;
	
    /// <summary>
    /// -1 marks the value as not yet loaded from PlayerPrefs; mMusicEnabled works the same way.
    /// </summary>
    private static float mGlobalVolume = -1;
	
	private static int mMusicEnabled = -1;
	
	public static float GlobalVolume
	{
		get
		{
			if (mGlobalVolume < 0)
				mGlobalVolume = PlayerPrefs.GetFloat("SoundVolume", 1.0f);
			
			return mGlobalVolume;
		}
		set
		{
			 if (mGlobalVolume != value)
			{
				// Negative values are stored as 0, and 1.0 is the default when nothing is saved.
				mGlobalVolume = Mathf.Max (0, value);
				PlayerPrefs.SetFloat("SoundVolume", mGlobalVolume);

				AudioListener.volume = mGlobalVolume;
			}
		}
	}

	
	public static bool MusicEnabled
	{
		get
		{
			if(mMusicEnabled < 0)
				mMusicEnabled = PlayerPrefs.GetInt("MusicEnabled", 1);
			
			return mMusicEnabled == 1;
		}
		set
		{
			// Saved as 1 or 0. The music is paused rather than stopped, so Play resumes it.
			int NewValue = (value) ? 1 : 0;
			if (mMusicEnabled != NewValue)
			{
				mMusicEnabled = NewValue;
				PlayerPrefs.SetInt("MusicEnabled", NewValue);
				
				// Update immeditately
				if (Instance != null && Instance.MusicSrc.clip != null)
				{
					if (value)
					{
						Instance.MusicSrc.Play();
					}
					else
					{
						Instance.MusicSrc.Pause ();
					}
				}
			}
		}
	}

	void Awake()
	{
		Instance = this;
		
		AudioListener Listener = FindObjectOfType(typeof(AudioListener)) as AudioListener;
		if (Listener != null)
			AudioListener.volume = mGlobalVolume;

		AudioListener.volume = GlobalVolume;

		// Initialize music
		if (!MusicEnabled)
		{
			Instance.MusicSrc.Pause ();
		}
	}
}
