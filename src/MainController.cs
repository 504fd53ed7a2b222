using UnityEngine;

public class MainController : MonoBehaviour {

	public GameObject shopButton;

	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Every physics step re-enables the shop button collider and resets its first child's tint to
	/// opaque white.
	/// </summary>
	void FixedUpdate () {
		shopButton.GetComponent<CircleCollider2D>().enabled = true;
		shopButton.transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color32(255,255,255,255);
	}

	// Update is called once per frame
	void Update () {	
	}
}
