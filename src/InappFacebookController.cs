/*
 * Buys coin packs through Facebook canvas payments. purchase stores the item id, initialises the
 * SDK if needed and logs in with public_profile if not logged in, then opens the payment dialog.
 * payCallback parses the raw JSON result, and when response.status is "completed" it credits the
 * stored item's pack through updateScore.
 */
using UnityEngine;


using System.Collections.Generic;

using Facebook.Unity;
using Facebook.MiniJSON;

public class InappFacebookController : MonoBehaviour {

	public const string ITEM1 = "item1";
	public const string ITEM2 = "item2";
	public const string ITEM3 = "item3";
	public const string ITEM4 = "item4";
	public const string ITEM5 = "item5";
	public const string ITEM6 = "item6";
    static Dictionary<string, int> itemUpdatePrices;
    /// <summary>
    /// Read by the asynchronous callbacks; a second purchase before the first ends overwrites it.
    /// </summary>
    private string purchasingItem = string.Empty;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void purchase(string item) {
		purchasingItem = item;
		if(!FB.IsInitialized) {
			FB.Init (onInitComplete);
		} else {
			onInitComplete();
		}
	}

	private void onInitComplete() {
		if (!FB.IsLoggedIn) {
				var perms = new List<string> () { "public_profile" };
				FB.LogInWithReadPermissions (perms, loginCallback);
		} else {
			buyItem();
		}
	}

	/// <summary>
	/// A cancelled or failed login leaves FB.IsLoggedIn false, so nothing is bought.
	/// </summary>
	private void loginCallback(IResult result) {
		if (FB.IsLoggedIn) {
			buyItem();
		}
	}

	private void buyItem() {
		print("FB PAYMENT");
		// Each item id selects its own product page; the quantity is 1 and the result goes to
		// payCallback.
		FB.Canvas.Pay(
			"https://games.example/release/guess/guessgame/facebook/payments/" + purchasingItem + ".html",
			"purchaseitem",
			1,
			1, 
			100,
			null,
			null,
			null,
			payCallback
			);
	}

	private void payCallback(IPayResult result) {
		print(purchasingItem);
		print("callback: ");
		print(result.RawResult);
		var dict = Json.Deserialize (result.RawResult) as Dictionary<string, object>;
		object response;
		if (dict.TryGetValue ("response", out response)) {
			string status = (string)((Dictionary<string, object>)response)["status"];
			print ("status: " + status);
			if(status == "completed") {
				// Packs run from 400 coins for item1 to 35000 for item6; an unknown id credits
				// nothing.
				switch (purchasingItem) {
				case ITEM1:
						print ("updating item 1");
					updateScore(400);
					break;
				case ITEM2:
					updateScore(1000);
					break;
				case ITEM3:
					updateScore(2500);
					break;
				case ITEM4:
					updateScore(7000);
					break;
				case ITEM5:
					updateScore(15000);
					break;
				case ITEM6:
					updateScore(35000);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Adds the coins to gamePoints, sets no_ads on any paid pack, and refreshes the score only
	/// when a Bar object exists in the scene.
	/// </summary>
	static void updateScore(int coins) {
			int gamePoints = PlayerPrefs.GetInt ("gamePoints", 0);
			PlayerPrefs.SetInt ("gamePoints", gamePoints + coins);
			PlayerPrefs.SetInt ("no_ads", 1);
			print ("new coins: " + PlayerPrefs.GetInt ("gamePoints", 0));
			
			GameObject b = GameObject.Find ("Bar");
			if (b != null) {
					print ("updating");
					b.GetComponent<BarController> ().updateScore ();
			}
	}
}
