/*
 * Start clears the stub engine, registers the builders from Scenes, loads "main" and runs one
 * frame, so the scene's Start methods have run before the first command arrives. Execute splits
 * each line into words. For click and tap, it turns a named object's world position into a screen
 * point through Camera.main and lets the engine hit-test there. For send, it calls a method
 * through SendMessage. Each of these then runs 0.1 seconds of frames, so queued scene loads and
 * coroutines move on.
 */
using System;
using System.Linq;
using UnityEngine;

// The host: starts the game in "main" and runs typed commands, one a line, until quit or the end of the input.
public static class Program
{
	public static void Main()
	{
		Start();
		string line;
		while ((line = Console.ReadLine()) != null && Execute(line)) { }
	}

	public static void Start()
	{
		Engine.Reset();
		Scenes.Register();
		Engine.Load("main");
		Engine.Frame();
	}

	public static bool Execute(string line)
	{
		// A blank or all-space line gives no words and is skipped without an echo.
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		Console.WriteLine("> " + line.Trim());
		// A person's click, tap or button press is followed by a tenth of a second of frames.
		var target = words.Length > 1 ? Find(words[1]) : null;
		switch (words[0])
		{
			case "quit":
				return false;
			case "show":
				Show();
				return true;
			// Without a number, the line falls through to the help text. "wait 2" runs 100 frames
			// of 0.02 seconds.
			case "wait" when words.Length == 2 && float.TryParse(words[1], out var seconds):
				Engine.Run(seconds);
				return true;
			case "click" when target != null:
				// The frames still run when no enabled collider lies under the point.
				if (!Engine.Click(Camera.main.WorldToScreenPoint(target.transform.position)))
					Console.WriteLine("nothing to click at " + words[1]);
				Engine.Run(0.1f);
				return true;
			case "tap" when target != null:
				Engine.Touch(Camera.main.WorldToScreenPoint(target.transform.position));
				Engine.Run(0.1f);
				return true;
			case "send" when target != null && words.Length >= 3:
				var text = string.Join(" ", words.Skip(3));
				// With exactly three words, no argument is sent. Otherwise the words after the
				// method are joined by spaces and sent as an int if they parse, so "send X m 5"
				// passes 5 and "send X m a b" passes "a b".
				target.SendMessage(words[2], words.Length == 3 ? null : int.TryParse(text, out var number) ? number : (object)text);
				Engine.Run(0.1f);
				return true;
			case "click":
			case "tap":
			case "send":
				Console.WriteLine(words.Length > 1 ? "no active object " + words[1] : "which object?");
				return true;
			default:
				Console.WriteLine("commands: click NAME, tap NAME, send NAME METHOD [ARG], wait SECONDS, show, quit (NAME#N: the N-th of that name)");
				return true;
		}
	}

	// An active object by name; the copies that Instantiate makes answer to their original's name, NAME#N picks the N-th.
	public static GameObject Find(string name)
	{
		var parts = name.Split('#');
		var found = Engine.activeObjects.Where(o => o.name == parts[0] || o.name == parts[0] + "(Clone)").ToList();
		// For "Logo#2" this is the third match in creation order. A missing or unparsable suffix
		// means 0, and a number past the matches gives null.
		var index = parts.Length > 1 && int.TryParse(parts[1], out var n) ? n : 0;
		return index < found.Count ? found[index] : null;
	}

	static void Show()
	{
		Console.WriteLine("scene: " + Engine.scene);
		foreach (var root in Engine.activeObjects.Where(o => o.transform.parent == null).ToList())
			Show(root, 1);
		Console.WriteLine("prefs: " + string.Join(", ", PlayerPrefs.All.Select(p => p.Key + "=" + p.Value)));
		Console.WriteLine("volume: " + AudioListener.volume);
	}

	static void Show(GameObject o, int depth)
	{
		var line = new string(' ', 2 * depth) + o.name;
		var text = o.GetComponent<TextMesh>()?.text ?? o.GetComponent<UnityEngine.UI.Text>()?.text;
		var sprite = o.GetComponent<SpriteRenderer>()?.sprite ?? o.GetComponent<UnityEngine.UI.Image>()?.sprite;
		var color = o.GetComponent<SpriteRenderer>()?.color;
		if (text != null)
			line += " \"" + text + "\"";
		if (sprite != null)
			line += " [" + sprite.name + "]";
		// The colour is printed only when green is below 255, so the default white sprites add
		// nothing.
		if (color.HasValue && color.Value.g < 255)
			line += " (" + color.Value.r + "," + color.Value.g + "," + color.Value.b + ")";
		Console.WriteLine(line);
		for (var i = 0; i < o.transform.childCount; i++)
			if (o.transform.GetChild(i).gameObject.activeSelf)
				Show(o.transform.GetChild(i).gameObject, depth + 1);
	}
}
