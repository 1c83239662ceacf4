/*
 * Runs a timed shooting round. Shoot fires the gun from Space or an on-screen fire button, counts
 * shots against a clip, reloads, raycasts for targets and awards points. ShootGUI runs the
 * 30-second clock, spawns targets, reads touches and draws the score, ammo and accuracy labels.
 * The two classes share static fields: ShootGUI writes bTouchedFire and bGameOver for Shoot to
 * read, and Shoot writes the shot, hit, accuracy and ammo counters that ShootGUI shows and resets.
 * Both use WhatAttachments.WhatGun to pick the gun.
 */
using System;
[Serializable]
public class Shoot : UnityEngine.MonoBehaviour
{
	public int ClipSize;
	public float RateOfFire;
	public float ReloadDuration;
	/// <summary>
	/// ShotCount is the number of shots fired from the current clip. Reaching ClipSize starts a
	/// reload, and the end of the reload sets it back to 0.
	/// </summary>
	[NonSerialized]
	public static int ShotCount;
	bool bShooting;
	bool bReloading;
	bool bTouchShot;
	float ShootingTimer;
	float ReloadTimer;
	UnityEngine.Transform ShootParticle;
	public UnityEngine.GameObject ParticlePos;
	public UnityEngine.Transform FireParticle;
	public UnityEngine.Transform BulletParticle;
	public UnityEngine.Transform SmokeParticle;
	public UnityEngine.Transform TargetHitParticle;
	/// <summary>
	/// NumBullets is recomputed every frame as ClipSize minus ShotCount for the ammo label. With a
	/// clip of 10 and 3 shots fired, it reads 7.
	/// </summary>
	[NonSerialized]
	public static int NumBullets;
	[NonSerialized]
	public static int NumClipBullets;
	public UnityEngine.RaycastHit hit;
	/// <summary>
	/// Seconds since the last shot. A new shot needs this to reach RateOfFire divided by a per-gun
	/// factor.
	/// </summary>
	float SingleShotTimer;
	/// <summary>
	/// A float, so ShotsHit / TotalShotsFired divides in floating point instead of truncating to 0.
	/// </summary>
	[NonSerialized]
	public static float TotalShotsFired;
	[NonSerialized]
	public static int ShotsHit;
	/// <summary>
	/// A whole-number percentage of hits over shots, truncated by the int cast: 2 hits in 3 shots
	/// gives 66.
	/// </summary>
	[NonSerialized]
	public static int Accuracy;
	public UnityEngine.AudioClip GunShot;
	public UnityEngine.AudioClip Silenced;
	public UnityEngine.AudioClip Reloading;
	public UnityEngine.AudioClip TargetHit;
	public UnityEngine.AudioClip GunCock;

	/// <summary>
	/// Defaults are a 10-round clip, RateOfFire 1 and ReloadDuration 1.1. Values saved on the
	/// component replace them.
	/// </summary>
	public Shoot()
	{
		this.ClipSize = 10;
		this.RateOfFire = 1f;
		this.ReloadDuration = 1.1f;
	}

	/// <summary>
	/// The Show animation plays only when an Animation component is attached, but the cock sound
	/// plays in either case.
	/// </summary>
	public virtual void Start()
	{
		if (this.gameObject.GetComponent(typeof(UnityEngine.Animation)))
		{
			this.animation.Play("Show");
		}
		this.audio.PlayOneShot(this.GunCock);
	}

	public virtual void OnMouseDown()
	{
	}

