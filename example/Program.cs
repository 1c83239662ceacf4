// Plays Unity's part: builds the game's scene in code, runs the frame loop on the input lines and prints the HUD.
// Arguments: [GUN] [ATTACHMENT...]. Each input line: FRAMES [KEY...] [touch X Y] [click X Y].
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Each name becomes a child object under every gun prefab; Main reports which of them Find sees in
/// the scene after Start.
/// </summary>
public static class Program
{
	public static readonly string[] GunParts =
		"Acog1 Acog2 Bipod Side GrenadeLauncher Trigger Tube Grip1 Grip2 Handle Holographic1 Holographic2 RedDot Scope SideRail Silencer".Split(' ');

	// The scene as the Unity scene holds it, after the weapon menu (level 0) chose the gun and its attachments.
	public static ShootGUI Build(params string[] args)
	{
		// Reset must run before any GameObject is made, since each constructor adds itself to
		// Scene.objects; it also clears PlayerPrefs, input and the loaded level, and reseeds
		// Random with 1 so runs repeat.
		Scene.Reset();
		WhatAttachments.ResetAttachments();
		// With no leading number, TryParse still writes 0 into WhatGun, and every argument is
		// taken as an attachment name; "2 Silencer" gives gun 2 and one flag.
		bool gunGiven = int.TryParse(args.FirstOrDefault(), out WhatAttachments.WhatGun);
		foreach (var name in args.Skip(gunGiven ? 1 : 0))
		{
			// Names are matched exactly against public fields of WhatAttachments; only bool fields
			// are set, so "WhatGun" or an unknown name just prints the message.
			var flag = typeof(WhatAttachments).GetField(name);
			if (flag?.FieldType == typeof(bool))
				flag.SetValue(null, true);
			else
				Console.WriteLine("No attachment is named " + name);
		}
		// These are set here and changed by some tests after Build; at 0.1 s a frame, ten frames
		// make one second.
		Screen.width = 1024;
		Screen.height = 768;
		Time.deltaTime = 0.1f;

		var camera = new GameObject("Main Camera");
		camera.transform.position = new Vector3(0, 1, 0);
		camera.AddComponent<TouchControl>();

		// Prefabs are taken out of the scene at once, so Find, Raycast and the frame loop see them
		// only as instantiated copies.
		var fire = Particle("FireParticle");
		var smoke = Particle("SmokeParticle");
		var targetHit = Particle("TargetHitParticle");
		var guns = new Transform[5];
		for (int i = 0; i < guns.Length; i++)
			guns[i] = Gun("Gun" + i, camera, fire, smoke, targetHit);

		// The moving targets are kept as prefabs only; Target10 slides along x within -7..7 at
		// height 4, and Target20 moves in x and y.
		var target10 = Target("Target10", 0, 4, 20, null);
		var move10 = target10.gameObject.AddComponent<MoveTarget>();
		move10.LeftRight = true;
		move10.MinRangeX = -7;
		move10.MaxRangeX = 7;
		var target20 = Target("Target20", -20, 6, 25, null);
		var move20 = target20.gameObject.AddComponent<MoveTarget>();
		move20.LeftRight = move20.UpDown = true;
		move20.MinRangeX = -39;
		move20.MaxRangeX = -16;
		move20.MinRangeY = 4;
		move20.MaxRangeY = 8;
		// The first round's row sits at y 1, z 20, with x -5, 0 and 5; the tests tell these
		// targets from spawned ones by height.
		var initial = new GameObject("InitialTargets").transform;
		Target("Target5", -5, 1, 20, initial);
		Target("Target10", 0, 1, 20, initial);
		Target("Target20", 5, 1, 20, initial);
		// TakeOut walks the whole child tree, so the row's three children leave with their parent.
		foreach (var prefab in new[] { target10, target20, initial })
			Scene.TakeOut(prefab.gameObject);
		// The copy brings the whole row into the scene, while gui.InitialTargets keeps the prefab
		// that is out of it.
		UnityEngine.Object.Instantiate(initial, initial.position, initial.rotation);

		var gui = new GameObject("GUI").AddComponent<ShootGUI>();
		gui.Guns = guns;
		gui.Target10 = target10;
		gui.Target20 = target20;
		gui.InitialTargets = initial;
		gui.Accuracy = Add<TextMesh>("Accuracy");
		gui.TheTime = Add<TextMesh>("TheTime");
		gui.Score = Add<TextMesh>("Score");
		gui.HighScore = Add<TextMesh>("HighScore");
		gui.Ammo = Add<GUIText>("Ammo");
		// Set before ReizeGUI starts; at 1024x768 the tests expect (21.333, 48) afterwards.
		gui.Ammo.pixelOffset = new Vector2(10, 20);
		gui.Ammo.gameObject.AddComponent<ReizeGUI>();
		gui.FireButton = Button("FireButton");
		gui.MoveLeft = Button("MoveLeft");
		gui.MoveRight = Button("MoveRight");
		gui.WhatSkin = new GUISkin();
		return gui;
	}

	/// <summary>
	/// The new object already holds its Transform, so T becomes its second component.
	/// </summary>
	static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

