/*
 * Sets up the level-select buttons once at start from saved progress. Buttons are taken in child
 * order. One is unlocked if its saved unlocked-level flag is set, if it is the first, or if the
 * previous level had at least 10 of its 12 logos counted. Locked buttons show children 3–5. Each
 * button's count and the total points are written out as text.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectLevelController : MonoBehaviour {
	public GameObject content;
	public Text score;
	// Use this for initialization
	void Start () {
		var levelButtons = content.GetComponentsInChildren<Button>();
		// Carries whether the level just before reached 10, and is reset on every pass, so
		// unlocking never skips ahead.
		var unlocked = false;
		for (var i = 0; i < levelButtons.Length; i++) {
			var unlockedLevelState = PlayerPrefs.GetInt("unlocked-level-"+i, 0);	
			
			if (unlockedLevelState > 0 || unlocked || i == 0) {
				levelButtons[i].GetComponent<ClickOnButtonToLevel>().isLocked = false;
				levelButtons[i].transform.GetChild(3).gameObject.SetActive(false);
				levelButtons[i].transform.GetChild(4).gameObject.SetActive(false);
				levelButtons[i].transform.GetChild(5).gameObject.SetActive(false);
			}
			else {
				levelButtons[i].GetComponent<ClickOnButtonToLevel>().isLocked = true;
				levelButtons[i].transform.GetChild(3).gameObject.SetActive(true);
				levelButtons[i].transform.GetChild(4).gameObject.SetActive(true);
				levelButtons[i].transform.GetChild(5).gameObject.SetActive(true);
			}
			
			var level = 0;
			// Sums the twelve saved logo values for this level. For example, ten keys set to 1
			// give "10/12" and unlock the next button.
			for (var j = 0; j < 12; j++) {
				var key = "logo_"+i+"_"+j;
				level += PlayerPrefs.GetInt(key, 0);
			}
			levelButtons[i].transform.GetChild(2).GetComponent<Text>().text = string.Empty + level + "/12";

			if (level >= 10) {
				unlocked = true;
			}
			else {
				unlocked = false;
			}
		}
		score.text = string.Empty + PlayerPrefs.GetInt("gamePoints");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void initTexts() {
		
	}
		
	void createItems() {
		
	}
}
