/*
 * Runs one logo-guessing round. Start reads the level and game ids stored in PlayerPrefs, loads
 * the answer name and logo, scatters the name's letters over random tiles among random filler
 * letters, and lays the answer slots out in one or two rows. Update turns taps on tiles into
 * placements and taps on slots into removals. Each placement calls checkWin, which saves the
 * solved flag and pays points on a full correct answer and flashes the slots on a full wrong one.
 * The reveal, remove-filler and skip power-ups work on the same per-tile and per-slot lists and
 * charge through updatePoints.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameController : MonoBehaviour {

	private int levelId;
	private int gameId;
	private string gameName = string.Empty;
	private bool active = true;
	/// <summary>
	/// True while the error flash runs; removals and hints are refused during it.
	/// </summary>
	private bool wrong = true;
	/// <summary>
	/// Cleared once every slot is filled, whether right or wrong, so no letter is placed until a
	/// slot is emptied again.
	/// </summary>
	private bool canPlay = true;
	/// <summary>
	/// Indexed by tile: true for filler tiles whose letter is not in the name.
	/// </summary>
	private List<bool> isUselessLetter;
	/// <summary>
	/// Indexed by answer slot: true once a hint has locked the slot green, after which it cannot be
	/// cleared.
	/// </summary>
	private List<bool> isStaticAnswerLetter;
	/// <summary>
	/// Indexed by tile: the letter shown as 0–25 (a = 0), or -1 for a name character outside a–z.
	/// </summary>
	private List<int> lettersIndex;
	/// <summary>
	/// Indexed by answer slot: the placed letter, or -1 while empty.
	/// </summary>
	private List<int> lettersAnswerIndex;
	private List<int> blockedAnswerLetters;
	/// <summary>
	/// Indexed by answer slot: the tile that filled it, so clearing the slot can show that tile
	/// again.
	/// </summary>
	private List<int> relationsLetters;
	/// <summary>
	/// Indexed by name character: the tile holding it, with -1 at spaces.
	/// </summary>
	private List<int> randomPos;

	public NameController nameController;
	public SpriteRenderer spriteRd;
	public GameObject[] letters;
	public GameObject[] lettersAnswer;
	public GameObject win;
	public GameObject skipPoints;
	public GameObject revealPoints;
	public GameObject removePoints;
	public GameObject fb;

	public GameObject answersObject;
	public TextMesh title;

	public AudioSource soundClick;
	public AudioSource soundBack;
	public AudioSource soundReveal;
	public AudioSource soundError;
	public AudioSource soundPower;
	public AudioSource soundWin;

	private System.Random random;

	// Use this for initialization
	void Start ()
	{
		levelId = PlayerPrefs.GetInt("levelId");
		gameId = PlayerPrefs.GetInt("gameId");
		int points = PlayerPrefs.GetInt("gamePoints");
		// Negating the world x of the right screen edge puts the power-up groups 0.322 units in
		// from the left edge when the camera is centred on x = 0.
		skipPoints.transform.parent.transform.position = new Vector3(-Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x+0.3220f, skipPoints.transform.parent.transform.position.y, skipPoints.transform.parent.transform.position.z);
		revealPoints.transform.parent.transform.position = new Vector3(-Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x+0.3220f, revealPoints.transform.parent.transform.position.y, revealPoints.transform.parent.transform.position.z);
		removePoints.transform.parent.transform.position = new Vector3(-Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x+0.3220f, removePoints.transform.parent.transform.position.y, removePoints.transform.parent.transform.position.z);
		fb.transform.position = new Vector3(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x-0.450f, skipPoints.transform.parent.transform.position.y, skipPoints.transform.parent.transform.position.z);

		skipPoints.GetComponent<Renderer>().sortingOrder = 4;
		revealPoints.GetComponent<Renderer>().sortingOrder = 4;
		removePoints.GetComponent<Renderer>().sortingOrder = 4;
		title.GetComponent<Renderer>().sortingOrder = 8;

		title.text = "Level " + (levelId+1);
		isUselessLetter = new List<bool>();
		isStaticAnswerLetter = new List<bool>();
		lettersIndex = new List<int>();
		lettersAnswerIndex = new List<int>();
		relationsLetters = new List<int>();
		blockedAnswerLetters = new List<int>();
		wrong = false;
		random = new System.Random ();
		// The name must be loaded before the tile and slot setup, which both read it.
		initName();
		initLogo();
		initLetters();
		initAnswerLetters();
		updatePowerPoints();

		// A non-zero solved flag for this level and game blocks input and shows the win panel at
		// once.
		string key = "logo_" + levelId + "_" + gameId;
		int solved = PlayerPrefs.GetInt(key, 0);
		if (solved != 0) {
			active = false;
			win.SetActive(true);
		}
	}

	void Update ()
	{
		if(Input.touchCount > 0) {
			for(int i=0; i<Input.touchCount; i++) {
				// A zero-length ray at the touch's world point returns the collider under it.
				RaycastHit2D hit = Physics2D.Raycast(new Vector2(Camera.main.ScreenToWorldPoint(new Vector3(Input.GetTouch(i).position.x, 0, 0)).x, Camera.main.ScreenToWorldPoint(new Vector3(0, Input.GetTouch(i).position.y, 0)).y),Vector2.zero);
				if(hit.collider != null) {
					if (hit.collider.tag == "Letter") {
						int index = hit.collider.gameObject.GetComponent<ClickOnLetter> ().id;
						if (isEnabled () && reallyCanPlay()) {
							addAnswerLetter (index, -1);
						}
					} else if (hit.collider.tag == "Answerletter") {
						int index = hit.collider.gameObject.GetComponent<ClickOnAnswerLetter> ().id;
						if (isEnabled ()) {
							removeAnswerLetter (index);
						}
					}
				}
			}
		}
	}

	private void initName() {
		gameName = nameController.getName (levelId, gameId);
	}

	private void initLogo() {
		// Logos are numbered 12 per level from 1: levelId 1 with gameId 3 loads Images/Logos/16.
		spriteRd.sprite = Resources.Load<Sprite> ("Images/Logos/" + (12*levelId+gameId+1));
	}

	private int getSpaceCount() {
		int count = 0;
		for (int i = 0; i < gameName.Length; i++) {
			if(gameName[i] == ' ') {
				count++;
			}
		}
		return count;
	}

	private void initLetters() {
		int index = 0;
		// One distinct random tile per non-space character; letters.Length must be at least that
		// count for getRandomNumbers to finish.
		int gameNameSize = gameName.Length - getSpaceCount();
		randomPos = getRandomNumbers (gameNameSize, letters.Length);
		for (int i = 0; i < gameName.Length; i++) {
			// Inserting -1 at each space aligns randomPos with the name: for "ab c" with picks [5,
			// 2, 7] it becomes [5, 2, -1, 7], so character 3 sits on tile 7.
			if(gameName[i] == ' ') {
				randomPos.Insert(i, -1);
			}
		}
		for (int i = 0; i < letters.Length; i++) {
			if(randomPos.Contains(i)) {
				char currentChar = gameName[randomPos.IndexOf(i)];
				isUselessLetter.Add(false);
				if(currentChar >= 'a' && currentChar <= 'z') {
					index = currentChar-97;
					lettersIndex.Add(index);
					// Each tile needs its 26 letter children in alphabetical order.
					letters[i].transform.GetChild(index).gameObject.SetActive(true);
				} else {
					lettersIndex.Add(-1);
				}
			} else {
				isUselessLetter.Add(true);
				index = getRandomNumber(26);
				lettersIndex.Add(index);
				letters[i].transform.GetChild(index).gameObject.SetActive(true);
			}

		}
	}

	private void initAnswerLetters() {
		for (int i = 0; i < lettersAnswer.Length; i++) {
			// Slot i mirrors name character i: a space hides its slot, other slots show their last
			// child, and slots past the name are hidden.
			if(i < gameName.Length) {
				lettersAnswerIndex.Add(-1);
				relationsLetters.Add(-1);
				isStaticAnswerLetter.Add(false);
				if(gameName[i]==' ') {
					lettersAnswer[i].SetActive(false);
				} else {
					lettersAnswer[i].transform.GetChild(lettersAnswer[i].transform.childCount-1).gameObject.SetActive(true);
				}
			} else {
				lettersAnswer[i].SetActive(false);
			}
		}

		for(int i=0; i<lettersAnswer.Length; i++) {
			blockedAnswerLetters.Add(-1);
		}

		float move = lettersAnswer [1].transform.position.x - lettersAnswer [0].transform.position.x;
		Vector3 firstPos = lettersAnswer [0].transform.position;
		int maximum = 9;
		int rows = 8;

		int expected = 0;
		int maxNbRows = 1;
		List<int> indexList = new List<int>();

		// At most one line break: a space at index 9 or less whose next word ends at index 9 or
		// later. For "abcd efghijk" the space at 4 qualifies, as its word ends at 11, giving
		// indexList [4, 12] once the length is appended.
		for (int i = 0; i < gameName.Length; i++) {
			if(gameName[i]==' ' && i <= maximum && expected < maxNbRows) {
				for (int j = i+1; j < gameName.Length; j++) {
					if(gameName[j]==' ' || j==gameName.Length-1) {
						if(j >= maximum) {
							expected++;
							indexList.Add(i);
						}
						break;
					}
				}
			}
		}

		for (int i = 0; i < indexList.Count; i++) {
			print(indexList[i]);
		}
		indexList.Add (gameName.Length);

		for (int i = 0; i < indexList.Count; i++) {
			// Each row is centred by shifting it half the unused width: in the example row 0 holds
			// slots 0–3, so sum = 9 − 4 = 5 and it starts 2.5 spacings in; row 1 holds slots 5–11,
			// one spacing lower.
			int minIndex = i==0?0:indexList[i-1]+1;
			int index = 0;
			int sum = maximum - (indexList[i] - minIndex);
			float diff = sum*move/2;

			for(int j=minIndex; j<indexList[i]; j++) {
				float newX = firstPos.x + index*move + diff;
				float newY = firstPos.y - i*move;
				index++;
				lettersAnswer[j].transform.position = new Vector3(newX, newY, 0);
			}
		}

		if(indexList.Count == 1) {
			answersObject.transform.position = new Vector3(answersObject.transform.position.x, answersObject.transform.position.y-0.25f, answersObject.transform.position.z);
		}

		// Row lengths here count from the previous break, space included; a length over 8, as in a
		// ten-letter single word, scales the answer group by 7/8.
		int max = 0;
		for (int i = 0; i < indexList.Count; i++) {
			int minIndex = i==0?0:indexList[i-1];
			if((indexList [i] - minIndex) > max) {
				max = indexList [i] - minIndex;
			}
		}
		if (max > rows) {
			print (string.Empty+1f/rows);
			answersObject.transform.localScale = answersObject.transform.localScale*(1f-1f/rows);
		}
	}

	public void updatePowerPoints() {
	}

	public string getGameName() {
		return gameName;
	}

	public string getPossibleLetters() {
		string letters = string.Empty;
		for (int i = 0; i < lettersIndex.Count; i++) {
			// A -1 entry becomes '@'.
			letters += (char) (65+lettersIndex[i]);
		}
		return letters;
	}

	/// <summary>
	/// With pos -1 the letter goes into the first empty visible slot, skipping hidden space slots;
	/// otherwise into slot pos. The tile is hidden and the answer checked after each placement.
	/// </summary>
	public void addAnswerLetter(int index, int pos) {
		if (pos == -1) {
			for (int i = 0; i < lettersAnswerIndex.Count; i++) {
				if (lettersAnswerIndex [i] == -1 && lettersAnswer [i].gameObject.activeSelf) {
					lettersAnswerIndex [i] = lettersIndex [index];
					lettersAnswer [i].transform.GetChild (lettersIndex [index]).gameObject.SetActive (true);
					relationsLetters [i] = index;
					break;
				}
			}
		} else {
			lettersAnswerIndex [pos] = lettersIndex [index];
			lettersAnswer [pos].transform.GetChild (lettersIndex [index]).gameObject.SetActive (true);
			relationsLetters [pos] = index;
		}
		soundClick.Play ();
		disableLetter (index);
		checkWin ();
	}

	private void disableLetter(int index) {
		letters[index].SetActive(false);
	}
	
	public void removeAnswerLetter(int index) {
		// Hint-locked slots and the error flash block removal. Clearing a filled slot leaves only
		// its last child shown, brings its tile back and allows placement again.
		if (!wrong && !isStaticAnswerLetter[index]) {
			if(!active) {
				StartCoroutine(setWhiteAnswer());
			}
			if (lettersAnswerIndex [index] != -1) {
				for (int i=0; i<lettersAnswer[index].transform.childCount; i++) {
					lettersAnswer[index].transform.GetChild(i).gameObject.SetActive(i==lettersAnswer[index].transform.childCount-1);	
				}
				lettersAnswerIndex [index] = -1;
				soundBack.Play ();
				activeLetter (index);
				canPlay = true;
			}
		}
	}

	/// <summary>
	/// Same clearing as removeAnswerLetter, but silent and without showing the tile again.
	/// </summary>
	public void removeIncorrectLetter(int index) {
		if (lettersAnswerIndex [index] != -1) {
			for (int i=0; i<lettersAnswer[index].transform.childCount; i++) {
				lettersAnswer[index].transform.GetChild(i).gameObject.SetActive(i==lettersAnswer[index].transform.childCount-1);	
			}
			lettersAnswerIndex [index] = -1;
			relationsLetters [index] = -1;
			canPlay = true;
		}
	}

	private void activeLetter(int index) {
		letters[relationsLetters[index]].SetActive(true);
		relationsLetters[index] = -1;
	}
	
	/// <summary>
	/// A blank non-space slot ends the loop early, so incorrectControl is set only when the last
	/// slot is reached, which means every non-space slot is filled; a full answer therefore wins or
	/// starts the error flash, and both clear canPlay.
	/// </summary>
	private void checkWin() {
		bool success = true;
		bool incorrectControl = false;
		for (int i = 0; i < lettersAnswerIndex.Count; i++) {
			if(lettersAnswerIndex[i]==-1) {
				if(gameName[i]!=' ') {
					success = false;
					break;
				}
			} else {
				if((char)(97+lettersAnswerIndex[i])!=gameName[i]) {
					success = false;
				}
			}
			if(!success && i==lettersAnswerIndex.Count-1) {
				incorrectControl = true;
			}
		}
		if(success) {
			soundWin.Play();
			canPlay = false;
			print("WON");
			string key = "logo_" + levelId + "_" + gameId;
			PlayerPrefs.SetInt(key, 1);
			updatePoints(6);
			active = false;
			win.SetActive(true);
		}
		else if(incorrectControl) {
			print("LOST");
			canPlay = false;
			wrong = true;
			StartCoroutine(startWrong());
		}
	}

	/// <summary>
	/// Alternates red and white at 0.1 s steps; wrong is cleared just before the last white, so
	/// slots can be emptied again.
	/// </summary>
	private IEnumerator startWrong() {
		soundError.Play();
		StartCoroutine(setRedAnswer());
		yield return new WaitForSeconds(0.1f);
		StartCoroutine(setWhiteAnswer());
		yield return new WaitForSeconds(0.1f);
		StartCoroutine(setRedAnswer());
		yield return new WaitForSeconds(0.1f);
		StartCoroutine(setWhiteAnswer());
		yield return new WaitForSeconds(0.1f);
		StartCoroutine(setRedAnswer());
		yield return new WaitForSeconds(0.1f);
		wrong = false;
		StartCoroutine(setWhiteAnswer());
	}

	public void setEnabled(bool val) {
		active = val;
	}

	public bool reallyCanPlay() {
		return canPlay;
	}

	public bool isEnabled() {
		return active;
	}

	private int getRandomNumber(int range) {
		return random.Next (0, range);
	}

	/// <summary>
	/// Retries on repeats to keep values distinct; count above range never ends.
	/// </summary>
	private List<int> getRandomNumbers(int count, int range) {
		List<int> numbers = new List<int> ();
		for (int i = 0; i < count; i++) {
			int number;
			do {
				number = random.Next (0, range);
			} while (numbers.Contains(number));
			numbers.Add (number);
		}
		return numbers;
	}

	/// <summary>
	/// Clears every slot except hint-locked ones, and nothing while the error flash runs.
	/// </summary>
	private void reset() {
		for(int i=0; i<gameName.Length; i++) {
			removeAnswerLetter(i);
		}
	}
	
	/// <summary>
	/// Costs 60 points. After reset, picks random visible tiles until one carries a name letter,
	/// then locks and fills the first unlocked slot whose character matches. newIndex stays 0 when
	/// no slot matches.
	/// </summary>
	public void addHelpAnswerLetter() {
		if (!wrong) {
			reset ();
			soundPower.Play ();
			updatePoints (-60);
			soundReveal.Play ();
			bool success = false;
			do {
				int index = getRandomNumber (letters.Length);
				if (!isUselessLetter [index] && letters [index].activeSelf) {
					int newIndex = 0;
					for (int i=0; i<gameName.Length; i++) {
						if ((char)(97 + lettersIndex [index]) == gameName [i] && !isStaticAnswerLetter [i]) {
							newIndex = i;
							break;
						}
					}
					isStaticAnswerLetter [newIndex] = true;
					setGreenAnswerLetter (newIndex);
					addAnswerLetter (index, newIndex);
					success = true;
				}
			} while (!success);
		}
	}

	/// <summary>
	/// Tints the letter children green and hides the last child, the one shown while a slot is
	/// empty.
	/// </summary>
	private void setGreenAnswerLetter(int index) {
		for (int i = 0; i < lettersAnswer[index].transform.childCount-1; i++) {
			lettersAnswer [index].transform.GetChild (i).GetComponent<SpriteRenderer> ().color = new Color32 (140, 197, 73, 255);
		}
		lettersAnswer[index].transform.GetChild(lettersAnswer[index].transform.childCount-1).gameObject.SetActive(false);
	}
	
	private IEnumerator setWhiteAnswer() {
		for(int j=0; j<lettersAnswer.Length; j++) {
			if (j < gameName.Length) {
				if (isStaticAnswerLetter [j]) {
					setGreenAnswerLetter (j);
				} else {
					for (int i = 0; i < lettersAnswer[j].transform.childCount-1; i++) {
						lettersAnswer [j].transform.GetChild (i).GetComponent<SpriteRenderer> ().color = new Color32 (255, 255, 255, 255);
					}
				}
			}
		}
		yield return null;
	}
	
	private IEnumerator setRedAnswer() {
		for(int j=0; j<lettersAnswer.Length; j++) {
			for (int i = 0; i < lettersAnswer[j].transform.childCount-1; i++) {
				lettersAnswer [j].transform.GetChild (i).GetComponent<SpriteRenderer> ().color = new Color32 (255, 0, 0, 255);
			}
		}
		yield return null;
	}

	/// <summary>
	/// Hides the first remaining filler tile for 30 points and unmarks it, so each use takes the
	/// next one; with no filler left nothing is charged.
	/// </summary>
	public void removeUselessLetter() {
		reset ();
		for (int i = 0; i < isUselessLetter.Count; i++) {
			if(isUselessLetter[i]) {
				soundPower.Play();
				updatePoints(-30);
				isUselessLetter[i] = false;
				letters[i].SetActive(false);
				break;
			}
		}
	}

	/// <summary>
	/// Marks the logo solved and charges 300 without checking the answer.
	/// </summary>
	public void skipLogo() {
		int gameId = PlayerPrefs.GetInt ("gameId");
		string key = "logo_" + levelId + "_" + gameId;
		PlayerPrefs.SetInt(key, 1);
		soundPower.Play ();
		updatePoints (-300);
		active = false;
		win.SetActive(true);
	}

	public void updatePoints(int points) {
		int newPoints = PlayerPrefs.GetInt ("gamePoints");
		newPoints += points;
		PlayerPrefs.SetInt ("gamePoints", newPoints);
		// Needs an object named Bar with a BarController in the scene.
		GameObject.Find("Bar").GetComponent<BarController>().updateScore();
		updatePowerPoints();
	}
}
