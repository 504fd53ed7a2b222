/*
 * Plays the game end to end through the host's command interface: Program.Start resets it,
 * Program.Execute runs text commands such as click, send, tap and wait, and Program.Find looks up
 * live objects. The assertions read shared static state: PlayerPrefs for coins, solved logos and
 * settings, Engine for the current scene and active objects, and the purchase and Facebook stubs.
 * Test parallelization is turned off because all tests share this state.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the host afresh in "main" and plays through its scenes with the host's own commands.
public class GameTests
{
	/// <summary>
	/// xUnit builds a new instance for every test, so each test gets its own Program.Start.
	/// </summary>
	public GameTests() => Program.Start();

	/// <summary>
	/// Commands run one after another in the order given, because each one can depend on the scene
	/// or popup left by the one before.
	/// </summary>
	static void Run(params string[] lines)
	{
		foreach (var line in lines)
			Program.Execute(line);
	}

	static bool Shown(string name) => Program.Find(name) != null;
	/// <summary>
	/// Reads a world-space TextMesh if there is one, and otherwise the UI Text on the same object.
	/// </summary>
	static string Text(string name) => Program.Find(name).GetComponent<TextMesh>()?.text ?? Program.Find(name).GetComponent<UnityEngine.UI.Text>().text;
	/// <summary>
	/// PlayerPrefs.GetInt returns 0 for a missing key, so a fresh start reads as 0 coins.
	/// </summary>
	static int Coins => PlayerPrefs.GetInt("gamePoints");

	// The letter that a tile or slot shows: its first active child.
	static GameObject Shows(GameObject tile) => Enumerable.Range(0, tile.transform.childCount).Select(i => tile.transform.GetChild(i).gameObject).First(c => c.activeSelf);
	/// <summary>
	/// This is rebuilt on every access, so a count taken before an action can be compared with one
	/// taken after it.
	/// </summary>
	static List<GameObject> Tiles => Engine.activeObjects.Where(o => o.tag == "Letter").ToList();
	/// <summary>
	/// A tapped tile becomes inactive, as the wrong-name test asserts, so asking for a repeated
	/// letter again returns a different tile. First throws if no active tile shows that letter.
	/// </summary>
	static GameObject Tile(char letter) => Tiles.First(t => Shows(t).name == letter.ToString());
	static GameController Game => Object.FindObjectOfType<GameController>();

	static void OpenGame(int game)
	{
		// The index is zero-based within level 1, whose solved flags are stored as "logo_0_" plus
		// the index.
		Run("click Play", "send Level1 loadLevel", "send LevelController loadGame " + game);
	}

	[Fact]
	public void MainMenuOpensTheLevelsAndTheSettings()
	{
		Run("click Play");
		Assert.Equal("Select Level", Engine.scene);
		// Restarting brings the host back to "main" so Settings can be clicked from the menu.
		Program.Start();
		Run("click Settings");
		Assert.Equal("settings", Engine.scene);
	}

	[Fact]
	public void ShopBlocksTheMenuAndSellsCoinsOnlyWhenPaid()
	{
		Run("click Shop", "click Play");
		Assert.True(Shown("CoinsShop"));
		Assert.Equal("main", Engine.scene);
		Run("click exit");
		Assert.False(Shown("CoinsShop"));
		// When the store stub does not pay, buying closes the shop and adds no coins. Setting pays
		// to true makes item 0 pay 400 coins and turn ads off.
		Run("click Shop", "click CoinsItem#0");
		Assert.False(Shown("CoinsShop"));
		Assert.Equal(0, Coins);
		UnityEngine.Purchasing.UnityPurchasing.pays = true;
		Run("click Shop", "click CoinsItem#0");
		Assert.Equal(400, Coins);
		Assert.Equal(1, PlayerPrefs.GetInt("no_ads"));
		Assert.Equal("400", Text("Coins"));
		Run("click Play");
		Assert.Equal("Select Level", Engine.scene);
	}

	[Fact]
	public void FreeCoinsVideoPaysAndThenWaits()
	{
		Run("click Shop", "click CoinsItem#6");
		Assert.Equal(80, Coins);
		Assert.Equal(1, PlayerPrefs.GetInt("freeCoinsStep"));
		Run("click Shop");
		// While the shop is waiting, it shows a countdown instead of offering the video, and
		// clicking item 6 again adds nothing.
		Assert.StartsWith("Available in 00 : 5", Text("TimeText"));
		Run("click CoinsItem#6");
		Assert.Equal(80, Coins);
	}

	[Fact]
	public void LevelOpensAfterTenSolvedLogosOfTheOneBefore()
	{
		PlayerPrefs.SetInt("gamePoints", 7);
		Run("click Play", "send Level2 loadLevel");
		Assert.Equal("Select Level", Engine.scene);
		Assert.True(Shown("Lock2"));
		Assert.Equal("7", Text("Score"));
		// Solving logos 0 to 9 of level 1 makes 10 of its 12, which unlocks Level2. Lock3 stays
		// shown.
		for (var i = 0; i < 10; i++)
			PlayerPrefs.SetInt("logo_0_" + i, 1);
		Run("click Back", "click Play");
		Assert.Equal("10/12", Text("Count1"));
		Assert.False(Shown("Lock2"));
		Assert.True(Shown("Lock3"));
		Run("send Level2 loadLevel");
		Assert.Equal("level", Engine.scene);
		// Level2 is stored with the zero-based levelId 1.
		Assert.Equal(1, PlayerPrefs.GetInt("levelId"));
	}

	[Fact]
	public void LockedLevelIsBoughtWithCoins()
	{
		PlayerPrefs.SetInt("gamePoints", 49);
		Run("click Play", "click Buy2");
		Assert.True(Shown("CoinsShop"));
		Assert.False(Shown("ConfirmPopUp"));
		Run("click exit");
		Assert.False(Shown("CoinsShop"));
		PlayerPrefs.SetInt("gamePoints", 60);
		// With 60 coins the confirm popup appears. Cancel keeps all 60, and confirm takes 50,
		// leaving 10. With 49 coins the coin shop opened instead.
		Run("click Buy2", "send ConfirmPopUp cancel");
		Assert.False(Shown("ConfirmPopUp"));
		Assert.Equal(60, Coins);
		Run("click Buy2", "send ConfirmPopUp confirm");
		Assert.Equal(10, Coins);
		Assert.False(Shown("Lock2"));
		Assert.True(Shown("Lock3"));
		Run("send Level2 loadLevel");
		Assert.Equal("level", Engine.scene);
	}

	[Fact]
	public void LevelScreenShowsItsNameAndSolvedLogosAndOpensALogo()
	{
		PlayerPrefs.SetInt("logo_0_3", 1);
		Run("click Play", "send Level1 loadLevel");
		Assert.Equal("Fast Food", Text("Title"));
		// The key logo_0_3 shows as Solved4 and sprite "4", because the names on screen count from
		// one.
		Assert.True(Shown("Solved4"));
		Assert.False(Shown("Solved1"));
		Run("send LevelController loadGame 3");
		Assert.Equal("game", Engine.scene);
		Assert.Equal(3, PlayerPrefs.GetInt("gameId"));
		Assert.Equal("4", Program.Find("Logo").GetComponent<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void RightNameWinsAndIsStoredAsSolved()
	{
		OpenGame(1);
		foreach (var letter in Game.getGameName().Replace(" ", ""))
			Run("tap " + Tile(letter).name);
		Assert.Equal(6, Coins);
		Assert.Equal(1, PlayerPrefs.GetInt("logo_0_1"));
		Assert.True(Shown("Win"));
		Run("click Back", "click Play");
		Assert.Equal("1/12", Text("Count1"));
		Run("send Level1 loadLevel");
		Assert.True(Shown("Solved2"));
		Run("send LevelController loadGame 1");
		Assert.True(Shown("Win"));
	}

	[Fact]
	public void WrongNameFlashesAndASlotGivesItsLetterBack()
	{
		OpenGame(2);
		var name = Game.getGameName();
		var first = Tile(name[2]);
		Run("tap " + first.name, "tap " + Tile(name[1]).name);
		// The third letter is placed with a raw screen touch instead of a tap command. Together
		// with the two taps, the first three letters go in reverse order, which makes the answer
		// wrong and turns Slot0's letter to green 0.
		Engine.Touch(Camera.main.WorldToScreenPoint(Tile(name[0]).transform.position));
		var slot = Program.Find("Slot0");
		Assert.Equal(0, Shows(slot).GetComponent<SpriteRenderer>().color.g);
		Run("wait 1");
		Assert.Equal(255, Shows(slot).GetComponent<SpriteRenderer>().color.g);
		Assert.False(first.activeSelf);
		// Tapping a filled slot blanks it and makes the tile that filled it active again.
		Run("tap Slot0");
		Assert.Equal("blank", Shows(slot).name);
		Assert.True(first.activeSelf);
		Assert.Equal(0, Coins);
		Assert.False(Shown("Win"));
	}

	[Fact]
	public void HelpsRevealRemoveAndSkipForCoins()
	{
		OpenGame(4);
		Run("send GameController skipLogo");
		// Starting from 0 coins, the skip costs 300, a revealed letter costs 60, and removing a
		// letter costs 30.
		Assert.Equal(-300, Coins);
		Assert.Equal(1, PlayerPrefs.GetInt("logo_0_4"));
		Assert.True(Shown("Win"));
		Run("click Back", "click Play", "send Level1 loadLevel", "send LevelController loadGame 5");
		var name = Game.getGameName();
		Run("send GameController addHelpAnswerLetter");
		Assert.Equal(-360, Coins);
		var slots = Enumerable.Range(0, name.Length).Select(i => Program.Find("Slot" + i)).ToList();
		// The revealed slot is the only one tinted with red 140. The null check skips indices that
		// have no slot.
		var revealed = slots.Single(s => s != null && Shows(s).GetComponent<SpriteRenderer>().color.r == 140);
		Assert.Equal(name[slots.IndexOf(revealed)].ToString(), Shows(revealed).name);
		var tiles = Tiles.Count;
		Run("send GameController removeUselessLetter");
		Assert.Equal(-390, Coins);
		Assert.Equal(tiles - 1, Tiles.Count);
		// The revealed position is already filled, so only the remaining letters are tapped.
		foreach (var letter in name.Remove(slots.IndexOf(revealed), 1).Replace(" ", ""))
			Run("tap " + Tile(letter).name);
		Assert.Equal(1, PlayerPrefs.GetInt("logo_0_5"));
	}

	[Fact]
	public void SoundToggleIsStoredAndBackGoesToTheMenu()
	{
		Run("click Settings", "click Sound");
		// The default of 1 makes the test fail if the key was never written.
		Assert.Equal(0, PlayerPrefs.GetInt("soundState", 1));
		Assert.Equal(0, AudioListener.volume);
		Assert.True(Shown("SoundOff"));
		Run("click Sound");
		Assert.Equal(1, AudioListener.volume);
		Assert.True(Shown("SoundOn"));
		Run("click Back");
		Assert.Equal("main", Engine.scene);
	}

	[Fact]
	public void FacebookPaymentPaysOnlyWhenCompleted()
	{
		// A payment pays only once the canvas status is "completed". Item2 then gives 1000 coins
		// and turns ads off.
		Run("send InappFacebookController purchase item2");
		Assert.Equal(0, Coins);
		Facebook.Unity.FB.Canvas.status = "completed";
		Run("send InappFacebookController purchase item2");
		Assert.Equal(1000, Coins);
		Assert.Equal(1, PlayerPrefs.GetInt("no_ads"));
		Assert.Equal("1000", Text("Coins"));
	}
}
