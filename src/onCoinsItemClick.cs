/*
 * Handles a tap on one coins shop row. A press shows a dark cover and plays a click when sound is
 * on. A release hides the cover, closes the shop through the exit component on the object named
 * exit, then maps the row index to a purchase, where 0–5 buy item1–item6 through Purchaser and 6
 * shows the rewarded video.
 */
using UnityEngine;

public class onCoinsItemClick : MonoBehaviour {

	public GameObject darkCover;
	public int coinsItemNumber;
	public AudioSource clickSound;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnMouseDown () {
		darkCover.SetActive(true);
		
		int soundActive = PlayerPrefs.GetInt("soundState", 1);
		if (soundActive > 0) {
			clickSound.Play();
		}
	}
	
	void OnMouseUp() {
		darkCover.SetActive(false);
		
		// Tries three exit components in order. The first one found closes the shop and restores
		// that screen's colliders.
		if (GameObject.Find ("exit").GetComponent(typeof(ExitSelectLevelCoinsShop)) != null) {
			GameObject.Find ("exit").GetComponent<ExitSelectLevelCoinsShop>().exit();
		}
		else if (GameObject.Find ("exit").GetComponent(typeof(ClickOnExitShopMain)) != null) {
			GameObject.Find ("exit").GetComponent<ClickOnExitShopMain>().exit();
		}
		else if (GameObject.Find ("exit").GetComponent(typeof(ClickOnExitShopSettings)) != null) {
			GameObject.Find ("exit").GetComponent<ClickOnExitShopSettings>().exit();
		}
		
		// Any index other than 0–6 does nothing after the shop closes.
		switch (coinsItemNumber) {
		case 0:				
			FindObjectOfType<Purchaser>().BuyProductID("item1");
			break;
		case 1:
			FindObjectOfType<Purchaser>().BuyProductID("item2");
			break;
		case 2:
			FindObjectOfType<Purchaser>().BuyProductID("item3");
			break;
		case 3:
			FindObjectOfType<Purchaser>().BuyProductID("item4");
			break;
		case 4:
			FindObjectOfType<Purchaser>().BuyProductID("item5");
			break;
		case 5:
			FindObjectOfType<Purchaser>().BuyProductID("item6");
			break;
		case 6:
			watchVideo();
			break;
		}
	}
	
	void watchVideo() {
		// Disables this row's collider, saves the current local time as LastTime and adds one to
		// freeCoinsStep before the ad starts. The reward itself comes from UnityAdsController's
		// callback.
		gameObject.GetComponent<BoxCollider2D>().enabled = false;
		System.DateTime now = System.DateTime.Now;
		string date = now.ToString();
		PlayerPrefs.SetString("LastTime", date);
		
		var freeCoinsStep = PlayerPrefs.GetInt("freeCoinsStep", 0);
		freeCoinsStep++;
		PlayerPrefs.SetInt("freeCoinsStep", freeCoinsStep);
		
		GetComponent<UnityAdsController>().ShowRewardedAd();
	}

	void setGamePoints() {
		var currentPoints = PlayerPrefs.GetInt("gamePoints", 0);
		currentPoints += 80;
		PlayerPrefs.SetInt("gamePoints", currentPoints);
	
		GameObject bar = GameObject.Find("Bar");
		if (bar != null) {
			bar.GetComponent<BarController>().updateScore();
		}
	}
}
