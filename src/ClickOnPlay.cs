using UnityEngine;

public class ClickOnPlay : MonoBehaviour {

	public GameObject button;
	public AudioSource soundClick;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Shrinks x and y scale by 0.15 while pressed; OnMouseUp adds exactly that amount back.
	/// </summary>
	void OnMouseDown() {
		button.transform.localScale -= new Vector3 (0.15f, 0.15f, 0f);
		soundClick.Play ();
	}
	
	void OnMouseUp() {
		button.transform.localScale += new Vector3 (0.15f, 0.15f, 0f);
		Application.LoadLevel ("Select Level");
	}
}
