// Endless through the example's scenes: run, pooled enemies, coins, pause, the board.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Holoville.HOTween;
using UnityEngine;
using Xunit;

public class EndlessTests
{
	/// <summary>
	/// Clone names of the three pooled enemy kinds. Enemies matches the scene against these. Index
	/// 0 is the soldier group, which the reuse test expects to carry no tween, and index 2 is the
	/// space ship, whose placement z values are collected.
	/// </summary>
	static readonly string[] Pooled = { "Soldier Group(Clone)", "Turret(Clone)", "Space Ship(Clone)" };

	/// <summary>Past the 3 s countdown, then holds the upper half of the right pad (+x).</summary>
	static Transform Run(int frames)
	{
		Play.Frames(200);
		Host.Hold(1044, 300);
		Play.Frames(frames);
		// With frames 0 the joystick is already held when Run returns, so callers can step frames
		// themselves and sample the returned player transform.
		return PlayerEndless.playerStaticTransform;
	}

	static void PauseButton()
	{
		Rect r = Play.Get<GUITexture>("Pause Image").pixelInset;
		// The inset's vertical centre is mirrored against Screen.height before Host.Click. An
		// inset at y 10 with height 20 on a 720-high screen is clicked at y 700.
		Host.Click(r.x + r.width / 2, Screen.height - r.y - r.height / 2);
		// Two frames pass so the click is handled before the caller clicks a pause-menu button.
		Play.Frames(2);
	}

	static IEnumerable<GameObject> Enemies() { return Host.Objects.Where(o => Pooled.Contains(o.name)); }

	/// <summary>
	/// Transform enumerates only its direct children, so this adds the root's tweens to those of
	/// each immediate child. A turret with one spinning head counts 0 + 1 = 1.
	/// </summary>
	static int Tweens(GameObject e) { return HOTween.TweensOf(e.transform) + e.transform.Cast<Transform>().Sum(c => HOTween.TweensOf(c)); }

	/// <summary>
	/// The board always has nine entries, and "0" fills any that are unset.
	/// </summary>
	static string[] Scores() { return SafePlayerPrefsX.GetStringArray("Scores", "0", 9); }

	// the GUI log holds texts in quotes
	static string Q(string text) { return "\"" + text + "\""; }

	/// <summary>
	/// Signed shortest turn in degrees, in [-180, 180). The +540 keeps C#'s remainder non-negative.
	/// From 350 to 10: (-340 + 540) % 360 - 180 = 20. From 10 to 350 it gives -20.
	/// </summary>
	static float Turn(float from, float to) { return ((to - from) % 360 + 540) % 360 - 180; }

	[Fact]
	public void EndlessFromTheMainMenuRunsAndItsScoreAndCoinsReachTheMenuBoard()
	{
		Play.Start("Main Menu", () =>
		{
			PlayerPrefs.SetInt("Coin Count", 7);
			SafePlayerPrefsX.SetStringArray("Scores", new[] { "50.0", "20.0", "0", "0", "0", "0", "0", "0", "0" });
		});
		// The seeded 7 coins plus the 5 picked up on the way give the 12 expected after returning
		// to the menu.
		Play.Frames(30);
		Play.Click("endlessTexture");
		Play.Frames(200);
		Host.Hold(255, 300); // the menu put the joystick on the left
		Play.Frames(300);
		Assert.InRange(PlayerEndless.instance.Score(), 29f, 31f);
		Assert.True(Play.Shows(Q(" x 12")));
		PauseButton();
		Play.Click("mainMenuTxtr");
		Play.Frames(32);
		Assert.Equal(12, PlayerPrefs.GetInt("Coin Count", -1));
		Play.Click("highScore");
		// Spaces and quotes are stripped from each label, so every board row compares as
		// name:score.
		string[] rows = Host.Gui.Where(c => c.kind == "Label").Select(c => c.content.Replace(" ", "").Trim('"')).ToArray();
		// The run's score of about 30 goes between the seeded 50.0 and 20.0. Rows that are still
		// unset read "--:--".
		Assert.Equal(new[] { "--:50.0", "Player:" + Scores()[1], "--:20.0", "--:--" }, rows.Take(4));
		Assert.Equal(9, rows.Length);
		Play.NoErrors();
	}

