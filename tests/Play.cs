// Drives the game through the example's scenes as the host plays them: reset, load, frames, clicks.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	/// <summary>A fresh run (empty prefs, or those the action sets) starting at the scene.</summary>
	public static void Start(string scene, System.Action prefs = null)
	{
		Host.Reset();
		Scenes.Register();
		if (prefs != null) prefs();
		Host.Load(scene);
	}

	public static void Frames(int count) { Host.Frames(count); }

	public static Host.GuiCall Drawn(string content)
	{
		return Host.Gui.LastOrDefault(c => c.content == content);
	}

	public static bool Shows(string content) { return Drawn(content) != null; }

	/// <summary>Clicks the middle of what was drawn with that texture or text; the click takes two frames.</summary>
	public static void Click(string content) { Press(Drawn(content).rect); }

	public static void Press(Rect r)
	{
		Host.Click(r.x + r.width / 2, r.y + r.height / 2);
		Host.Frames(2);
	}

	public static T Get<T>(string name) where T : Component
	{
		return Host.Objects.First(o => o.name == name).GetComponent<T>();
	}

	public static bool Logged(string line) { return Host.Log.Contains(line); }

	public static void NoErrors()
	{
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("[exception]"));
	}
}
