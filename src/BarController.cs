/*
 * Copies the gamePoints pref into the points label, at Start and on updateScore.
 */
using UnityEngine;

public class BarController : MonoBehaviour {

	public TextMesh points;

	// Use this for initialization
	void Start () {
		updateScore ();
	}

	public void updateScore() {
		points.text = string.Empty + PlayerPrefs.GetInt("gamePoints");
	}
}
