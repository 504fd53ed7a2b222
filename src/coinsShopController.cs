/*
 * Builds the coins shop list at start by cloning a reference item coinsItemNumber times, each
 * clone coinsItemOffset lower than the last. Clone i shows only entry i of its image, quantity and
 * price arrays, laid out from the reference x, and its click handler gets i. The last clone is the
 * free-video row: it hides its separator, shows a time text, disables its collider and is active
 * only when a rewarded video is ready. Titles use sorting order 11.
 */
using UnityEngine;

public class coinsShopController : MonoBehaviour {

	public TextMesh coinsShopTitle;
	public TextMesh coinsShopTitle2;
	public int coinsItemNumber;
	public GameObject coinsItemReference;
	public float coinsItemOffset;
	public float coinsItemImageCoinsOffset;
	
	// Use this for initialization
	void Start () {
		coinsShopTitle.GetComponent<Renderer>().sortingOrder = 11;		
		coinsShopTitle2.GetComponent<Renderer>().sortingOrder = 11;
		for (int i = 0; i < coinsItemNumber; i++) {		
			var posX = coinsItemReference.transform.position.x;
			// For example, with an offset of 1.5, clone 2 sits 3 units below the reference.
			var posY = coinsItemReference.transform.position.y - i * coinsItemOffset;
			GameObject coinsItem = Instantiate(coinsItemReference, new Vector3(posX, posY, 0), Quaternion.identity) as GameObject;	
			// Setting the parent keeps the world position, and scale is then forced back to 1.
			coinsItem.transform.parent = coinsItemReference.transform.parent;
			coinsItem.transform.localScale = new Vector3(1, 1, 1);
			coinsItemController coinsItemController = coinsItem.GetComponent(typeof(coinsItemController)) as coinsItemController;
			// Each clone's arrays need at least coinsItemNumber entries, or indexing throws.
			coinsItemController.coinsItemImages[i].SetActive(true);
			coinsItemController.coinsItemImages[i].transform.position = new Vector3(posX - coinsItemImageCoinsOffset, posY, 1f);
			coinsItemController.coinsItemQuantities[i].SetActive(true);
			coinsItemController.coinsItemQuantities[i].transform.position = new Vector3(posX - coinsItemImageCoinsOffset + 0.8f, posY, 1f);
			coinsItemController.coinsItemQuantities[i].SetActive(true);
			coinsItemController.coinsItemPrices[i].transform.position = new Vector3(posX - coinsItemImageCoinsOffset + 3f, posY, 1f);	
			coinsItemController.coinsItemPrices[i].SetActive(true);
			if (i == coinsItemNumber - 1) {
				coinsItemController.separator.SetActive(false);
				coinsItemController.timeText.gameObject.SetActive(true);
				coinsItemController.timeText.gameObject.transform.position = new Vector3(posX - coinsItemImageCoinsOffset + 0.8f, coinsItemController.timeText.gameObject.transform.position.y, 1f);				
				coinsItem.GetComponent<BoxCollider2D>().enabled = false;
			}
			onCoinsItemClick onCoinsItemClick = coinsItem.GetComponent(typeof(onCoinsItemClick)) as onCoinsItemClick;
			// This index chooses the product in onCoinsItemClick: 0–5 buy items and 6 plays a
			// video, so clone order must match.
			onCoinsItemClick.coinsItemNumber = i;
			if (i == coinsItemNumber - 1) {
				coinsItem.SetActive(UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideo"));
			}
			else {
				coinsItem.SetActive(true);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
