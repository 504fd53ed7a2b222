/*
 * Unless locked, saves levelId in prefs and queues the level scene.
 */
using UnityEngine;

public class ClickOnButtonToLevel : MonoBehaviour {

	public int levelId;
	public bool isLocked;

	public void loadLevel() {
		if (!isLocked) {
			PlayerPrefs.SetInt("levelId", levelId);
			Application.LoadLevel("level");
		}
	}
}
