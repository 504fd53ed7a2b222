/*
 * Fills the logo grid of the level stored as levelId. Button i gets logo 12·levelId + i + 1, the
 * title comes from LevelNameController, and loadGame saves the chosen gameId and opens the game
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelController : MonoBehaviour {
	public LevelNameController nameController;
	public GameObject content;
	public TextMesh title;

	// Use this for initialization
	void Start () {
		Button[] buttons = content.GetComponentsInChildren<Button> ();
		Image[] images = content.GetComponentsInChildren<Image> ();
		
		int levelId = PlayerPrefs.GetInt ("levelId");
		title.text = nameController.getLevelName(levelId);
		
		for (int i = 0; i < buttons.Length; i++) {
			buttons [i].GetComponent<Image>().sprite = Resources.Load<Sprite> ("Images/Logos/" + (12 * levelId + i + 1));
			string key = "logo_" + levelId + "_" + i;
			int value = PlayerPrefs.GetInt (key, 0);
			if (value > 0) {
				// Images come in pairs per button, so image i*2+1 is button i's solved mark, shown
				// when its logo flag is set.
				images [i*2+1].GetComponent<Image> ().gameObject.SetActive (true);
			} else {
				images [i*2+1].GetComponent<Image> ().gameObject.SetActive (false);
			}
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void loadGame(int gameId) {
		PlayerPrefs.SetInt ("gameId", gameId);
		Application.LoadLevel ("game");
	}
}
