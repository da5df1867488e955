// The example host: starts the game at "Main Menu" (or the scene named by the first argument) and
// drives it from commands on standard input, one a line; coordinates are GUI ones (origin top-left).
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Holoville.HOTween;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Register();
		Host.Output = Console.WriteLine;
		Host.Load(args.Length > 0 ? string.Join(" ", args) : "Main Menu");
		string line;
		// Stops once a command sets Host.HasQuit or standard input ends (ReadLine gives null);
		// each line is trimmed before it runs.
		while (!Host.HasQuit && (line = Console.ReadLine()) != null)
			Run(line.Trim());
	}

	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	public static void Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		// rest is the line after the first word with its inner spaces kept, so names with spaces
		// work: "load Level 3" gives rest "Level 3".
		string rest = line.Substring(words[0].Length).Trim();
		try
		{
			switch (words[0])
			{
				case "frames": Host.Frames(int.Parse(rest)); break;
				// Coordinates come from words 1 and 2, parsed with invariant culture so "0.5"
				// always means a half; a missing word throws IndexOutOfRangeException, which the
				// catch reports.
				case "click": Host.Click(Number(words[1]), Number(words[2])); break;
				case "hold": Host.Hold(Number(words[1]), Number(words[2])); break;
				case "release": Host.Release(); break;
				// Enum.Parse is case-sensitive here and throws ArgumentException for a name that
				// is not a KeyCode, which the catch reports.
				case "key": Host.KeyUp((KeyCode)Enum.Parse(typeof(KeyCode), rest)); break;
				case "load": Host.Load(rest); break;
				case "show": Show(); break;
				case "find": Find(rest); break;
				case "inspect": Inspect(rest); break;
				case "put": Put(words); break;
				case "prefs": foreach (var pref in Host.Prefs) Console.WriteLine("  " + pref.Key + " = " + pref.Value); break;
				case "quit": Host.Quit(); break;
				default: Console.WriteLine("unknown command: " + words[0]); break;
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is System.Collections.Generic.KeyNotFoundException)
		{
			// Only these four exception kinds are reported; any other exception thrown by a
			// command propagates out of Run and out of Main.
			Console.WriteLine("bad command: " + line);
		}
	}

	static void Show()
	{
		foreach (Host.GuiCall call in Host.Gui)
			Console.WriteLine("  " + call.ToString().Replace("\n", "\\n"));
		foreach (GameObject g in Host.Objects)
		{
			GUITexture t = g.GetComponent<GUITexture>();
			// Only enabled textures on objects that are active in the hierarchy are listed.
			if (t == null || !t.enabled || !g.activeInHierarchy) continue;
			Rect r = t.pixelInset;
			// pixelInset has its origin at the bottom left, so y is flipped to the top-left GUI
			// origin the click commands use: on a 480-pixel-high screen, an inset at y 440 with
			// height 40 prints at y 0.
			Console.WriteLine("  GUITexture " + g.name + " " + new Rect(r.x, Screen.height - r.y - r.height, r.width, r.height));
		}
	}

	static void Find(string tag)
	{
		foreach (GameObject g in Host.Objects.Where(o => o.tag == tag))
			Console.WriteLine("  " + g.name + " " + g.transform.position + (g.activeInHierarchy ? "" : " inactive"));
	}

	static GameObject Named(string name)
	{
		// Sorting by !activeInHierarchy puts active objects first, because false orders before
		// true, and OrderBy is stable, so among several objects of one name the first active one
		// in Host.Objects wins.
		GameObject g = Host.Objects.Where(o => o.name == name).OrderBy(o => !o.activeInHierarchy).FirstOrDefault();
		if (g == null) Console.WriteLine("no object named " + name);
		return g;
	}

	static void Put(string[] words)
	{
		// The last three words are x, y and z, and the words between the command and them form the
		// name: "put Bonus Box 1 2 3" takes two words, giving "Bonus Box".
		GameObject g = Named(string.Join(" ", words.Skip(1).Take(words.Length - 4)));
		if (g != null)
			g.transform.position = new Vector3(Number(words[^3]), Number(words[^2]), Number(words[^1]));
	}

	static void Inspect(string name)
	{
		GameObject g = Named(name);
		if (g == null) return;
		Transform t = g.transform;
		Console.WriteLine("  " + g.name + " tag " + g.tag + (g.activeInHierarchy ? " active" : " inactive") + " position " + t.position
			+ " euler " + t.eulerAngles + " scale " + t.localScale + " parent " + (t.parent == null ? "none" : t.parent.name)
			+ " children " + t.childCount + " tweens " + HOTween.TweensOf(t));
		foreach (Component c in Host.ComponentsOf(g))
		{
			// Public instance fields, inherited ones included, plus the static fields, public or
			// not, that the component's own type declares.
			var fields = c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
				.Concat(c.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly));
			// Static fields are read with a null target and instance fields from the component.
			Console.WriteLine("  " + c.GetType().Name + ": " + string.Join(", ", fields.Select(f => f.Name + "=" + Text(f.GetValue(f.IsStatic ? null : c)))));
		}
	}

	static string Text(object value)
	{
		// A UnityEngine.Object that compares equal to null through its == operator prints as null
		// rather than as its name.
		if (value == null || (value is UnityEngine.Object o && o == null)) return "null";
		if (value is UnityEngine.Object named) return named.name;
		// A string is enumerable but is printed whole; every other non-enumerable value goes
		// through invariant-culture conversion.
		if (value is string || !(value is IEnumerable list)) return Convert.ToString(value, CultureInfo.InvariantCulture);
		// Collections print their items recursively, space-separated inside brackets: an int array
		// holding 1 and 2 gives "[1 2]".
		return "[" + string.Join(" ", list.Cast<object>().Select(Text)) + "]";
	}
}
