using UnityEngine;

public class manageCoinsLevelCollider : MonoBehaviour {

	public GameObject coinsShop;
	public GameObject confirmPopUp;
	
	public TextMesh levelNumber;
	public confirmPopUpController popUpController;
	public int coinsToBuyLevel = 50;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnMouseDown() {
		// Show coins shop
		var points = PlayerPrefs.GetInt("gamePoints");
		// With fewer coins than the price, this opens the coins shop instead of the confirm popup.
		if (points < coinsToBuyLevel) {
			coinsShop.SetActive(true);
		}
		else {
			// The label is one-based and the popup takes a zero-based level id; Parse throws on
			// non-numeric text.
			popUpController.levelId = int.Parse(levelNumber.text) - 1;
			popUpController.price = coinsToBuyLevel;
			confirmPopUp.SetActive(true);
		}	
	}
}
