/*
 * Register pairs each scene name with a builder that the engine runs on load. A builder creates
 * GameObjects through Make, adds a 2D collider before any script that must take clicks, and fills
 * each script's public fields with the objects made beside it. Helpers that several builders call
 * make the shared parts: the points bar, the back button and the coins shop. An object made
 * inactive, with everything under it, is skipped by the frame loop and by hit tests, and objects
 * without a collider are reached only through SendMessage.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The game's scenes, built from code as Unity would load them: only the objects that the scripts use,
// named and wired as they expect. Positions are in world units; the screen is 4.8 by 8 around (0, 0).
public static class Scenes
{
	public static void Register()
	{
		// Scripts pass these names to Application.LoadLevel, such as "Select Level" and "level". A
		// name not registered here makes Engine.Load log an error and leave the current scene in
		// place.
		Engine.Register("main", MainMenu);
		Engine.Register("Select Level", SelectLevel);
		Engine.Register("level", Level);
		Engine.Register("game", Game);
		Engine.Register("settings", Settings);
	}

	static GameObject Make(string name, float x, float y, GameObject parent = null, bool active = true)
	{
		var o = new GameObject(name);
		// The position is absolute and is set before the parent, and attaching a parent never
		// shifts it, so children get world coordinates, not offsets.
		o.transform.position = new Vector3(x, y, 0);
		o.transform.parent = parent?.transform;
		o.SetActive(active);
		return o;
	}

	static T Box<T>(GameObject o, float width, float height) where T : Component, new()
	{
		// The size is in world units around the object's position, so the Play button's 2 by 0.8
		// box at (0, −2) takes clicks from x −1 to 1 and y −2.4 to −1.6.
		o.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
		return o.AddComponent<T>();
	}

	static T Circle<T>(GameObject o) where T : Component, new()
	{
		// A 0.4 radius spans 0.8 units, so the round menu buttons, set 1.5 apart, never overlap.
		o.AddComponent<CircleCollider2D>().radius = 0.4f;
		return o.AddComponent<T>();
	}

	static TextMesh Label(string name, float x, float y, string text, GameObject parent = null, bool active = true)
	{
		var o = Make(name, x, y, parent, active);
		o.AddComponent<Renderer>();
		var mesh = o.AddComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}

	static GameObject Picture(string name, float x, float y, GameObject parent, bool active = true)
	{
		var o = Make(name, x, y, parent, active);
		o.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
		return o;
	}

	static AudioSource Sound(string name) => Make(name, 0, 0).AddComponent<AudioSource>();

	static void Bar()
	{
		var bar = Make("Bar", 0, 3.8f);
		// The Coins label is a child of the bar, and BarController fills it with the gamePoints
		// pref at Start.
		bar.AddComponent<BarController>().points = Label("Coins", 0.5f, 3.8f, string.Empty, bar);
	}

	static void Back()
	{
		Box<onClickBack>(Make("Back", -2, 3.6f), 0.5f, 0.5f);
		Sound("Backsound");
	}

	// The coins shop, inactive, with its item template; coinsShopController makes the seven items.
	static GameObject CoinsShop(AudioSource sound)
	{
		// The panel is made inactive, so it and the exit button that callers add under it take no
		// clicks until the panel is activated.
		var shop = Make("CoinsShop", 0, 0.5f, null, false);
		var controller = shop.AddComponent<coinsShopController>();
		controller.coinsShopTitle = Label("CoinsShopTitle", 0, 3.3f, "Coins shop", shop);
		controller.coinsShopTitle2 = Label("CoinsShopTitle2", 0, 3, "Get more coins", shop);
		controller.coinsItemNumber = 7;
		controller.coinsItemOffset = 0.6f;
		controller.coinsItemImageCoinsOffset = 1.2f;
		// The item is an inactive template whose seven pictures, quantities and prices line up by
		// index; index 6 reads "Watch video" instead of "Buy".
		var item = Make("CoinsItem", 0, 2.5f, shop, false);
		var items = Box<coinsItemController>(item, 3, 0.5f);
		var quantities = new[] { "400", "1000", "2500", "7000", "15000", "35000", "80" };
		items.coinsItemImages = Enumerable.Range(0, 7).Select(i => Picture("CoinsImage" + i, 0, 2.5f, item, false)).ToArray();
		items.coinsItemQuantities = Enumerable.Range(0, 7).Select(i => Label("Quantity" + i, 0, 2.5f, quantities[i], item, false).gameObject).ToArray();
		items.coinsItemPrices = Enumerable.Range(0, 7).Select(i => Label("Price" + i, 0, 2.5f, i < 6 ? "Buy" : "Watch video", item, false).gameObject).ToArray();
		items.separator = Picture("Separator", 0, 2.2f, item);
		items.timeText = Label("TimeText", 0, 2.5f, string.Empty, item, false);
		// When Instantiate copies this item, these fields and arrays are pointed at the copy's own
		// children. clickSound lies outside the item, so it stays shared.
		var click = item.AddComponent<onCoinsItemClick>();
		click.darkCover = Make("DarkCover", 0, 2.5f, item, false);
		click.clickSound = sound;
		item.AddComponent<UnityAdsController>();
		controller.coinsItemReference = item;
		return shop;
	}

	static void MainMenu()
	{
		var sound = Sound("ClickSound");
		var play = Make("Play", 0, -2);
		var rank = Make("Rank", -1.5f, -3.3f);
		var settings = Make("Settings", 0, -3.3f);
		var shop = Make("Shop", 1.5f, -3.3f);
		Picture("ShopIcon", 1.5f, -3.3f, shop);
		var coinsShop = CoinsShop(sound);
		var onPlay = Box<ClickOnPlay>(play, 2, 0.8f);
		onPlay.button = play;
		onPlay.soundClick = sound;
		Circle<ClickOnRank>(rank).button = rank;
		var onSettings = Circle<ClickOnSettings>(settings);
		onSettings.button = settings;
		onSettings.soundClick = sound;
		var onShop = Circle<ClickOnShop>(shop);
		onShop.shopButton = shop;
		onShop.playButton = play;
		onShop.rankButton = rank;
		onShop.settingsButton = settings;
		onShop.soundClick = sound;
		onShop.coinsShop = coinsShop;
		// Exit is a child of the inactive shop panel, so it takes clicks only while the panel is
		// active.
		var exit = Make("exit", 2, 3.3f, coinsShop);
		var onExit = Box<ClickOnExitShopMain>(exit, 0.5f, 0.5f);
		onExit.shopButton = shop;
		onExit.playButton = play;
		onExit.rankButton = rank;
		onExit.settingsButton = settings;
		onExit.coinsShop = coinsShop;
		onExit.exitButton = exit;
		Make("MainController", 0, 0).AddComponent<MainController>().shopButton = shop;
		Make("SoundController", 0, 0).AddComponent<SoundController>();
		Bar();
		Make("Purchaser", 0, 0).AddComponent<Purchaser>();
		Make("InappFacebookController", 0, 0).AddComponent<InappFacebookController>();
	}

	// Three levels: children 0 to 5 are the number, the logo, the "n/12" count, the lock, the price and the coins collider.
	static void SelectLevel()
	{
		var sound = Sound("ClickSound");
		var coinsShop = CoinsShop(sound);
		// The confirm pop-up starts hidden and has no collider, and each Buy collider below gets
		// both the pop-up and its controller.
		var popUp = Make("ConfirmPopUp", 0, 0, null, false);
		var confirm = popUp.AddComponent<confirmPopUpController>();
		var content = Make("Content", 0, -1.8f);
		var colliders = new List<BoxCollider2D>();
		for (var i = 1; i <= 3; i++)
		{
			// For i = 1, 2 and 3, the rows sit at y −1.8, −2.6 and −3.4, while levelId counts from
			// 0.
			var y = -1 - 0.8f * i;
			var level = Make("Level" + i, 0, y, content);
			// The level object has no collider, so a click can't reach it, and its loadLevel comes
			// through "send Level1 loadLevel".
			level.AddComponent<Button>();
			level.AddComponent<ClickOnButtonToLevel>().levelId = i - 1;
			var number = Label("Number" + i, -1.8f, y, string.Empty + i, level);
			Picture("LevelLogo" + i, -1, y, level);
			Make("Count" + i, 0, y, level).AddComponent<Text>();
			Picture("Lock" + i, 1, y, level);
			Label("LevelPrice" + i, 1.4f, y, "50", level);
			var buy = Make("Buy" + i, 1.9f, y, level);
			var coins = Box<manageCoinsLevelCollider>(buy, 0.5f, 0.5f);
			coins.coinsShop = coinsShop;
			coins.confirmPopUp = popUp;
			coins.popUpController = confirm;
			coins.levelNumber = number;
			colliders.Add(buy.GetComponent<BoxCollider2D>());
		}
		var controller = Make("SelectLevelController", 0, 0).AddComponent<SelectLevelController>();
		controller.content = content;
		controller.score = Make("Score", 0, 3.8f).AddComponent<Text>();
		var exit = Make("exit", 2, 3.3f, coinsShop);
		var onExit = Box<ExitSelectLevelCoinsShop>(exit, 0.5f, 0.5f);
		onExit.soundClick = sound;
		onExit.coinsShop = coinsShop;
		onExit.exitButton = exit;
		onExit.eventSystem = Make("EventSystem", 0, 0);
		onExit.colliders = colliders.ToArray();
		Make("Purchaser", 0, 0).AddComponent<Purchaser>();
		Back();
	}

	// Twelve logo buttons, each an Image with a child Image, the solved mark; LevelController.loadGame(i) is each one's click.
	static void Level()
	{
		var names = Make("LevelNameController", 0, 0).AddComponent<LevelNameController>();
		var content = Make("Content", 0, 1);
		for (var i = 0; i < 12; i++)
		{
			// Logos run four to a row, with x = −1.5 + i % 4 and y = 2 − i / 4 by integer
			// division, so Logo6 (i = 5) sits at (−0.5, 1).
			var logo = Make("Logo" + (i + 1), -1.5f + i % 4, 2 - i / 4, content);
			logo.AddComponent<Button>();
			logo.AddComponent<Image>();
			// The mark reads the logo's position that was just set, so it lands 0.3 to the right
			// of the logo and 0.3 below it.
			Make("Solved" + (i + 1), logo.transform.position.x + 0.3f, logo.transform.position.y - 0.3f, logo).AddComponent<Image>().sprite = new Sprite { name = "Solved" };
		}
		var controller = Make("LevelController", 0, 0).AddComponent<LevelController>();
		controller.nameController = names;
		controller.content = content;
		controller.title = Label("Title", 0, 3.3f, string.Empty);
		Back();
	}

	// Letter tiles (tag "Letter", 26 letters) and answer slots (tag "Answerletter", 26 letters and a blank last).
	static GameObject Tile(string name, string tag, int id, float x, float y, GameObject parent)
	{
		var tile = Make(name + id, x, y, parent);
		tile.tag = tag;
		// The 0.4 square box is smaller than the 0.45 spacing, so neighbouring tiles never share a
		// point.
		tile.AddComponent<BoxCollider2D>().size = new Vector2(0.4f, 0.4f);
		// All 26 letter pictures start hidden, with child i being letter 'a' + i, and in a slot
		// the blank picture is child 26.
		for (var c = 'a'; c <= 'z'; c++)
			Picture(c.ToString(), x, y, tile, false);
		if (tag == "Letter")
			tile.AddComponent<ClickOnLetter>().id = id;
		else
		{
			Picture("blank", x, y, tile, false);
			tile.AddComponent<ClickOnAnswerLetter>().id = id;
		}
		return tile;
	}

	static void Game()
	{
		var names = Make("NameController", 0, 0).AddComponent<NameController>();
		Bar();
		var game = Make("GameController", 0, 0).AddComponent<GameController>();
		game.nameController = names;
		game.spriteRd = Make("Logo", 0, 2).AddComponent<SpriteRenderer>();
		game.answersObject = Make("Answers", 0, 0.8f);
		// Slots run nine to a row as children of Answers. For example, i = 10 gives x = −1.8 +
		// 0.45 = −1.35 and y = 0.8 − 0.45 = 0.35.
		game.lettersAnswer = Enumerable.Range(0, 14).Select(i => Tile("Slot", "Answerletter", i, -1.8f + 0.45f * (i % 9), 0.8f - 0.45f * (i / 9), game.answersObject)).ToArray();
		// Letters run seven to a row with no parent, so i = 8 gives x = −0.9 and y = −2.
		game.letters = Enumerable.Range(0, 14).Select(i => Tile("Letter", "Letter", i, -1.35f + 0.45f * (i % 7), -1.5f - 0.5f * (i / 7), null)).ToArray();
		game.win = Make("Win", 0, -2.8f, null, false);
		Label("WinText", 0, -2.8f, "Correct!", game.win);
		// Skip, Reveal and Remove hold the cost labels 300, 60 and 30 and have no collider.
		game.skipPoints = Label("SkipPoints", 0, 3, "300", Make("Skip", 2, 3)).gameObject;
		game.revealPoints = Label("RevealPoints", 0, 2.5f, "60", Make("Reveal", 2, 2.5f)).gameObject;
		game.removePoints = Label("RemovePoints", 0, 2, "30", Make("Remove", 2, 2)).gameObject;
		game.fb = Make("fb", 0, 3);
		game.title = Label("Title", 0, 3.3f, string.Empty);
		var sounds = Make("Sounds", 0, 0);
		// All six sources share one object, so GetComponent<AudioSource> on it would give
		// soundClick, the first one added.
		game.soundClick = sounds.AddComponent<AudioSource>();
		game.soundBack = sounds.AddComponent<AudioSource>();
		game.soundReveal = sounds.AddComponent<AudioSource>();
		game.soundError = sounds.AddComponent<AudioSource>();
		game.soundPower = sounds.AddComponent<AudioSource>();
		game.soundWin = sounds.AddComponent<AudioSource>();
		Back();
	}

	static void Settings()
	{
		var labels = Make("settingsController", 0, 0).AddComponent<settingsController>();
		labels.title = Label("Title", 0, 3.3f, "Settings");
		labels.soundLabel = Label("SoundLabel", -1, 1.5f, "Sound");
		labels.shareLabel = Label("ShareLabel", -1, 0.7f, "Share");
		labels.rateUsLabel = Label("RateUsLabel", -1, -0.1f, "Rate us");
		labels.restartLabel = Label("RestartLabel", -1, -0.9f, "Restart");
		var sound = Make("Sound", 1.5f, 1.5f);
		var toggle = Box<onClickSound>(sound, 0.8f, 0.5f);
		// Both pictures start active, and neither is hidden here.
		toggle.soundOn = Picture("SoundOn", 1.5f, 1.5f, sound);
		toggle.soundOff = Picture("SoundOff", 1.5f, 1.5f, sound);
		toggle.soundClick = Sound("ClickSound");
		Make("SoundController", 0, 0).AddComponent<SoundController>();
		Back();
	}
}
