// The start: does Unity's part. Opens the MainMenu scene (Scenes.cs) and plays the commands typed on
// standard input, one a line; at the end of input it saves PlayerPrefs, as Unity does on quit.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Prefs load before any scene is built, so whatever a scene reads from them already holds the
	/// stored values; Save comes only after input ends.
	/// </summary>
	public static void Main()
	{
		PlayerPrefs.Load(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".bubbleshooter-prefs"));
		Scenes.Register();
		Host.Open("MainMenu");
		for (string line; (line = Console.ReadLine()) != null;)
		{
			Command(line);
		}
		PlayerPrefs.Save();
	}

	public static void Command(string line)
	{
		// Splitting into at most two parts keeps spaces inside the argument; with the trims,
		// "click  Play " gives command click and name Play.
		string[] words = line.Trim().Split(' ', 2);
		string arg = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
			case "click":
				Use<Button>(arg, b => b.onClick.Invoke());
				break;
			case "hold":
				Use<PointerHold>(arg, h => h.onDown.Invoke());
				break;
			case "release":
				Use<PointerHold>(arg, h => h.onUp.Invoke());
				break;
			case "keydown":
			case "keyup":
				// TryParse ignores case, so "space" gives Space, but it also takes a bare number
				// such as "40" that names no key, which IsDefined turns away.
				if (!Enum.TryParse(arg, true, out KeyCode key) || !Enum.IsDefined(key))
				{
					Console.WriteLine("no key " + arg + ", keys: " + string.Join(" ", Enum.GetNames<KeyCode>()));
				}
				else if (words[0] == "keydown")
				{
					Host.Press(key);
				}
				else
				{
					Host.Release(key);
				}
				break;
			case "wait":
				if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
				{
					Console.WriteLine("wait SECONDS");
				}
				// A failed parse leaves seconds at 0, so no frame runs; otherwise frames are 0.02
				// s each, so "wait 0.5" runs 25 and "wait 0.01" runs none.
				for (int i = 0; i < Math.Round(seconds / 0.02); i++)
				{
					Host.Frame();
				}
				break;
			case "show":
				Console.WriteLine("scene " + Host.scene);
				foreach (var root in Host.roots.ToList())
				{
					Show(root, "");
				}
				break;
			case "":
				break;
			default:
				Console.WriteLine("commands: click NAME, hold NAME, release NAME, keydown KEY, keyup KEY, wait SECONDS, show");
				break;
		}
	}

	// Only a button that is active and enabled takes the pointer.
	static void Use<T>(string name, Action<T> press) where T : MonoBehaviour
	{
		// Inactive objects are searched too, so the message can tell a missing name from a
		// switched-off one; among repeated names the first usable one wins, as with GamePlay's two
		// Home buttons, where only the one on the active panel answers.
		var found = Host.All().Where(g => g.name == name).Select(g => g.GetComponent<T>()).Where(c => c != null).ToList();
		var ready = found.FirstOrDefault(c => c.enabled && c.gameObject.activeInHierarchy);
		if (ready != null)
		{
			press(ready);
		}
		else
		{
			Console.WriteLine(found.Count == 0 ? "no button " + name : name + " is not active or not enabled");
		}
	}

	// The active objects: names, where each sprite is, what each text says.
	static void Show(Transform t, string indent)
	{
		var go = t.gameObject;
		if (!go.activeSelf)
		{
			return;
		}
		string line = indent + go.name;
		var sprite = go.GetComponent<SpriteRenderer>();
		if (sprite != null)
		{
			// A sprite whose right axis points toward negative x reads as facing left; alpha is
			// printed only below 1.
			line += " at (" + Round(t.position.x) + ", " + Round(t.position.y) + ")" + (t.right.x < 0 ? " facing left" : "") + (sprite.color.a < 1 ? " alpha " + Round(sprite.color.a) : "");
		}
		var text = go.GetComponent<Text>();
		if (text != null)
		{
			line += " \"" + text.text + "\"";
		}
		var button = go.GetComponent<Button>();
		if (button != null && !button.enabled)
		{
			line += " (disabled)";
		}
		Console.WriteLine(line);
		for (int i = 0; i < t.childCount; i++)
		{
			Show(t.GetChild(i), indent + "  ");
		}
	}

	/// <summary>
	/// Adding 0.0 turns a rounded negative zero, as from -0.001, into plain zero, so it prints 0.00
	/// rather than -0.00.
	/// </summary>
	static string Round(float v) => (Math.Round(v, 2) + 0.0).ToString("0.00", CultureInfo.InvariantCulture);
}
