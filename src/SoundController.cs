/*
 * Applies the saved sound setting at start: a stored 1 (the default) gives full listener volume
 * and 0 mutes.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {
	void Start () {
		int soundActive = PlayerPrefs.GetInt("soundState", 1);
		AudioListener.volume = soundActive;
	}
		
	void Update () {
		
	}

}