	[Fact]
	public void HeldJoystickRunsTheBouncingPlayerAlongXWithScoreAndCoinsAwayFromIt()
	{
		Play.Start("Endless");
		Transform p = Run(0);
		// low and high give the bounce span. landings counts every grounded frame, not distinct
		// landings.
		float low = 99, high = -99, landings = 0;
		for (int f = 0; f < 300; f++, Play.Frames(1))
		{
			low = Math.Min(low, p.position.y);
			high = Math.Max(high, p.position.y);
			landings += p.GetComponent<CharacterController>().isGrounded ? 1 : 0;
		}
		Assert.True(p.position.x > 29 && p.position.x < 31 && Math.Abs(p.position.z) < 0.5f && high - low > 2 && landings >= 3);
		// The distance label shows x to one decimal, and with the joystick on the right it is
		// drawn at x 10.
		Assert.Equal(10, Play.Drawn(Q(p.position.x.ToString("F1"))).rect.x); // away from the joystick
		Assert.Equal(10, Play.Drawn(Q(" x " + PlayerEndless.instance.coinCount)).rect.x);
		// After release, two frames let the controller settle. Over the next 60 frames x must hold
		// to two decimals.
		Host.Release();
		Play.Frames(2);
		float x = p.position.x;
		Play.Frames(60);
		Assert.Equal(x, p.position.x, 2);
	}

	[Fact]
	public void EnemiesArePlacedAheadFromThePoolsAndGoBackFiftyBehindToBeUsedAgain()
	{
		Play.Start("Endless");
		// The countdown is not skipped here, so the 3200 frames include it.
		Host.Hold(1044, 300);
		var uses = new Dictionary<GameObject, int>();
		var was = new Dictionary<GameObject, bool>();
		List<float> placedX = new List<float>(), shipZ = new List<float>();
		for (int f = 0; f < 3200; f++)
		{
			Play.Frames(1);
			float px = PlayerEndless.playerStaticTransform.position.x;
			foreach (GameObject e in Enemies())
			{
				Vector3 at = e.transform.position;
				// was holds each enemy's activeSelf from the previous frame, so the checks below
				// see both the frame it was switched on and the frame it was switched off.
				bool on = e.activeSelf, before = was.TryGetValue(e, out bool b) && b;
				was[e] = on;
				if (on && !before)
				{
					// A fresh placement is always on a multiple of 10, strictly ahead and under 40
					// ahead.
					Assert.True(at.x > px && at.x < px + 40 && at.x % 10 == 0);
					placedX.Add(at.x);
					uses[e] = uses.GetValueOrDefault(e) + 1;
					if (e.name == Pooled[2]) shipZ.Add(at.z);
				}
				// Release happens only once an enemy is more than 50 behind, before it reaches 57,
				// and with its tweens killed.
				if (before && !on) Assert.True(px - at.x > 50 && px - at.x < 57 && Tweens(e) == 0);
				// in use: near enough, one endless sway or spin tween (none for a soldier)
				if (on) Assert.True(px - at.x < 57 && Tweens(e) == (e.name == Pooled[0] ? 0 : 1));
			}
		}
		// No x is placed twice.
		Assert.Equal(placedX.Count, placedX.Distinct().Count());
		foreach (string name in Pooled)
		{
			// Each pool keeps exactly five instances, and at least one of them was placed more
			// than once, which shows reuse.
			Assert.Equal(5, Host.Objects.Count(o => o.name == name));
			Assert.Contains(uses, u => u.Key.name == name && u.Value > 1);
		}
		Assert.True(shipZ.Any(z => z < -4) && shipZ.Any(z => z > -4));
		Play.NoErrors();
	}

