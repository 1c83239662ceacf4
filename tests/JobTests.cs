/*
 * xUnit tests build the example's scene and call Scene.Frame directly, then check the HUD texts,
 * the clip names written to the console, the targets, the camera's aim and the saved high score.
 * The constructor builds once per test; Build points Console at this test's writer and calls
 * Program.Build, whose Scene.Reset clears objects, PlayerPrefs, input and the Random seed. Tests
 * that need another gun, screen or frame time call Build again or set Screen and Time after it.
 * Scene, Input and PlayerPrefs are static and shared, so the assembly attribute turns off parallel
 * runs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scene through the stand-in's frame loop; Program.Build resets the scene and statics.
public class JobTests
{
	/// <summary>
	/// Touches use screen pixels with the origin at bottom left, while the NewGame and MainMenu
	/// clicks are GUI points with the origin at top left.
	/// </summary>
	static readonly Vector2 FireButton = new Vector2(900, 100), NewGame = new Vector2(500, 380), MainMenu = new Vector2(900, 20);
	/// <summary>
	/// Every rebuild in a test points Console at this same writer, so counts keep what was played
	/// before a later Build.
	/// </summary>
	readonly StringWriter sounds = new StringWriter();
	ShootGUI gui;

	public JobTests() => Build();

	void Build(params string[] args)
	{
		Console.SetOut(sounds);
		gui = Program.Build(args);
	}

	/// <summary>
	/// The same input is given on every frame. A key held over several frames is a key-down only in
	/// the first, and a touch kept at one place goes from Began to Stationary.
	/// </summary>
	static void Run(int frames, Vector2? touch = null, Vector2? click = null, params KeyCode[] keys)
	{
		for (int i = 0; i < frames; i++)
			Scene.Frame(keys, touch, click);
	}

	/// <summary>
	/// Releasing for one frame lets the next Press give a fresh key-down.
	/// </summary>
	static void Press(KeyCode key)
	{
		Run(1, keys: key);
		Run(1);
	}

	/// <summary>
	/// Only whole lines equal to the clip name count, so other console messages never add to a
	/// count.
	/// </summary>
	int Played(string clip) => sounds.ToString().Split(Environment.NewLine).Count(line => line == clip);

	// Targets that ShootGUI spawned: the initial row is at y 1, spawns above it.
	static GameObject[] Spawned() =>
		new[] { "Target10", "Target20" }.SelectMany(GameObject.FindGameObjectsWithTag).Where(t => t.transform.position.y > 2).ToArray();

	static int FramesToFirstSpawn()
	{
		int frames = 0;
		for (; Spawned().Length == 0; frames++)
			Run(1);
		return frames;
	}

	/// <summary>
	/// Rounding to three places absorbs the float error that builds up from adding 0.1 a frame.
	/// </summary>
	static float Round(float value) => MathF.Round(value, 3);

	static Vector3 View => GameObject.Find("Main Camera").transform.eulerAngles;

	[Fact]
	public void RoundCountsDownSpawnsTargetsAndEndsAtZero()
	{
		// At 0.1 s a frame this is about 1.5 s; the 800x600 test below expects twice that.
		Assert.InRange(FramesToFirstSpawn(), 15, 16);
		var target = Spawned().Single();
		float x = target.transform.position.x;
		Assert.True(target.tag == "Target10" ? x >= -7 && x <= 7 : x >= -39 && x <= -16);
		Run(10);
		Assert.Equal("Time: 28", gui.TheTime.text);
		// 326 frames in all, past the 30 s the round starts with, so the clock reads 0 and no
		// further target spawns.
		Run(290);
		Assert.Equal("Time: 0", gui.TheTime.text);
		Assert.True(ShootGUI.bGameOver);
		int spawned = Spawned().Length;
		Run(30);
		Assert.Equal(spawned, Spawned().Length);
	}

	[Fact]
	public void SpawnsEveryThreeSecondsOffA1024x768Screen()
	{
		Screen.width = 800;
		Screen.height = 600;
		Assert.InRange(FramesToFirstSpawn(), 30, 31);
	}

	[Fact]
	public void EachSpacePressFiresOneShot()
	{
		// Three held frames make one key-down, so one shot fires; aimed straight ahead it hits the
		// middle Target10 for 10 points.
		Run(3, keys: KeyCode.Space);
		Run(2);
		Assert.Equal(1, Played("GunShot"));
		Assert.Equal("Ammo: 9 / 10", gui.Ammo.text);
		Assert.True(GameObject.Find("FireParticle") && GameObject.Find("SmokeParticle"));
		Assert.Equal(("Score: 10", 1), (gui.Score.text, Played("TargetHit")));
	}

	[Fact]
	public void SilencerChangesTheShotSound()
	{
		Build("0", "Silencer");
		Press(KeyCode.Space);
		Assert.Equal((1, 0), (Played("Silenced"), Played("GunShot")));
	}

	[Theory]
	[InlineData("0", 2)]
	[InlineData("1", 4)]
	public void GunsWaitTheirRateOfFireBetweenShots(string gun, int shots)
	{
		Build(gun);
		// One Press takes two frames, 0.08 s, so four presses span 0.32 s; gun 0 fires twice in
		// that time and gun 1 four times.
		Time.deltaTime = 0.04f;
		Run(5);
		for (int i = 0; i < 4; i++)
			Press(KeyCode.Space);
		Assert.Equal(shots, Played("GunShot"));
	}

	[Fact]
	public void EmptyClipReloadsAndFiresNothingMeanwhile()
	{
		// Ten shots empty the clip and start one reload, the eleventh press fires nothing, and the
		// clip is full again within 20 more frames.
		for (int i = 0; i < 10; i++)
			Press(KeyCode.Space);
		Assert.Equal(1, Played("Reloading"));
		Press(KeyCode.Space);
		Run(10);
		Assert.Equal(10, Played("GunShot"));
		Assert.Equal("Ammo: 0 / 10", gui.Ammo.text);
		Run(10);
		Assert.Equal("Ammo: 10 / 10", gui.Ammo.text);
	}

	[Fact]
	public void TouchFireHitsTargetsAndScoresByTag()
	{
		Run(1, FireButton);
		Run(5);
		Assert.Equal(("Score: 10", "Accuracy: 100", 1), (gui.Score.text, gui.Accuracy.text, Played("TargetHit")));
		Assert.True(GameObject.Find("TargetHitParticle"));
		// Turning left aims at Target5 (+5), then turning right aims at Target20 (+20), for 35.
		Run(2, keys: KeyCode.A);
		Run(1, FireButton);
		Run(5);
		Assert.Equal("Score: 15", gui.Score.text);
		Run(4, keys: KeyCode.D);
		Run(1, FireButton);
		Run(5);
		Assert.Equal("Score: 35", gui.Score.text);
		Build();
		Time.deltaTime = 0.02f;
		Run(3, FireButton);
		Assert.Equal("Score: 0", gui.Score.text);
	}

	[Fact]
	public void MissScoresNothingAndLowersAccuracy()
	{
		Run(1, FireButton);
		Run(1);
		// Holding D turns off every target, so one hit out of two shots gives 50.
		Run(5, keys: KeyCode.D);
		Run(1, FireButton);
		Run(5);
		Assert.Equal(("Score: 10", "Accuracy: 50", 1), (gui.Score.text, gui.Accuracy.text, Played("TargetHit")));
	}

	[Fact]
	public void NoShotOnceTheRoundIsOver()
	{
		Run(301);
		Press(KeyCode.Space);
		Run(1, FireButton);
		Run(5);
		Assert.Equal((0, 0, "Score: 0"), (Played("GunShot"), Played("TargetHit"), gui.Score.text));
	}

	[Fact]
	public void HudShowsTheStateAndButtonsFitTheScreen()
	{
		// A preset high score shows in the HUD; at double the screen size the fire button's area
		// scales, so (1800, 200) is inside and (900, 100) is not.
		PlayerPrefs.SetInt("HighScore", 40);
		Screen.width = 2048;
		Screen.height = 1536;
		Run(12);
		Assert.Equal(new[] { "Time: 29", "Score: 0", "Ammo: 10 / 10", "High Score: 40", "Accuracy: 0" },
			new[] { gui.TheTime.text, gui.Score.text, gui.Ammo.text, gui.HighScore.text, gui.Accuracy.text });
		Assert.True(gui.FireButton.HitTest(new Vector2(1800, 200)));
		Assert.False(gui.FireButton.HitTest(FireButton));
		Assert.True(gui.MoveLeft.HitTest(new Vector2(160, 160)));
		Assert.True(gui.MoveRight.HitTest(new Vector2(480, 160)));
	}

	[Fact]
	public void NewGameRestartsTheRoundOnceItIsOver()
	{
		Run(1, FireButton);
		// A NewGame click while the round runs changes nothing; after it ends, the click clears
		// spawns, brings back the row of three and resets the HUD, with the 10 scored now the high
		// score.
		Run(1, click: NewGame);
		Run(300);
		Assert.Equal("Score: 10", gui.Score.text);
		Run(1, click: NewGame);
		Assert.Empty(Spawned());
		Assert.Equal(new[] { "Target5", "Target10", "Target20" },
			new[] { "Target5", "Target10", "Target20" }.SelectMany(GameObject.FindGameObjectsWithTag).Select(t => t.tag));
		Run(5);
		Assert.Equal(new[] { "Time: 30", "Score: 0", "Ammo: 10 / 10", "High Score: 10", "Accuracy: 0" },
			new[] { gui.TheTime.text, gui.Score.text, gui.Ammo.text, gui.HighScore.text, gui.Accuracy.text });
	}

	[Fact]
	public void HighScoreIsKeptUnlessBeaten()
	{
		PlayerPrefs.SetInt("HighScore", 50);
		Run(1, FireButton);
		Run(300);
		Run(1, click: NewGame);
		Run(1);
		Assert.Equal("High Score: 50", gui.HighScore.text);
	}

	[Fact]
	public void MainMenuLoadsLevelZero()
	{
		// Leaving mid-round saves no high score; leaving after the round ends saves the 10 scored.
		Run(2, FireButton);
		Run(1, click: MainMenu);
		Assert.Equal((0, 0), (Application.loadedLevel, PlayerPrefs.GetInt("HighScore")));
		Build();
		Run(1, FireButton);
		Run(301);
		Run(1, click: MainMenu);
		Assert.Equal(10, PlayerPrefs.GetInt("HighScore"));
	}

	[Fact]
	public void KeysAndTurnButtonsAim()
	{
		Run(1);
		// The roll of 30 set here reads 0 after the key frames.
		GameObject.Find("Main Camera").transform.eulerAngles = new Vector3(0, 0, 30);
		Run(3, keys: KeyCode.W);
		Run(1, keys: KeyCode.S);
		Run(2, keys: KeyCode.A);
		Run(1, keys: KeyCode.D);
		Assert.Equal((6.4f, -6.4f, 0f), (Round(View.x), Round(View.y), View.z));
		// Holding MoveLeft for five frames turns the yaw from -6.4 to -46.4, and MoveRight brings
		// it back.
		Run(5, new Vector2(80, 80));
		Run(1);
		Assert.Equal(-46.4f, View.y, 3);
		Run(5, new Vector2(240, 80));
		Run(2);
		Assert.Equal(-6.4f, View.y, 3);
	}

	[Fact]
	public void TargetsSlideTurnBackAndStopWhenTheRoundIsOver()
	{
		// Started near their limits, Target10 moves 0.5 from 6.8 to 7.3, past 7, and comes back,
		// and Target20 rises from 7.8 to 8.3 and comes back; after the round none move.
		var target10 = (Transform)UnityEngine.Object.Instantiate(gui.Target10, new Vector3(6.8f, 4, 20), gui.Target10.rotation);
		var target20 = (Transform)UnityEngine.Object.Instantiate(gui.Target20, new Vector3(-20, 7.8f, 25), gui.Target20.rotation);
		Run(1);
		Assert.Equal((7.3f, -19.5f, 8.3f), (Round(target10.position.x), Round(target20.position.x), Round(target20.position.y)));
		Run(1);
		Assert.Equal((6.8f, -19f, 7.8f), (Round(target10.position.x), Round(target20.position.x), Round(target20.position.y)));
		Run(300);
		var stopped = target10.position;
		Run(5);
		Assert.Equal(stopped, target10.position);
	}

	[Fact]
	public void ChosenGunShowsOnlyTheFlaggedParts()
	{
		Build("2", "Launcher", "SideRail", "Silencer");
		Run(1);
		Assert.True(GameObject.Find("Gun2") && !GameObject.Find("Gun0"));
		Assert.Equal(new[] { "GrenadeLauncher", "Trigger", "Tube", "SideRail", "Silencer" }, Program.GunParts.Where(part => GameObject.Find(part)));
		Build();
		Run(1);
		Assert.DoesNotContain(Program.GunParts, part => GameObject.Find(part));
		Build("0", "Acog1", "Scope");
		// ResetAttachments clears every bool flag that Build had set.
		WhatAttachments.ResetAttachments();
		Assert.All(typeof(WhatAttachments).GetFields().Where(f => f.FieldType == typeof(bool)), f => Assert.False((bool)f.GetValue(null)));
	}

	[Fact]
	public void GunParticlesStopAtStartAndFollowChangeState()
	{
		Run(1);
		var emitter = (ParticleEmitter)GameObject.Find("GunSmoke").GetComponent(typeof(ParticleEmitter));
		var particles = (GunParticles)GameObject.Find("Gun0").GetComponent(typeof(GunParticles));
		Assert.False(emitter.emit);
		particles.ChangeState(true);
		Assert.True(emitter.emit);
		particles.ChangeState(false);
		Assert.False(emitter.emit);
	}

	[Fact]
	public void AmmoTextIsRescaledFromA480x320Layout()
	{
		Run(1);
		// The offset (10, 20) scales to 1024x768 as 10 × 1024 / 480 = 21.333 and 20 × 768 / 320 =
		// 48.
		Assert.Equal(21.333f, gui.Ammo.pixelOffset.x, 3);
		Assert.Equal(48f, gui.Ammo.pixelOffset.y, 3);
	}
}
