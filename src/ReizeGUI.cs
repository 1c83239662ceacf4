using System;
[Serializable]
public class ReizeGUI : UnityEngine.MonoBehaviour
{
	UnityEngine.Vector2 TheXY;
	public bool bNumber;

	public virtual void Start()
	{
		this.TheXY = this.guiText.pixelOffset;
		this.TheXY.x = (float)480 / this.TheXY.x;
		this.TheXY.y = (float)320 / this.TheXY.y;
		this.guiText.pixelOffset = new UnityEngine.Vector2((float)UnityEngine.Screen.width / this.TheXY.x, (float)UnityEngine.Screen.height / this.TheXY.y);
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
