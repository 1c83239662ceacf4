/*
 * At start, rescales the GUIText pixel offset by screen size: an offset of (48, 32) on a 960×640
 * screen gives divisors of 10 and an offset of (96, 64).
 */
using System;
[Serializable]
public class ReizeGUI : UnityEngine.MonoBehaviour
{
	UnityEngine.Vector2 TheXY;
	public bool bNumber;

	public virtual void Start()
	{
		this.TheXY = this.guiText.pixelOffset;
		this.TheXY.x = 480 / this.TheXY.x;
		this.TheXY.y = 320 / this.TheXY.y;
		this.guiText.pixelOffset = new UnityEngine.Vector2(UnityEngine.Screen.width / this.TheXY.x, UnityEngine.Screen.height / this.TheXY.y);
	}

	public virtual void Update()
	{
	}
}
