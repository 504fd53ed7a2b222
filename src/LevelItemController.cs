/*
 * Sets the level card's four text meshes to sorting order 2 on Start, so they draw above sprites
 * of lower order in the same sorting layer.
 */
using UnityEngine;

public class LevelItemController : MonoBehaviour {

	public GameObject locked;
	public GameObject unlocked;
	
	public TextMesh levelTxt;
	public TextMesh scoreTxt;
	public TextMesh scoreNbTxt;
	public GameObject coinsImage;
	public TextMesh levelPrice;
	public GameObject coinsCollider;

	// Use this for initialization
	void Start () {
		initTexts ();
	}

	// Update is called once per frame
	void Update () {
	
	}

	private void initTexts() {
		levelTxt.GetComponent<Renderer>().sortingOrder = 2;
		scoreTxt.GetComponent<Renderer>().sortingOrder = 2;
		scoreNbTxt.GetComponent<Renderer>().sortingOrder = 2;
		levelPrice.GetComponent<Renderer>().sortingOrder = 2;
	}
}