	public virtual void Update()
	{
		if (!ShootGUI.bGameOver)
		{
			// These are set before this frame's shot is counted, so a shot fired now shows in the
			// ammo figures from the next frame.
			Shoot.NumBullets = this.ClipSize - Shoot.ShotCount;
			Shoot.NumClipBullets = this.ClipSize;
			this.SingleShotTimer += UnityEngine.Time.deltaTime;
			// Space sets bShooting only on its key-down frame. The block at the end of Update
			// clears it in that same frame unless a held fire-button touch keeps it, so each key
			// press gives at most one shot.
			if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Space))
			{
				this.bShooting = true;
			}
			else if (UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.Space))
			{
				this.bShooting = false;
				this.bTouchShot = false;
			}
			if (this.bShooting && !this.bReloading)
			{
				// Guns 0 and 4 wait RateOfFire/10 seconds between shots, and guns 1 to 3 wait
				// RateOfFire/17. With RateOfFire 1 that is 0.1 s versus about 0.059 s. Any other
				// WhatGun value never fires.
				if (WhatAttachments.WhatGun == 0 || WhatAttachments.WhatGun == 4)
				{
					if (Shoot.ShotCount < this.ClipSize && this.SingleShotTimer >= this.RateOfFire / 10f)
					{
						if (WhatAttachments.Silencer)
						{
							// Pitch is randomised between 0.75 and 1.25 on each shot. It stays set
							// on the AudioSource, so the later reload and hit sounds play at that
							// pitch too.
							this.audio.pitch = UnityEngine.Random.Range(0.75f, 1.25f);
							this.audio.PlayOneShot(this.Silenced);
						}
						else
						{
							this.audio.pitch = UnityEngine.Random.Range(0.75f, 1.25f);
							this.audio.PlayOneShot(this.GunShot);
						}
						Shoot.TotalShotsFired += 1;
						this.SingleShotTimer = 0;
						Shoot.ShotCount++;
						this.bTouchShot = true;
						// Fire and smoke are spawned at the pose of ParticlePos. ShootParticle
						// ends up holding the smoke instance, because the second assignment
						// overwrites the first.
						this.ShootParticle = UnityEngine.Object.Instantiate(this.FireParticle, this.ParticlePos.transform.position, this.ParticlePos.transform.rotation) as UnityEngine.Transform;
						this.ShootParticle = UnityEngine.Object.Instantiate(this.SmokeParticle, this.ParticlePos.transform.position, this.ParticlePos.transform.rotation) as UnityEngine.Transform;
						// Animation speed follows RateOfFire, so a larger value lengthens the gap
						// between shots and plays the shot animation faster.
						this.animation["Single_Shot"].speed = this.RateOfFire;
						this.animation.Play("Single_Shot");
						// Accuracy is refreshed on each shot once there is at least one hit, so
						// misses lower it. Before the first hit it keeps its last value, which is
						// 0 after a reset.
						if (Shoot.ShotsHit > 0 && Shoot.TotalShotsFired > 0)
						{
							Shoot.Accuracy = (int)(Shoot.ShotsHit / Shoot.TotalShotsFired * 100);
						}
					}
				}
				if (WhatAttachments.WhatGun == 1 || WhatAttachments.WhatGun == 2 || WhatAttachments.WhatGun == 3)
				{
					if (Shoot.ShotCount < this.ClipSize && this.SingleShotTimer >= this.RateOfFire / 17f)
					{
						if (WhatAttachments.Silencer)
						{
							this.audio.pitch = UnityEngine.Random.Range(0.75f, 1.25f);
							this.audio.PlayOneShot(this.Silenced);
						}
						else
						{
							this.audio.pitch = UnityEngine.Random.Range(0.75f, 1.25f);
							this.audio.PlayOneShot(this.GunShot);
						}
						Shoot.TotalShotsFired += 1;
						this.SingleShotTimer = 0;
						Shoot.ShotCount++;
						this.bTouchShot = true;
						this.ShootParticle = UnityEngine.Object.Instantiate(this.FireParticle, this.ParticlePos.transform.position, this.ParticlePos.transform.rotation) as UnityEngine.Transform;
						this.ShootParticle = UnityEngine.Object.Instantiate(this.SmokeParticle, this.ParticlePos.transform.position, this.ParticlePos.transform.rotation) as UnityEngine.Transform;
						this.animation["Single_Shot"].speed = this.RateOfFire;
						this.animation.Play("Single_Shot");
						if (Shoot.ShotsHit > 0 && Shoot.TotalShotsFired > 0)
						{
							Shoot.Accuracy = (int)(Shoot.ShotsHit / Shoot.TotalShotsFired * 100);
						}
					}
				}
				// This runs in the same frame as the shot that empties the clip, so the reload
				// begins at once.
				if (Shoot.ShotCount >= this.ClipSize)
				{
					this.audio.PlayOneShot(this.Reloading);
					this.bReloading = true;
				}
			}
			if (this.bReloading)
			{
				// Play is called on every frame of the reload, at speed ReloadDuration. The reload
				// ends after ReloadDuration + 0.7 seconds, which is 1.8 s with the default of 1.1.
				this.animation["Reload"].speed = this.ReloadDuration;
				this.animation.Play("Reload");
				this.ReloadTimer += UnityEngine.Time.deltaTime;
				if (this.ReloadTimer >= this.ReloadDuration + 0.7f)
				{
					Shoot.ShotCount = 0;
					this.ReloadTimer = 0;
					this.bReloading = false;
					// Only an A key-down on the exact frame the reload ends sets bShooting here.
					if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.A))
					{
						this.bShooting = true;
					}
				}
			}
			// This block runs when the fire button is held outside a reload, or when a shot was
			// fired this frame; otherwise both flags are cleared. Holding the button keeps
			// bShooting true, which gives automatic fire at the gun's interval until the clip
			// empties.
			if (ShootGUI.bTouchedFire && !this.bReloading || this.bTouchShot)
			{
				this.bShooting = ShootGUI.bTouchedFire && !this.bReloading;
				// The ray is cast only on a frame that fired, from ParticlePos along its forward
				// axis for up to 100 units, so one shot can strike at most one object.
				if (this.bTouchShot && UnityEngine.Physics.Raycast(this.ParticlePos.transform.position, this.ParticlePos.transform.forward, out this.hit, 100))
				{
					UnityEngine.Debug.DrawLine(this.ParticlePos.transform.position, this.hit.point, UnityEngine.Color.red);
					// The hit effect spawns for anything struck, tagged or not, at the object's
					// own position and rotation rather than at the contact point.
					UnityEngine.Object.Instantiate(this.TargetHitParticle, this.hit.transform.position, this.hit.transform.rotation);
					// Each tagged target is destroyed, scores 5, 10 or 20 by tag, and counts as a
					// hit. For example, 3 hits from 4 shots gives an accuracy of 75.
					if (this.hit.transform.gameObject.tag == "Target5")
					{
						this.audio.PlayOneShot(this.TargetHit);
						UnityEngine.Object.Destroy(this.hit.transform.gameObject);
						ShootGUI.PlayerScore += 5;
						Shoot.ShotsHit++;
						if (Shoot.ShotsHit > 0 && Shoot.TotalShotsFired > 0)
						{
							Shoot.Accuracy = (int)(Shoot.ShotsHit / Shoot.TotalShotsFired * 100);
						}
					}
					if (this.hit.transform.gameObject.tag == "Target10")
					{
						this.audio.PlayOneShot(this.TargetHit);
						UnityEngine.Object.Destroy(this.hit.transform.gameObject);
						ShootGUI.PlayerScore += 10;
						Shoot.ShotsHit++;
						if (Shoot.ShotsHit > 0 && Shoot.TotalShotsFired > 0)
						{
							Shoot.Accuracy = (int)(Shoot.ShotsHit / Shoot.TotalShotsFired * 100);
						}
					}
					if (this.hit.transform.gameObject.tag == "Target20")
					{
						this.audio.PlayOneShot(this.TargetHit);
						UnityEngine.Object.Destroy(this.hit.transform.gameObject);
						ShootGUI.PlayerScore += 20;
						Shoot.ShotsHit++;
						if (Shoot.ShotsHit > 0 && Shoot.TotalShotsFired > 0)
						{
							Shoot.Accuracy = (int)(Shoot.ShotsHit / Shoot.TotalShotsFired * 100);
						}
					}
				}
				this.bTouchShot = false;
			}
			else
			{
				this.bShooting = false;
				this.bTouchShot = false;
			}
		}
	}
}
[Serializable]
public class ShootGUI : UnityEngine.MonoBehaviour
{
	public UnityEngine.Transform[] Guns;
	/// <summary>
	/// Rebuilt every frame from touches, as are bMoveLeft and bMoveRight: each is cleared, then set
	/// if an active touch lies on its button.
	/// </summary>
	[NonSerialized]
	public static bool bTouchedFire;
	[NonSerialized]
	public static bool bMoveLeft;
	[NonSerialized]
	public static bool bMoveRight;
	public UnityEngine.GUITexture FireButton;
	public UnityEngine.GUITexture MoveLeft;
	public UnityEngine.GUITexture MoveRight;
	public UnityEngine.Transform Target10;
	public UnityEngine.Transform Target20;
	/// <summary>
	/// Seconds since the last target spawn.
	/// </summary>
	float fTimer;
	UnityEngine.GameObject GunParent;
	UnityEngine.Transform GunObject;
	[NonSerialized]
	public static int PlayerScore;
	public UnityEngine.TextMesh Accuracy;
	public UnityEngine.TextMesh TheTime;
	public UnityEngine.TextMesh Score;
	public UnityEngine.TextMesh HighScore;
	public UnityEngine.GUIText Ammo;
	/// <summary>
	/// Whole seconds left in the round, counted down from 30.
	/// </summary>
	int GameTimer;
	float TimeTracker;
	public UnityEngine.Transform InitialTargets;
	[NonSerialized]
	public static bool bGameOver;
	public UnityEngine.GUISkin WhatSkin;
	/// <summary>
	/// A multiplier on the spawn interval, set to 1 or 2 by screen size in Start.
	/// </summary>
	float NoniPad;

