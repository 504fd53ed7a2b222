/*
 * Reads the JSON resource Text/answers once in Start. It returns the lowercased answer name for a
 * level index and a game index.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Facebook.MiniJSON;

public class NameController : MonoBehaviour {
	private Dictionary<string, object> dict;
	// Use this for initialization
	void Start () {
		TextAsset textAsset = Resources.Load<TextAsset>("Text/answers");
		string jsonString = textAsset.text;
		dict = Json.Deserialize(jsonString) as Dictionary<string, object>;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public string getName(int levelId, int gameId) {
		var name = string.Empty;
		object levelObject;
		// Keys are one-based, so levelId 0 looks up "level1". A missing key or an empty list
		// returns an empty string. gameId must be within the list. Calling before Start leaves
		// dict null.
		if (dict.TryGetValue ("level" + (levelId+1), out levelObject)) {
			List<object> listNames = (List<object>)levelObject;
			if (listNames.Count > 0) {
				Dictionary<string, object> nameObj = (Dictionary<string, object>)listNames[gameId];
				name = ((string)nameObj["name"]).ToLower();
			}
		}
		return name;
	}
}
