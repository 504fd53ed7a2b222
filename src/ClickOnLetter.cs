using UnityEngine;

public class ClickOnLetter : MonoBehaviour {

	// Index of this tile in GameController.letters
	public int id;
}
