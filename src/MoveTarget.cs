/*
 * Moves the object back and forth between a minimum and a maximum on x, y or both, each axis
 * switched on by its own flag, at a fixed speed in units per second. Each axis keeps a private
 * direction flag that flips only once the position lies outside its range. All movement stops
 * while ShootGUI.bGameOver is set.
 */
using System;
[Serializable]
public class MoveTarget : UnityEngine.MonoBehaviour
{
	public bool LeftRight;
	public bool UpDown;
	public float MoveSpeedX;
	public float MoveSpeedY;
	public float MinRangeX;
	public float MaxRangeX;
	public float MinRangeY;
	public float MaxRangeY;
	/// <summary>
	/// False moves toward the axis maximum and true moves toward its minimum.
	/// </summary>
	bool SwitchDirectionX;
	bool SwitchDirectionY;

	/// <summary>
	/// These defaults are a speed of 5 and a range of -10 to 10 on both axes. Values saved on the
	/// component replace them.
	/// </summary>
	public MoveTarget()
	{
		this.MoveSpeedX = 5f;
		this.MoveSpeedY = 5f;
		this.MinRangeX = -10f;
		this.MaxRangeX = 10f;
		this.MinRangeY = -10f;
		this.MaxRangeY = 10f;
	}

	public virtual void Update()
	{
		if (!ShootGUI.bGameOver)
		{
			if (this.LeftRight)
			{
				// The bound test is strict and runs before the step, so the object can overshoot
				// by up to one frame's step. At speed 5 and 0.02 s per frame, x can reach about
				// 10.1 before it turns back.
				if (this.transform.position.x > this.MaxRangeX)
				{
					this.SwitchDirectionX = true;
				}
				if (this.transform.position.x < this.MinRangeX)
				{
					this.SwitchDirectionX = false;
				}
				if (!this.SwitchDirectionX)
				{
					UnityEngine.Vector3 position = this.transform.position;
					position.x += this.MoveSpeedX * UnityEngine.Time.deltaTime;
					this.transform.position = position;
				}
				else
				{
					UnityEngine.Vector3 position = this.transform.position;
					position.x -= this.MoveSpeedX * UnityEngine.Time.deltaTime;
					this.transform.position = position;
				}
			}
			if (this.UpDown)
			{
				if (this.transform.position.y > this.MaxRangeY)
				{
					this.SwitchDirectionY = true;
				}
				if (this.transform.position.y < this.MinRangeY)
				{
					this.SwitchDirectionY = false;
				}
				if (!this.SwitchDirectionY)
				{
					UnityEngine.Vector3 position = this.transform.position;
					position.y += this.MoveSpeedY * UnityEngine.Time.deltaTime;
					this.transform.position = position;
				}
				else
				{
					UnityEngine.Vector3 position = this.transform.position;
					position.y -= this.MoveSpeedY * UnityEngine.Time.deltaTime;
					this.transform.position = position;
				}
			}
		}
	}
}
