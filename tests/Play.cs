/*
 * Supplies the harness for the game and menu tests: the constructor sends console output into a
 * buffer, resets the store to unpaid, points PlayerPrefs at a fresh temp file, registers the
 * scenes and opens MainMenu. Tests then drive play only through Do, which hands each command to
 * Program.Command and returns what it printed. Dispose releases every key, puts the console back
 * and deletes the file.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the example from empty prefs in a file of its own and plays typed commands.
public abstract class Play : IDisposable
{
	readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter();
	/// <summary>
	/// GetTempFileName creates an empty file with a new name, so each test's prefs start empty.
	/// </summary>
	protected readonly string prefs = Path.GetTempFileName();

	protected Play()
	{
		Console.SetOut(output);
		IAPButton.paid = false;
		PlayerPrefs.Load(prefs);
		Scenes.Register();
		Host.Open("MainMenu");
	}

	// What the commands printed.
	protected string Do(params string[] commands)
	{
		// Clearing first makes the result only this call's output.
		output.GetStringBuilder().Clear();
		foreach (var command in commands)
		{
			Program.Command(command);
		}
		return output.ToString();
	}

	protected string Round(int level = 1) => Do("wait 0.02", "click Play", "wait 0.04", "click Level" + level, "wait 0.04");

	protected static GameObject Player => GameObject.FindGameObjectWithTag("Player");
	protected static GameObject[] Enemies => GameObject.FindGameObjectsWithTag("Enemy");
	/// <summary>
	/// A line matches when its trimmed text is the name or starts with the name and a space, so
	/// "Level4 (disabled)" matches Level4.
	/// </summary>
	protected static bool Shows(string show, string name) => show.Split('\n').Any(l => l.Trim() == name || l.Trim().StartsWith(name + " "));

	public void Dispose()
	{
		// Releasing every key stops a key held in one test from staying down into the next.
		foreach (var key in Enum.GetValues<KeyCode>())
		{
			Host.Release(key);
		}
		Console.SetOut(console);
		File.Delete(prefs);
	}
}