	public ShootGUI()
	{
		this.GameTimer = 30;
		this.NoniPad = 1f;
	}

	public virtual void Start()
	{
		this.Accuracy.text = "Accuracy: 100";
		this.TheTime.text = "Time: 30";
		this.Score.text = "Score: 0";
		this.Ammo.text = "Ammo: " + Convert.ToString(Shoot.NumBullets) + " / " + Convert.ToString(Shoot.NumClipBullets);
		// With no stored HighScore the label shows 0. Update reads the key through GetInt, which
		// returns 0 when the key is absent.
		if (UnityEngine.PlayerPrefs.HasKey("HighScore"))
		{
			this.HighScore.text = "High Score: " + UnityEngine.PlayerPrefs.GetInt("HighScore");
		}
		else
		{
			this.HighScore.text = "High Score: 0";
		}
		// The selected prefab is cloned at its own pose under a new empty parent placed at the
		// same point. WhatAttachments.WhatGun must be a valid index into Guns.
		this.GunParent = new UnityEngine.GameObject("_TheWholeGun");
		this.GunParent.transform.position = this.Guns[WhatAttachments.WhatGun].position;
		this.GunObject = UnityEngine.Object.Instantiate(this.Guns[WhatAttachments.WhatGun], this.Guns[WhatAttachments.WhatGun].position, this.Guns[WhatAttachments.WhatGun].rotation) as UnityEngine.Transform;
		this.GunObject.transform.parent = this.GunParent.transform;
		// Button rectangles are derived from the current screen size. FireButton is square, with
		// both sides based on width: 1024 / 5.33 gives about 192 pixels on a 1024-wide screen.
		this.FireButton.pixelInset = new UnityEngine.Rect(UnityEngine.Screen.width / 3.55f, -UnityEngine.Screen.height / 2.13f, UnityEngine.Screen.width / 5.33f, UnityEngine.Screen.width / 5.33f);
		this.MoveLeft.pixelInset = new UnityEngine.Rect(-UnityEngine.Screen.width / 2.01f, -UnityEngine.Screen.height / 2.13f, UnityEngine.Screen.width / 6.66f, UnityEngine.Screen.height / 6.4f);
		this.MoveRight.pixelInset = new UnityEngine.Rect(-UnityEngine.Screen.width / 2.94f, -UnityEngine.Screen.height / 2.13f, UnityEngine.Screen.width / 6.66f, UnityEngine.Screen.height / 6.4f);
		// Statics keep their values across scene loads, so the round's counters are zeroed here.
		this.GameTimer = 30;
		ShootGUI.bGameOver = false;
		PlayerScore = 0;
		Shoot.TotalShotsFired = 0;
		Shoot.ShotsHit = 0;
		Shoot.Accuracy = 0;
		Shoot.ShotCount = 0;
		// A screen of exactly 1024×768 keeps the 1.5 s spawn interval; any other size doubles it
		// to 3 s.
		if (UnityEngine.Screen.width == 1024 && UnityEngine.Screen.height == 768)
		{
			this.NoniPad = 1f;
		}
		else
		{
			this.NoniPad = 2f;
		}
	}