	[Fact]
	public void TurretHeadsSpinEitherWayAndShipsSwayAwayFromTheirSideOfMinusFour()
	{
		Play.Start("Endless");
		Play.Frames(200);
		PlayerEndless p = PlayerEndless.instance;
		var ways = new HashSet<int>();
		GameObject turret = null;
		for (int i = 0; i < 12; i++)
		{
			// The previous turret goes back first, so the same pooled instances cycle and any spin
			// state must be reset on every GetElement.
			if (turret != null) p.turretPool.ReleaseElement(turret, true);
			turret = p.turretPool.GetElement(new Vector3(20, 1, 0));
			Transform head = turret.transform.GetChild(0);
			float a = head.eulerAngles.y;
			Play.Frames(10);
			// The sign of the turn over 10 frames gives the spin direction. Across 12 draws both
			// -1 and 1 must appear.
			ways.Add(Math.Sign(Turn(a, head.eulerAngles.y)));
			Assert.Equal(0f, turret.transform.eulerAngles.y);
		}
		Assert.Equal(new HashSet<int> { -1, 1 }, ways);
		// A ship placed below -4 in z sways up past -5. One placed above -4 sways down below -3.
		GameObject low = p.spacePool.GetElement(new Vector3(20, 6, -6)), high = p.spacePool.GetElement(new Vector3(30, 6, -2));
		Play.Frames(60);
		Assert.True(low.transform.position.z > -5 && high.transform.position.z < -3);
	}

	// steps frames; the times new soldier bullets appeared
	static List<float> Shots(int frames, HashSet<GameObject> seen)
	{
		var times = new List<float>();
		for (int f = 0; f < frames; f++)
		{
			Play.Frames(1);
			// seen.Add is false for bullets already counted, so each bullet contributes exactly
			// one time: the time of the first frame it exists.
			times.AddRange(Host.Objects.Where(o => o.name == "Soldier Bullet(Clone)" && seen.Add(o)).Select(o => Time.time).ToList());
		}
		return times;
	}

	[Fact]
	public void SoldierInRangeTurnsToThePlayerAndFiresEveryCallTimeAlsoAfterReuse()
	{
		Play.Start("Endless");
		Play.Frames(200);
		// Active enemies are sent far away so that only the group taken below can fire.
		foreach (GameObject e in Enemies().Where(e => e.activeSelf)) e.transform.position = new Vector3(1000, 1, 0);
		ObjectPool pool = PlayerEndless.instance.soldierPool;
		GameObject group = pool.GetElement(new Vector3(10, 1, 3)), again;
		float call = PlayerEndless.soldierCallTime, enabled = Time.time;
		var seen = new HashSet<GameObject>();
		List<float> shots = Shots(60, seen);
		Transform soldier = group.transform.GetChild(0);
		Vector3 to = PlayerEndless.playerStaticTransform.position - soldier.position;
		// The soldier's yaw must lie within 10 degrees of the bearing to the player plus 180.
		Assert.InRange(Turn(soldier.eulerAngles.y, (float)(Math.Atan2(to.x, to.z) * 180 / Math.PI) + 180), -10f, 10f);
		// Frames for two call periods at 60 per second, plus 30 for margin.
		shots.AddRange(Shots((int)(call * 2 * 60) + 30, seen));
		Assert.Equal(2, shots.Count);
		// The first shot comes one call time after enabling, and the second one more call time
		// later, each within 0.05 s.
		Assert.InRange(shots[0] - enabled, call, call + 0.05f);
		Assert.InRange(shots[1] - shots[0], call, call + 0.05f);
		// At x -51 the group is more than 50 behind the player, so one frame releases it.
		group.transform.position = new Vector3(-51, 1, 3);
		Play.Frames(1);
		Assert.False(group.activeSelf);
		Play.Frames(360);
		// Elements are drawn until the same group returns. The single shot one call time after
		// re-enabling shows that reuse restarts its timer.
		do again = pool.GetElement(new Vector3(1000, 1, 0)); while (again != group);
		group.transform.position = new Vector3(10, 1, 3);
		enabled = Time.time;
		shots = Shots((int)(call * 60) + 10, seen);
		Assert.Single(shots);
		Assert.InRange(shots[0] - enabled, call, call + 0.05f);
	}

	[Theory, InlineData(0), InlineData(1)]
	public void EnemyJumpAndPickupSoundsPlayOnlyWhenSoundIsOn(int sound)
	{
		Play.Start("Endless", () => PlayerPrefs.SetInt("Sound", sound));
		Host.Hold(1044, 300);
		var played = new HashSet<string>();
		for (int f = 0; f < 1400; f++, Play.Frames(1))
			foreach (GameObject g in Host.Objects)
				if (g.GetComponent<AudioSource>() is AudioSource a && a.isPlaying) played.Add(g.name);
		// With sound off nothing may play. With it on, Superset only limits which names may play.
		if (sound == 0) Assert.Empty(played);
		else Assert.Superset(new HashSet<string> { "Player", "Soldier", Pooled[1], Pooled[2], "Coin Effect(Clone)" }, played);
	}

