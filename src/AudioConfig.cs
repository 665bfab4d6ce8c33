/*
 * Stores the sound and music mute settings in PlayerPrefs under separate keys when the matching
 * handler runs: 1 means on and 0 means off.
 */
using UnityEngine;

public class AudioConfig : MonoBehaviour {

	public AudioConfig()
	{
	}

	private void CheckConfig()
	{
	}

	void OnUnMute()
	{
		PlayerPrefs.SetInt("AudioConfig_Sound", 1);
		CheckConfig();
	}

	void OnMute()
	{
		PlayerPrefs.SetInt("AudioConfig_Sound", 0);
		CheckConfig();
	}

	void OnUnMuteMUsic()
	{
		PlayerPrefs.SetInt("AudioConfig_Music", 1);
		CheckConfig();
	}

	void OnMuteMusic()
	{
		PlayerPrefs.SetInt("AudioConfig_Music", 0);
		CheckConfig();
	}
}