	public virtual void OnGUI()
	{
		UnityEngine.GUI.skin = this.WhatSkin;
		// The top-right button saves the score only if the round is over and beats the stored
		// best, then loads scene 0.
		if (UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width - UnityEngine.Screen.width / 6, 0, UnityEngine.Screen.width / 6, UnityEngine.Screen.height / 14), string.Empty, "MainMenu"))
		{
			if (ShootGUI.bGameOver && ShootGUI.PlayerScore > UnityEngine.PlayerPrefs.GetInt("HighScore"))
			{
				UnityEngine.PlayerPrefs.SetInt("HighScore", ShootGUI.PlayerScore);
			}
			UnityEngine.Application.LoadLevel(0);
		}
		// The centred button appears only after the round ends. It clears every tagged target,
		// restores the starting set from InitialTargets, saves a beaten best, and resets the clock
		// and counters.
		if (ShootGUI.bGameOver && UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - UnityEngine.Screen.width / 3 / 2, UnityEngine.Screen.height / 2 - UnityEngine.Screen.height / 10 / 2, UnityEngine.Screen.width / 3, UnityEngine.Screen.height / 10), string.Empty, "NewGame"))
		{
			ShootGUI.bGameOver = false;
			foreach (UnityEngine.GameObject target in UnityEngine.GameObject.FindGameObjectsWithTag("Target5"))
			{
				UnityEngine.Object.Destroy(target);
			}
			foreach (UnityEngine.GameObject target in UnityEngine.GameObject.FindGameObjectsWithTag("Target10"))
			{
				UnityEngine.Object.Destroy(target);
			}
			foreach (UnityEngine.GameObject target in UnityEngine.GameObject.FindGameObjectsWithTag("Target20"))
			{
				UnityEngine.Object.Destroy(target);
			}
			UnityEngine.Object.Instantiate(this.InitialTargets, this.InitialTargets.position, this.InitialTargets.rotation);
			this.GameTimer = 30;
			if (ShootGUI.PlayerScore > UnityEngine.PlayerPrefs.GetInt("HighScore"))
			{
				UnityEngine.PlayerPrefs.SetInt("HighScore", ShootGUI.PlayerScore);
			}
			ShootGUI.PlayerScore = 0;
			Shoot.TotalShotsFired = 0;
			Shoot.ShotsHit = 0;
			Shoot.Accuracy = 0;
			Shoot.ShotCount = 0;
		}
	}

	public virtual void Update()
	{
		// A second is taken off each time TimeTracker reaches 1. Resetting it to 0 drops the
		// overshoot, so each tick can last slightly longer than a second. At 0 the round is
		// flagged over, which stops shooting, target movement and spawning.
		if (this.GameTimer > 0)
		{
			this.TimeTracker += UnityEngine.Time.deltaTime;
			if (this.TimeTracker >= 1f)
			{
				this.TimeTracker = 0;
				this.GameTimer--;
			}
		}
		else
		{
			ShootGUI.bGameOver = true;
		}
		this.TheTime.text = "Time: " + this.GameTimer;
		this.Score.text = "Score: " + Convert.ToString(ShootGUI.PlayerScore);
		this.Ammo.text = "Ammo: " + Convert.ToString(Shoot.NumBullets) + " / " + Convert.ToString(Shoot.NumClipBullets);
		// The best score is re-read from PlayerPrefs each frame, so a best saved by OnGUI shows on
		// the next frame.
		this.HighScore.text = "High Score: " + UnityEngine.PlayerPrefs.GetInt("HighScore");
		this.Accuracy.text = "Accuracy: " + Shoot.Accuracy;
		if (!ShootGUI.bGameOver)
		{
			this.fTimer += UnityEngine.Time.deltaTime;
			if (this.fTimer >= 1.5f * this.NoniPad)
			{
				// The integer Range excludes its upper bound, so targetType is 0 or 1. Target10
				// spawns at x from -7 to 7 and Target20 at x from -39 to -16, each keeping its
				// prefab's y, z and rotation.
				int targetType = UnityEngine.Random.Range(0, 2);
				if (targetType == 0)
				{
					UnityEngine.Object.Instantiate(this.Target10, new UnityEngine.Vector3(UnityEngine.Random.Range(-7f, 7f), this.Target10.position.y, this.Target10.position.z), this.Target10.rotation);
				}
				else
				{
					UnityEngine.Object.Instantiate(this.Target20, new UnityEngine.Vector3(UnityEngine.Random.Range(-39f, -16f), this.Target20.position.y, this.Target20.position.z), this.Target20.rotation);
				}
				this.fTimer = 0;
			}
		}
		// Only Began, Moved and Stationary touches count, so a lifted finger stops firing and
		// moving on the next frame. One touch sets every flag whose texture it lies on.
		ShootGUI.bTouchedFire = false;
		ShootGUI.bMoveLeft = false;
		ShootGUI.bMoveRight = false;
		for (int index = 0; index < UnityEngine.Input.touchCount; index++)
		{
			UnityEngine.TouchPhase phase = UnityEngine.Input.GetTouch(index).phase;
			if (phase == UnityEngine.TouchPhase.Began || phase == UnityEngine.TouchPhase.Moved || phase == UnityEngine.TouchPhase.Stationary)
			{
				if (this.FireButton.HitTest(UnityEngine.Input.GetTouch(index).position))
				{
					ShootGUI.bTouchedFire = true;
				}
				if (this.MoveLeft.HitTest(UnityEngine.Input.GetTouch(index).position))
				{
					ShootGUI.bMoveLeft = true;
				}
				if (this.MoveRight.HitTest(UnityEngine.Input.GetTouch(index).position))
				{
					ShootGUI.bMoveRight = true;
				}
			}
		}
	}
}