	[Fact]
	public void CoinsAreCountedWithTheirEffectAndGroupsGoWhenEmptyOrFortyPast()
	{
		Play.Start("Endless");
		// Both groups are captured before the run, because Unity's == turns a destroyed group into
		// null.
		GameObject first = Host.Objects.First(o => o.name == "Coins 20"), next = Host.Objects.First(o => o.name == "Coins 50");
		Transform p = Run(0);
		bool effect = false;
		for (int f = 0; f < 320; f++, Play.Frames(1)) effect |= Host.Objects.Any(o => o.name == "Coin Effect(Clone)");
		// All five coins of the first group are counted, the effect appears and the emptied group
		// is destroyed.
		Assert.True(PlayerEndless.instance.coinCount == 5 && effect && first == null && Play.Shows(Q(" x 5")));
		// At z 5 the player runs past the second group without touching it.
		p.position = new Vector3(p.position.x, p.position.y, 5); // off the coins' line
		// Until x passes 90, which is 40 past 50, the untouched group keeps all five coins. The
		// frame after that it is gone.
		while (p.position.x - 50 <= 40)
		{
			Assert.True(next != null && next.transform.childCount == 5);
			Play.Frames(1);
		}
		Assert.True(next == null);
		Assert.Equal(5, PlayerEndless.instance.coinCount);
	}

	[Fact]
	public void PauseReplayPutsTheRunsScoreInItsRowAndRestartsEndless()
	{
		// A score of about 30 belongs between 40.0 and 20.0, so it takes index 6 and 5.0 drops off
		// the end.
		Play.Start("Endless", () => SafePlayerPrefsX.SetStringArray("Scores", new[] { "90.0", "80.0", "70.0", "60.0", "50.0", "40.0", "20.0", "10.0", "5.0" }));
		Run(300);
		Host.Release();
		PauseButton();
		string score = PlayerEndless.instance.Score().ToString("F1", CultureInfo.InvariantCulture);
		Play.Click("replayTxtr");
		Play.Frames(2);
		Assert.Equal(new[] { "90.0", "80.0", "70.0", "60.0", "50.0", "40.0", score, "20.0", "10.0" }, Scores());
		Assert.Equal("Player", SafePlayerPrefsX.GetStringArray("Scores Name", "--", 9)[6]);
		// The scene is loaded twice: once at start and once by the replay.
		Assert.Equal(2, Host.Log.Count(l => l == "[load] Endless"));
		Assert.Equal(0f, PlayerEndless.instance.Score());
		Play.NoErrors();
	}

	[Fact]
	public void PauseJoystickButtonSwapsTheJoystickTheCameraButtonAndTheScoreSide()
	{
		Play.Start("Endless");
		Play.Frames(200);
		Swap("joyPosRight", 0, 94.8f, 1152, 1057);
		Play.Click("resumeTxtr");
		// 190 frames to get past the resume countdown before holding the left pad.
		Play.Frames(190);
		Host.Hold(255, 300);
		Play.Frames(60);
		// The joystick now sits on the left, so holding at x 255 moves the player about 6 along
		// +x.
		Assert.InRange(PlayerEndless.playerStaticTransform.position.x, 5f, 7f);
		Host.Release();
		Swap("joyPosLeft", 1, 884.1f, 0, 10);
	}

	// pause, the joystick button; where the pad, camera button and coin label went
	static void Swap(string icon, int side, float pad, float cam, float label)
	{
		PauseButton();
		Play.Click(icon);
		Assert.Equal(side, PlayerPrefs.GetInt("JoystickPos", -1));
		Assert.Equal(pad, Play.Get<GUITexture>("Joystick").pixelInset.x, 1);
		Assert.Equal(new[] { cam, label }, new[] { Play.Get<GUITexture>("CamMode").pixelInset.x, Play.Drawn(Q(" x 0")).rect.x });
	}
}
