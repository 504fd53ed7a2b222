using UnityEngine;

public class ClickOnAnswerLetter : MonoBehaviour {

	// Index of this slot in GameController.lettersAnswer
	public int id;
}
