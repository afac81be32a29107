/*
 * Console driver for the example. It sets the prefs folder, registers and starts the game, then
 * reads commands line by line until end of input or "quit". Split turns each line into words and
 * Run dispatches them. An exception thrown by a command is printed as an error instead of ending
 * the loop, and Host.Quit runs once the loop exits.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

static class Program
{
	static void Main()
	{
		Console.OutputEncoding = Encoding.UTF8;
		// If Example.csproj is in the working directory, prefs lives beside it; otherwise
		// example/prefs is used, so the program runs from either folder.
		Host.SetPrefsFolder(Path.GetFullPath(File.Exists("Example.csproj") ? "prefs" : Path.Combine("example", "prefs")));
		ExampleGame.Register();
		ExampleGame.Start();
		while (true)
		{
			Console.Write("> ");
			string line = Console.ReadLine();
			// ReadLine returns null at end of input, which ends the session just as "quit" does.
			if (line == null)
				break;
			List<string> words = Split(line);
			if (words.Count == 0)
				continue;
			if (words[0] == "quit")
				break;
			try
			{
				Run(words);
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
		}
		Host.Quit();
	}

	/// <summary>
	/// A command with missing arguments throws on w[1] or w[2], and Main prints that as an error.
	/// </summary>
	static void Run(List<string> w)
	{
		switch (w[0])
		{
			case "wait":
				Host.RunSeconds(Num(w[1]));
				break;
			case "send":
				GameObject go = GameObject.Find(w[1]);
				if (go == null)
					Console.WriteLine("no object " + w[1]);
				else if (w.Count > 3)
					go.SendMessage(w[2], Arg(w[3]));
				else
					go.SendMessage(w[2]);
				break;
			case "touch":
				Host.Tap(new Vector3(Num(w[1]), Num(w[2]), 0));
				break;
			case "slide":
				GameObject.Find(w[1]).GetComponent<UISlider>().value = Num(w[2]);
				break;
			case "show":
				if (w.Count > 1)
				{
					GameObject top = GameObject.Find(w[1]);
					if (top == null)
						Console.WriteLine("no object " + w[1]);
					else
						Show(top.transform, "");
				}
				else
					foreach (Transform root in Roots())
						Show(root, "");
				break;
			default:
				Console.WriteLine("commands: wait S | send PATH METHOD [ARG] | touch X Y | show [PATH] | slide PATH V | quit");
				break;
		}
	}

	static object Arg(string s)
	{
		int i;
		// Invariant integer parsing: "3" becomes int 3, while "3.5" and "-x" stay strings.
		return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? (object)i : s;
	}

	static float Num(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static List<string> Split(string line)
	{
		List<string> words = new List<string>();
		StringBuilder word = null;
		bool quoted = false;
		foreach (char c in line)
		{
			// Quote marks toggle quoting and are not kept, but they do start a word. So `a "b c"
			// d` gives a, "b c", d, and a lone pair `""` gives one empty word.
			if (c == '"')
			{
				quoted = !quoted;
				word = word ?? new StringBuilder();
			}
			else if (char.IsWhiteSpace(c) && !quoted)
			{
				if (word != null)
					words.Add(word.ToString());
				word = null;
			}
			else
				(word = word ?? new StringBuilder()).Append(c);
		}
		if (word != null)
			words.Add(word.ToString());
		return words;
	}

	static IEnumerable<Transform> Roots()
	{
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
			if (t.parent == null)
				yield return t;
	}

	static void Show(Transform t, string indent)
	{
		// An inactive object is skipped together with its whole subtree.
		if (!t.gameObject.activeSelf)
			return;
		StringBuilder line = new StringBuilder(indent).Append(t.name);
		UILabel label = t.GetComponent<UILabel>();
		if (label != null)
			line.Append(" \"").Append(label.text).Append('"');
		UISprite sprite = t.GetComponent<UISprite>();
		if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName))
			line.Append(" [").Append(sprite.spriteName).Append(']');
		AudioSource music = t.GetComponent<AudioSource>();
		if (music != null)
			line.Append(" volume ").Append(music.volume.ToString(CultureInfo.InvariantCulture));
		BubbleBaseScript bubble = t.GetComponent<BubbleBaseScript>();
		if (bubble != null)
			line.Append(' ').Append(bubble.baseBubbleType);
		// Only bubbles and tutor objects print their world x and y, with at most two decimals.
		if (bubble != null || t.GetComponent<TutorAnimScript>() != null)
			line.Append(string.Format(CultureInfo.InvariantCulture, " ({0:0.##}, {1:0.##})", t.position.x, t.position.y));
		Console.WriteLine(line);
		foreach (Transform child in t)
			Show(child, indent + "  ");
	}
}
