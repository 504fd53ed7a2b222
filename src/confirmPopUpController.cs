/*
 * confirm deducts price from gamePoints, marks the level unlocked, hides the pop-up and reloads
 * Select Level, while cancel just hides the pop-up.
 */
using UnityEngine;

public class confirmPopUpController : MonoBehaviour {

	public int levelId;
	public int price;

	public void confirm() {
		var points = PlayerPrefs.GetInt("gamePoints");
		PlayerPrefs.SetInt("gamePoints", points - price);
		PlayerPrefs.SetInt("unlocked-level-" + levelId, 1);
		gameObject.SetActive(false);
		Application.LoadLevel("Select Level");
	}

	public void cancel() {
		gameObject.SetActive(false);
	}
}
