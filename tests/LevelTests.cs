/*
 * Plays the level scenes through the Play and Host helpers and checks tiles, hazards, enemies, HUD
 * and menus. Start loads a level, steps 185 frames past its countdown and caches the player, its
 * transform and its CharacterController. It also switches the GameManager on "Directional Light"
 * on only for tests that want the falling floor. Land drops the ball onto a named tile and steps
 * until the ball is grounded. Seconds turns a time into 60-per-second frames. Dispose runs after
 * each test, so every test also fails on logged errors.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Playing "Level 1" as the example builds it.</summary>
public class LevelTests : System.IDisposable
{
	/// <summary>
	/// Set only by Start. Tests that call Play.Start directly must not read these fields.
	/// </summary>
	Player player;
	Transform ball;
	CharacterController controller;

	/// <summary>Level N after its start countdown, with the falling floor stopped unless wanted.</summary>
	void Start(int level = 1, bool fallingFloor = false)
	{
		Play.Start("Level " + level);
		Play.Frames(185);
		player = Play.Get<Player>("Player");
		ball = player.transform;
		controller = player.GetComponent<CharacterController>();
		// While disabled, this GameManager leaves mainFloorList and the floor tiles untouched, so
		// the tiles stay in place for Land.
		Play.Get<GameManager>("Directional Light").enabled = fallingFloor;
	}

	public void Dispose() { Play.NoErrors(); }

	static Transform Tile(string name, float x = -1)
	{
		// A negative x matches any tile with the name, otherwise x must match exactly. First
		// throws when nothing matches.
		return Host.Objects.First(o => o.name == name && (x < 0 || o.transform.position.x == x)).transform;
	}

	/// <summary>Puts the ball just above the tile and runs frames until it has landed there.</summary>
	Transform Land(string name, float x = -1)
	{
		Transform tile = Tile(name, x);
		ball.position = tile.position + new Vector3(0, 1.05f, 0);
		// i == 0 forces at least one frame, because isGrounded can still be true from the previous
		// landing. Waiting is capped at 200 frames.
		for (int i = 0; i < 200 && (i == 0 || !controller.isGrounded); i++) Play.Frames(1);
		return tile;
	}

	/// <summary>
	/// One extra frame makes sure the time has fully passed: 0.25 s gives 16 frames and 10.1 s
	/// gives 607.
	/// </summary>
	static float Seconds(float s) { Play.Frames((int)(s * 60) + 1); return s; }

	/// <summary>
	/// Waits out the shield that a level starts with, so that hazards can act on the ball.
	/// </summary>
	void ShieldGone() { Seconds(10.1f); Assert.False(Player.shieldToggle); }

	[Fact]
	public void PlayingCountsDownThenTheHeldJoystickMovesTheBouncingBall()
	{
		Play.Start("Level 1");
		// Each countdown digit lasts 60 frames, and timeScale stays 0 until the last one is gone.
		Play.Frames(30);
		Assert.True(Play.Shows("guiNum3"));
		Assert.Equal(0, Time.timeScale);
		Play.Frames(60);
		Assert.True(Play.Shows("guiNum2"));
		Play.Frames(60);
		Assert.True(Play.Shows("guiNum1"));
		Play.Frames(40);
		Assert.False(Play.Shows("guiNum1"));
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("LEVEL 1", Play.Get<TextMesh>("Level Name").text);
		foreach (string hud in new[] { "\" x 5\"", "\"max\"", "\" 99\"", "shieldTexture", "progBarIcon" })
			Assert.True(Play.Shows(hud), hud);

		Transform ball = Play.Get<Player>("Player").transform, camera = Play.Get<PlayerCamera>("Main Camera").transform;
		Host.Hold(1044, 330);
		float low = 99, high = -99;
		for (int i = 0; i < 180; i++)
		{
			Play.Frames(1);
			low = System.Math.Min(low, ball.position.y);
			high = System.Math.Max(high, ball.position.y);
		}
		Assert.InRange(ball.position.x, 15, 19);
		Assert.InRange(ball.position.z, -0.5f, 0.5f);
		Assert.True(low < 1.1f && high > 3.5f);
		// The camera keeps 10 behind the ball at height 5.5. ToString compares rounded components.
		Assert.Equal(new Vector3(ball.position.x - 10, 5.5f, ball.position.z).ToString(), camera.position.ToString());
		// After 180 frames the clock has gone from 99 to 96.
		Assert.True(Play.Shows("\" 96\""));
		Play.NoErrors();
	}

	[Fact]
	public void BiggerAndSmallerScaleTheBallAndTheShadowThenUndo()
	{
		Start();
		Projector shadow = Play.Get<Projector>("Rocket Shadow");
		Transform tile = Land("Bigger");
		Assert.Equal(1.5f, ball.localScale.x);
		Assert.Equal(75, shadow.fieldOfView);
		Assert.Equal("Destroyed", tile.tag);
		Assert.Equal(player.destroyMaterial, tile.renderer.materials[1]);
		Land("Smaller");
		// Smaller scales the Bigger ball of 1.5 by 0.75, giving 1.125.
		Assert.Equal(1.125f, ball.localScale.x);
		Assert.Equal(60, shadow.fieldOfView);
		Seconds(5.5f);
		// After 5.5 s the scale is back to 1, but the shadow stays at 60.
		Assert.Equal(1, ball.localScale.x, 4);
		Assert.Equal(60, shadow.fieldOfView);
	}

	[Fact]
	public void SpeedAndJumpTilesChangeAndExactlyUndo()
	{
		Start();
		Land("Faster");
		Assert.Equal(new[] { 9f, 15f, 10f }, new[] { player.speed, player.gravity, player.jumpSpeed });
		Seconds(3.1f);
		Land("Slower");
		// Both effects are undone exactly. Slower's speed is 6 - 3 / 1.75, about 4.286.
		Assert.Equal(new[] { 6 - 3 / 1.75f, 5f, 6f }, new[] { player.speed, player.gravity, player.jumpSpeed });
		Seconds(3.1f);
		Land("High Jump");
		Assert.Equal(11, player.jumpSpeed);
		Seconds(5.1f);
		Land("Low Jump");
		Assert.Equal(5, player.jumpSpeed);
		Seconds(5.1f);
		// After all four effects have run out, speed, gravity and jumpSpeed are back to 6, 10 and
		// 8.
		Assert.Equal(new[] { 6f, 10f, 8f }, new[] { player.speed, player.gravity, player.jumpSpeed });
	}

	[Fact]
	public void DarkerTurnsTheAmbientAndTheLightsThenBack()
	{
		Start();
		Land("Darker");
		Assert.Equal(Color.black.ToString(), RenderSettings.ambientLight.ToString());
		Assert.False(player.directionalLight.enabled);
		Assert.True(player.playerLight.enabled);
		Seconds(5.1f);
		Assert.Equal(Color.gray.ToString(), RenderSettings.ambientLight.ToString());
		Assert.True(player.directionalLight.enabled);
		Assert.False(player.playerLight.enabled);
	}

	[Fact]
	public void TimeTilesAddOrTakeTenSecondsWithARisingPopupThatGoes()
	{
		Start();
		float before = player.gameTime;
		Land("Time Up");
		// The ranges allow for the frames Land spends falling.
		Assert.InRange(player.gameTime - before, 8, 10);
		Transform popup = Tile("Hud Plus(Clone)");
		float y = popup.position.y;
		Play.Frames(60);
		// The popup rises 7 units in 60 frames.
		Assert.Equal(y + 7, popup.position.y, 2);
		before = player.gameTime;
		Land("Time Down");
		Assert.InRange(before - player.gameTime, 10, 12);
		Assert.NotNull(Tile("Hud Minus(Clone)"));
		Seconds(5);
		// The popup is destroyed within 5 s.
		Assert.True(popup == null);
	}

	[Fact]
	public void HealthHealsUpToFiveOnlyUsingItsTileWhenItHealsAndDeathCostsOne()
	{
		Start();
		// At full health the tile is not used, so its tag stays "Health".
		Transform health = Land("Health");
		Assert.Equal(5, player.playerHealth);
		Assert.Equal("Health", health.tag);
		ShieldGone();
		Land("Death");
		// Death costs one point, and only because the shield has already run out.
		Assert.Equal(4, player.playerHealth);
		Assert.NotNull(Tile("Death Effect(Clone)"));
		Land("Health");
		Assert.Equal(5, player.playerHealth);
		Assert.Equal("Destroyed", health.tag);
		Assert.NotNull(Tile("Health Effect(Clone)"));
	}

	[Fact]
	public void TheShieldBlocksFreezeBombAndDeathAndFlashesShield2()
	{
		Start();
		foreach (string hazard in new[] { "Freeze", "Bomb", "Death" })
		{
			Transform tile = Land(hazard);
			// While shielded, a hazard leaves its tile's tag unchanged and shield2 shows for less
			// than 0.25 s.
			Assert.Equal(hazard, tile.tag);
			Assert.True(player.shield2.activeSelf);
			Seconds(0.25f);
			Assert.False(player.shield2.activeSelf);
		}
		Assert.Equal(5, player.playerHealth);
		Land("Shield");
		// Landing on Shield while the shield is on only shows the message, for about one second.
		Assert.True(Play.Shows("\"Already Active\""));
		Seconds(1.1f);
		Assert.False(Play.Shows("\"Already Active\""));
	}

	[Fact]
	public void FreezeStopsControlForThreeSecondsAndBombPushesAtRandom()
	{
		Start();
		ShieldGone();
		Land("Freeze");
		Host.Hold(1044, 330);
		float x = ball.position.x;
		Seconds(2.5f);
		// Held input does nothing for 2.5 s. One more second later it moves the ball again.
		Assert.Equal(x, ball.position.x);
		Seconds(1);
		Assert.True(ball.position.x > x);
		Host.Release();
		Land("Bomb");
		Vector3 at = ball.position;
		Seconds(0.5f);
		// The bomb push changes both x and z.
		Assert.True(ball.position.x != at.x && ball.position.z != at.z);
		Assert.NotNull(Tile("Bomb Effect(Clone)"));
	}

	[Fact]
	public void RocketHoversOnARocketFloorWithTheShadowHidden()
	{
		Start();
		Land("Rocket");
		Seconds(2);
		Assert.Equal(3.5f, ball.position.y, 1);
		Assert.Equal("OnRocket", player.animation.playing);
		Assert.False(Tile("Rocket Shadow").gameObject.activeSelf);
		// The rocket floor rides 0.2 below the ball. After 5.1 s in all it is removed and the
		// shadow comes back.
		Assert.Equal(ball.position.y - 0.2f, Tile("Rocket Floor(Clone)").position.y, 3);
		Seconds(3.1f);
		Assert.True(Tile("Rocket Shadow").gameObject.activeSelf);
		Assert.DoesNotContain(Host.Objects, o => o.name == "Rocket Floor(Clone)");
	}

	[Fact]
	public void GlassBreaksAndLeavesTheFallingFloorsList()
	{
		Start(fallingFloor: true);
		Transform glass = Land("Glass");
		Play.Frames(1);
		Assert.True(glass == null);
		// ReferenceEquals is needed because Unity's == would match any destroyed entry to the
		// destroyed glass.
		Assert.DoesNotContain(Play.Get<GameManager>("Directional Light").mainFloorList, t => ReferenceEquals(t, glass));
		Assert.NotNull(Tile("Glass Destroy Effect(Clone)"));
	}

	[Fact]
	public void TeleportMovesToThePairsOtherTileAndTurnsThePairOffForFiveSeconds()
	{
		Start();
		Transform up = Tile("Teleport Up"), down = Land("Teleport Down");
		Assert.Equal(up.position.x, ball.position.x);
		// Both tiles of the pair are switched off together and get teleportOffMat.
		Assert.Equal(new[] { "Teleport Off", "Teleport Off" }, new[] { up.tag, down.tag });
		Assert.Equal(player.teleportOffMat, up.renderer.materials[1]);
		Seconds(5.1f);
		Assert.Equal(new[] { "Teleport", "Teleport" }, new[] { up.tag, down.tag });
		Land("Teleport Up");
		// After 5.1 s the pair works again, in the other direction.
		Assert.Equal(down.position.x, ball.position.x);
	}

	[Fact]
	public void AccelsPushAlongTheirAxisWithTheTrail()
	{
		Start();
		TrailRenderer trail = player.GetComponent<TrailRenderer>();
		float x = Land("Forward Accel").position.x;
		Seconds(0.3f);
		Assert.True(trail.enabled);
		// The push carries the ball more than 3 past the tile within 0.3 s, and by 0.5 s the trail
		// is off.
		Assert.True(ball.position.x > x + 3);
		Seconds(0.2f);
		Assert.False(trail.enabled);
		Land("D Right Accel");
		Seconds(0.5f);
		Assert.True(ball.position.z < -6);
		// The accel keeps its tag, so unlike the single-use tiles it can be used again.
		Assert.Equal("D Right Accel", Tile("D Right Accel").tag);
	}

	[Fact]
	public void RandomPicksOneOfTheEffects()
	{
		Start();
		Transform tile = Land("Random");
		Play.Frames(1);
		// Either outcome is allowed: the tile is destroyed, or it is marked used.
		Assert.True(tile == null || tile.tag == "Destroyed");
	}

	[Fact]
	public void AFallCostsAHealthPointAndRespawnsOnTheLastTileWithCountdownAndShield()
	{
		Start();
		Transform floor = Land("Floor", 30);
		ShieldGone();
		// y -11 is below the floor, so the fall is handled.
		ball.position = new Vector3(30, -11, 0);
		Seconds(1);
		Assert.Equal(4, player.playerHealth);
		Assert.Equal(Color.red.ToString(), RenderSettings.ambientLight.ToString());
		Play.Frames(61);
		// 61 frames later the ball is back 3.5 above the tile it last landed on, at x 30, with the
		// countdown and the shield on.
		Assert.Equal(floor.position + new Vector3(0, 3.5f, 0), ball.position);
		Assert.True(Play.Shows("guiNum3") && Player.shieldToggle);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void FallingBehindTheFallingFloorRespawnsOnTheFirstFloorTileAhead()
	{
		Start(fallingFloor: true);
		Land("Floor", 4);
		Seconds(3);
		ball.position = new Vector3(4, -11, 0);
		Seconds(2.1f);
		// After 3 s of falling floor the landed tile may be gone, so the respawn uses the first
		// list tile past x 6 and puts the ball 2.8 above it.
		Transform next = Play.Get<GameManager>("Directional Light").mainFloorList.First(t => t.position.x > 6);
		Assert.Equal(next.position.x, ball.position.x);
		Assert.Equal(next.position.y + 2.8f, ball.position.y, 3);
	}

	[Fact]
	public void DeathAtOneHealthFailsAndTheInterstitialHoldsTheButtonsUntilEscape()
	{
		Start();
		ShieldGone();
		player.playerHealth = 1;
		Land("Death");
		Seconds(1.5f);
		Assert.True(Player.playerFailed);
		Assert.True(Play.Shows("levelFailedTxtr"));
		Assert.True(Play.Logged("[chartboost] showInterstitial"));
		// Buttons stay disabled while the interstitial is up, and a click does nothing. Escape
		// closes it without quitting.
		Assert.False(Play.Drawn("replayTxtr").enabled);
		Play.Click("replayTxtr");
		Assert.Equal("Level 1", Application.loadedLevelName);
		Assert.True(Play.Shows("levelFailedTxtr"));
		Host.KeyUp(KeyCode.Escape);
		Play.Frames(1);
		Assert.False(Host.HasQuit);
		Play.Click("replayTxtr");
		Play.Frames(1);
		// The replay goes through the loading scene, and loadedLevelName ends at "Level 1" again.
		Assert.True(Play.Logged("[load] Loading Scene"));
		Assert.Equal("Level 1", Application.loadedLevelName);
	}

	[Fact]
	public void TheClockRunningOutFailsAndMainMenuGoesThroughLoading()
	{
		Start();
		player.gameTime = 0.5f;
		Seconds(0.5f);
		Assert.True(Play.Shows("levelFailedTxtr"));
		Assert.Equal(0, Time.timeScale);
		Play.Click("mainMenuTxtr");
		Play.Frames(1);
		// The target is stored in "ToLoad" before the loading scene is shown.
		Assert.Equal("Main Menu", SafePlayerPrefsX.GetString("ToLoad", ""));
		Assert.Equal("Main Menu", Application.loadedLevelName);
		Assert.True(Play.Logged("[load] Loading Scene"));
	}

	/// <summary>Runs the ball into the Finish, waits for the cleared screen and closes the ad.</summary>
	void Clear()
	{
		ball.position = Tile("Finish").position + new Vector3(0, 2, 0);
		Seconds(3);
		Host.KeyUp(KeyCode.Escape);
		Play.Frames(1);
	}

	[Fact]
	public void ClearingStopsTheClockSavesTheLevelUnlocksTheNextAndNextOpensIt()
	{
		Start();
		ball.position = Tile("Finish").position + new Vector3(0, 2, 0);
		// Two frames to reach the Finish. After that the clock must not move and the ball is
		// scaled to zero.
		Play.Frames(2);
		float time = player.gameTime;
		Seconds(1.1f);
		Assert.Equal(time, player.gameTime);
		Assert.Equal(Vector3.zero, ball.localScale);
		Seconds(1.1f);
		string[] levels = SafePlayerPrefsX.GetStringArray("LevelSelectMenu", "", 0);
		// The first three rows of the saved level-select state.
		Assert.Equal(new[] { "1,1,0,0,0", "1,0,0,0,0", "0,0,0,0,0" }, levels.Take(3));
		Assert.True(Play.Shows("levelClearedTxtr"));
		// Next stays disabled until Escape closes the ad.
		Assert.False(Play.Drawn("nextLevelTxtr").enabled);
		Host.KeyUp(KeyCode.Escape);
		Play.Frames(1);
		Play.Click("nextLevelTxtr");
		Play.Frames(1);
		Assert.Equal("Level 2", Application.loadedLevelName);
	}

	/// <summary>
	/// Cases: level 15's Next goes to section select, level 50's Next goes to the main menu, Replay
	/// reloads the same level and Main Menu goes to the menu.
	/// </summary>
	[Theory]
	[InlineData(15, "nextLevelTxtr", "Section Select Menu")]
	[InlineData(50, "nextLevelTxtr", "Main Menu")]
	[InlineData(7, "replayTxtr", "Level 7")]
	[InlineData(7, "mainMenuTxtr", "Main Menu")]
	public void TheClearedScreensButtonsGoOn(int level, string button, string scene)
	{
		Start(level);
		Clear();
		Play.Click(button);
		Play.Frames(1);
		Assert.Equal(scene, Application.loadedLevelName);
	}

	[Fact]
	public void TheFallingFloorTumblesTheThreeLeftmostTilesEvery1_2Seconds()
	{
		Start(fallingFloor: true);
		var list = Play.Get<GameManager>("Directional Light").mainFloorList;
		ball.position = new Vector3(24, 1.05f, 0);
		// The ball at x 24 keeps the floor busy. One step should drop the first three tiles and
		// leave the fourth untouched as list[0].
		Transform[] first = list.Take(4).ToArray();
		Seconds(1.2f);
		Assert.Equal(first[3], list[0]);
		Assert.All(first.Take(3), t => Assert.True(t != null && t.position.y < 0));
		Assert.Equal(0, first[3].position.y);
		Seconds(4);
		// Four seconds later the three dropped tiles are destroyed.
		Assert.All(first.Take(3), t => Assert.True(t == null));

		ball.position = new Vector3(40, 1.05f, 0);
		Transform[] next = list.Take(3).ToArray();
		// A tile with its renderer off is destroyed within 0.8 s, while its neighbours remain.
		next[1].renderer.enabled = false;
		Seconds(0.8f);
		Assert.True(next[0] != null && next[1] == null && next[2] != null);
		next = list.Take(3).ToArray();
		ball.position = new Vector3(100, 1.05f, 0);
		Seconds(1.2f);
		Assert.All(next, t => Assert.True(t == null));
		// With the list cut to twelve tiles, it still holds twelve 2.5 s later.
		list.RemoveRange(12, list.Count - 12);
		Seconds(2.5f);
		Assert.Equal(12, list.Count);
	}

	[Fact]
	public void EveryTwentyFiveSecondsTheFallingFloorTakesMore()
	{
		Start();
		GameManager floor = Play.Get<GameManager>("Directional Light");
		int count = floor.mainFloorList.Count;
		// 25 s pass with the manager off. Its first step after being switched on takes four tiles
		// instead of three.
		Seconds(25);
		floor.enabled = true;
		Play.Frames(1);
		Assert.Equal(count - 4, floor.mainFloorList.Count);
	}

	[Fact]
	public void PauseStopsTimeAndResumeCountsDownOnRealTime()
	{
		Start();
		// Clicks the pause button. Two frames let it take effect.
		Host.Click(1248, 32);
		Play.Frames(2);
		Assert.Equal(0, Time.timeScale);
		Assert.True(Pause.gamePaused && Play.Shows("gamePausedTxtr"));
		Vector3 at = ball.position;
		Play.Frames(60);
		Assert.Equal(at, ball.position);
		Play.Click("resumeTxtr");
		Assert.True(Play.Shows("guiNum3"));
		Assert.False(Play.Shows("gamePausedTxtr"));
		// The resume countdown runs on real time, since timeScale is 0 until it ends.
		Play.Frames(180);
		Assert.Equal(1, Time.timeScale);
		Assert.False(Pause.gamePaused);
	}

	[Theory]
	[InlineData("replayTxtr", "Level 1")]
	[InlineData("mainMenuTxtr", "Main Menu")]
	public void PauseReplayAndMainMenuGoThroughLoading(string button, string scene)
	{
		Start();
		Host.Click(1248, 32);
		Play.Frames(2);
		Play.Click(button);
		Play.Frames(1);
		Assert.True(Play.Logged("[load] Loading Scene"));
		Assert.Equal(scene, Application.loadedLevelName);
	}

	[Fact]
	public void TheJoystickButtonMovesJoystickCameraButtonAndHudToTheOtherSide()
	{
		Start();
		Assert.Equal(1232, Play.Drawn("progBarIcon").rect.x);
		Host.Click(1248, 32);
		Play.Frames(2);
		Play.Click("joyPosRight");
		Assert.Equal(0, PlayerPrefs.GetInt("JoystickPos", -1));
		Assert.True(Play.Shows("joyPosLeft"));
		// The joystick moves to 1280 / 13.5. The camera button and HUD icons swap to the other
		// side.
		Assert.Equal(1280 / 13.5f, Play.Get<GUITexture>("Joystick").pixelInset.x);
		Assert.Equal(1280 - 128, Play.Get<GUITexture>("CamMode").pixelInset.x);
		Assert.Equal(13, Play.Drawn("progBarIcon").rect.x);
		Assert.Equal(1152, Play.Drawn("shieldTexture").rect.x);
	}

	[Fact]
	public void TheCameraModeButtonStepsTheModesAndTheNextStartReadsIt()
	{
		Start();
		Transform camera = Play.Get<PlayerCamera>("Main Camera").transform;
		// Each row gives the x distance behind the ball, the height (-1 means ball y + 4) and the
		// pitch for modes 2, 3, 4 and 1.
		float[][] places = { new[] { 7f, 7.5f, 30 }, new[] { 15f, 6.5f, 15 }, new[] { 10f, -1, 15 }, new[] { 10f, 5.5f, 15 } };
		for (int mode = 2; mode <= 5; mode++)
		{
			Host.Click(32, 32);
			Play.Frames(2);
			// Modes wrap after 4: clicks five times take 2, 3, 4, 1. The next click sets 2, which
			// the reload reads back.
			Assert.Equal((mode - 1) % 4 + 1, PlayerPrefs.GetInt("Camera Mode", -1));
			float[] place = places[mode - 2];
			Assert.Equal(ball.position.x - place[0], camera.position.x, 3);
			Assert.Equal(place[1] < 0 ? ball.position.y + 4 : place[1], camera.position.y, 3);
			Assert.Equal(place[2], camera.eulerAngles.x, 2);
		}
		Host.Click(32, 32);
		Play.Frames(2);
		Host.Load("Level 1");
		Play.Frames(1);
		Assert.Equal(2, PlayerCamera.cameraMode);
	}

	[Fact]
	public void ASoldierInRangeTurnsToTheBallAndFiresEveryFourSeconds()
	{
		Start();
		Transform soldier = Tile("Soldier");
		// Out of range, the soldier does not fire for 4.5 s.
		Seconds(4.5f);
		Assert.DoesNotContain(Host.Objects, o => o.name == "Soldier Bullet(Clone)");
		// Landing at x 16 brings it in range, and it fires within two frames.
		Land("Floor", 16);
		Play.Frames(2);
		Assert.NotNull(Tile("Soldier Bullet(Clone)"));
		Assert.Equal("Idle", soldier.animation.playing);
		Assert.Equal(1, soldier.audio.plays);
		Seconds(1);
		Assert.NotEqual(0, soldier.eulerAngles.y, 1);
		Assert.DoesNotContain(Host.Objects, o => o.name == "Soldier Bullet(Clone)");
		Seconds(3.1f);
		// The second shot comes about 4 s after the first.
		Assert.Equal(2, soldier.audio.plays);
	}

	[Fact]
	public void ASpiderBotInRangeWalksShootsWhileFarAndGoesTenBehind()
	{
		Start();
		SpidBotScript bot = Play.Get<SpidBotScript>("SpidBot");
		ball.position = new Vector3(34, 1.05f, 0);
		Play.Frames(1);
		float x = bot.transform.position.x;
		Play.Frames(60);
		// The bot walks 7 units toward -x in 60 frames. audio2 is the walk sound.
		Assert.Equal(x - 7, bot.transform.position.x, 1);
		Assert.Equal("Armature_001Action", bot.animation.playing);
		Assert.Equal(1, bot.audio2.plays);
		Seconds(1.5f);
		Assert.Equal(1, bot.audio1.plays);
		Assert.NotNull(Tile("SpidBot Bullet(Clone)"));
		Seconds(2);
		// After the first shot, audio1 is not played again within 2 s, and 2 s later the bot is
		// gone.
		Assert.Equal(1, bot.audio1.plays);
		Seconds(2);
		Assert.True(bot == null);
	}

	[Theory]
	[InlineData(1, true)]
	[InlineData(0, false)]
	public void TurretAndShipSoundFollowTheSoundSetting(int sound, bool playing)
	{
		Play.Start("Level 1");
		// The setting is changed after loading but before the first frame, so the scripts still
		// read the new value.
		PlayerPrefs.SetInt("Sound", sound);
		Play.Frames(1);
		Assert.Equal(playing, Play.Get<TurretScript>("Turret").audio.isPlaying);
		Assert.Equal(playing, Play.Get<SpaceShipScript>("Space Ship").audio.isPlaying);
	}

	[Fact]
	public void FollowersTrackTheBallAndEffectsGoOnTheirTimers()
	{
		Start();
		Assert.False(Tile("Bonus Box").gameObject.activeSelf);
		Host.Hold(900, 330);
		Play.Frames(30);
		Assert.Equal(new Vector3(ball.position.x, 6, ball.position.z).ToString(), Tile("Player Light").position.ToString());
		// Player Light stays above the ball at y 6, and Particles stay 130 ahead at y 15.
		Assert.Equal(new Vector3(ball.position.x + 130, 15, ball.position.z).ToString(), Tile("Particles").position.ToString());
		Transform follower = Tile("Follower");
		Assert.Equal(ball.position, follower.position);
		Assert.Equal(ball.forward.ToString(), follower.forward.ToString());

		Transform group = Tile("Bonus Group");
		foreach (Transform bonus in group) Object.Destroy(bonus.gameObject);
		Play.Frames(2);
		// A bonus group is destroyed once it has no children.
		Assert.True(group == null);

		Transform bomb = (Transform)Object.Instantiate(player.bombEffect, Vector3.zero, Quaternion.identity);
		Transform smoke = bomb.GetChild(0);
		Transform death = (Transform)Object.Instantiate(player.deathEffect, Vector3.zero, Quaternion.identity);
		Play.Frames(1);
		Assert.True(death.audio.isPlaying);
		Seconds(1);
		Assert.True(bomb == null && death == null);
		// The bomb and death effects are destroyed within one second, but the bomb's smoke child
		// is detached and survives.
		Assert.True(smoke != null && smoke.parent == null);
	}

	[Fact]
	public void TheFullScreenJoystickGivesTheUnitDirectionFromTheCentre()
	{
		Start();
		MyJoystick2 touch = Play.Get<MyJoystick2>("Touch Area");
		Host.Hold(1279, 360);
		Play.Frames(1);
		// The full-screen pad gives the unit direction from the screen centre, and zero after
		// release.
		Assert.Equal(new Vector2(1, 0).ToString(), touch.position.ToString());
		Host.Hold(640, 10);
		Play.Frames(1);
		Assert.Equal(new Vector2(0, 1).ToString(), touch.position.ToString());
		Host.Release();
		Play.Frames(1);
		Assert.Equal(Vector2.zero.ToString(), touch.position.ToString());
	}
}