	// A gun prefab: shots leave from the camera's view.
	static Transform Gun(string name, GameObject camera, Transform fire, Transform smoke, Transform targetHit)
	{
		var gun = new GameObject(name);
		// Animation and AudioSource go on the same object as Shoot, where Component.animation and
		// audio look for them.
		gun.AddComponent<Animation>();
		gun.AddComponent<AudioSource>();
		var shoot = gun.AddComponent<Shoot>();
		// PlayOneShot prints the clip's name as a line, so these names are what the output and the
		// tests count.
		shoot.GunShot = new AudioClip { name = "GunShot" };
		shoot.Silenced = new AudioClip { name = "Silenced" };
		shoot.Reloading = new AudioClip { name = "Reloading" };
		shoot.TargetHit = new AudioClip { name = "TargetHit" };
		shoot.GunCock = new AudioClip { name = "GunCock" };
		shoot.ParticlePos = camera;
		shoot.FireParticle = fire;
		shoot.SmokeParticle = smoke;
		shoot.TargetHitParticle = targetHit;
		gun.AddComponent<ShootingAttachments>();
		gun.AddComponent<GunParticles>();
		foreach (var part in GunParts)
			new GameObject(part).transform.parent = gun.transform;
		Add<ParticleEmitter>("GunSmoke").transform.parent = gun.transform;
		// The five gun prefabs and their parts stay out of the scene, so Main finds in it only
		// what Start placed there.
		Scene.TakeOut(gun);
		return gun.transform;
	}

	static Transform Particle(string name)
	{
		var particle = Add<ParticleEmitter>(name).transform;
		Scene.TakeOut(particle.gameObject);
		return particle;
	}

	static Transform Target(string tag, float x, float y, float z, Transform parent)
	{
		// Name and tag are the same string, so both Find and FindGameObjectsWithTag match it.
		var target = new GameObject(tag) { tag = tag };
		target.transform.position = new Vector3(x, y, z);
		target.transform.parent = parent;
		// Raycast hits a sphere of this radius; a shot from the camera at (0, 1, 0) straight down
		// +z meets Target10 at (0, 1, 20) at distance 19.
		target.AddComponent<Collider>().radius = 1;
		return target.transform;
	}

	static GUITexture Button(string name)
	{
		var button = Add<GUITexture>(name);
		// HitTest places the rect's corner at this position times the screen size, (512, 384) at
		// 1024x768, plus pixelInset.
		button.transform.position = new Vector3(0.5f, 0.5f, 0);
		return button;
	}

	// FRAMES [KEY...] [touch X Y] [click X Y]; false when the line cannot be read.
	static bool Read(string line, out int frames, List<KeyCode> keys, out Vector2? touch, out Vector2? click)
	{
		// "5 W touch 80 80" gives 5 frames, key W and a touch at (80, 80); an empty line has no
		// first word, so it fails.
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		touch = click = null;
		if (!int.TryParse(words.FirstOrDefault(), out frames) || frames < 0)
			return false;
		for (int i = 1; i < words.Length; i++)
		{
			// The pair of numbers is consumed only when both parse; a repeated touch or click
			// keeps the last one.
			if ((words[i] == "touch" || words[i] == "click") && i + 2 < words.Length
				&& float.TryParse(words[i + 1], out float x) && float.TryParse(words[i + 2], out float y))
			{
				if (words[i] == "touch")
					touch = new Vector2(x, y);
				else
					click = new Vector2(x, y);
				i += 2;
			}
			else if (Enum.TryParse(words[i], out KeyCode key) && Enum.IsDefined(key))
				keys.Add(key);
			else
				return false;
		}
		return true;
	}

	public static void Main(string[] args)
	{
		var gui = Build(args);
		// Start runs repeatedly until no new behaviour appears, so objects that Start instantiates
		// are started too.
		Scene.Start();
		var shown = GunParts.Where(part => GameObject.Find(part)).ToArray();
		var gun = gui.Guns.Select(prefab => prefab.gameObject.name).First(name => GameObject.Find(name));
		var emitter = (ParticleEmitter)GameObject.Find("GunSmoke").GetComponent(typeof(ParticleEmitter));
		Console.WriteLine(gun + " in the scene; its parts shown: " + (shown.Length > 0 ? string.Join(" ", shown) : "none")
			+ $"; its particles {(emitter.emit ? "emitting" : "stopped")}; Ammo text at ({gui.Ammo.pixelOffset.x:F1}, {gui.Ammo.pixelOffset.y:F1})");
		var view = GameObject.Find("Main Camera").transform;
		// Reads until end of input; each readable line repeats its keys, touch and click for every
		// one of its frames.
		for (string line; (line = Console.ReadLine()) != null;)
		{
			var keys = new List<KeyCode>();
			if (!Read(line, out int frames, keys, out var touch, out var click))
			{
				Console.WriteLine("Unreadable line skipped: " + line);
				continue;
			}
			// The frames stop early once a script calls LoadLevel.
			for (int i = 0; i < frames && Application.loadedLevel < 0; i++)
				Scene.Frame(keys, touch, click);
			// Level 0 is not built here, so the program ends and shows what PlayerPrefs held at
			// that point.
			if (Application.loadedLevel >= 0)
			{
				Console.WriteLine($"Level {Application.loadedLevel} asked for (the weapon menu): its scene is not part of this program. High Score saved: {PlayerPrefs.GetInt("HighScore")}");
				return;
			}
			Console.WriteLine(string.Join(" | ", gui.TheTime.text, gui.Score.text, gui.Ammo.text, gui.HighScore.text, gui.Accuracy.text));
			var targets = new[] { "Target5", "Target10", "Target20" }.SelectMany(GameObject.FindGameObjectsWithTag);
			Console.WriteLine($"View pitch {view.eulerAngles.x:F1} yaw {view.eulerAngles.y:F1}; targets: "
				+ string.Join(", ", targets.Select(target => target.tag + " " + target.transform.position)));
		}
	}
}
