/*
 * On Start, parses Resources/Text/levels as JSON; getLevelName returns the "name" under key
 * "level" + (levelId + 1), so levelId 0 reads level1, and a missing key gives an empty string.
 */
using UnityEngine;
using System.Collections.Generic;


public class LevelNameController : MonoBehaviour {

	private Dictionary<string, object> dict;

	// Use this for initialization
	void Start () {
		var jsonTextFile = Resources.Load<TextAsset> ("Text/levels");
		var jsonString = jsonTextFile.text;
		dict = Facebook.MiniJSON.Json.Deserialize(jsonString) as Dictionary<string, object>;
	}

	// Update is called once per frame
	void Update () {
	
	}

	public string getLevelName(int levelId) {
		string name = string.Empty;
		object value;
		if (dict.TryGetValue ("level" + (levelId+1), out value)) {
			name = (string)((Dictionary<string, object>)value)["name"];
		}
		return name;
	}
}
