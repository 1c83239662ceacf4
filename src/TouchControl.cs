/*
 * Rotates this object every frame. Yaw comes from ShootGUI's left/right flags or the A/D keys,
 * pitch comes from W/S, and roll is forced to zero first.
 */
using UnityEngine;

[System.Serializable]
public class TouchControl : MonoBehaviour {
	private float UpDown;
	private float LeftRight;
	

	// Start is called before the first frame update
	public void Start () {

	}
	
	public void OnGUI (){
	
	}
	
	// Update is called once per frame
	public void	 Update () {
		
		int Roll = 0;
		// Zeroing z each frame clears any roll that the local-space pitch and yaw rotations below
		// build up.
		var myEulerAngle = transform.eulerAngles;
		myEulerAngle.z = Roll;
		transform.eulerAngles = myEulerAngle;
		
	 if(ShootGUI.bMoveLeft)
		transform.Rotate (0, -80 * Time.deltaTime, 0);
		
		 if(ShootGUI.bMoveRight)
		transform.Rotate (0, 80 * Time.deltaTime, 0);

		 
		 // Time.deltaTime makes these per-second rates: W/S pitch at 0.4*80 = 32 degrees, A/D yaw
		 // at 0.8*80 = 64, and the ShootGUI flags at 80.
		 if(Input.GetKey(KeyCode.W))
		transform.Rotate (0.4f*Time.deltaTime * 80, 0,0);
		
		 if(Input.GetKey(KeyCode.S))
		transform.Rotate (-0.4f*Time.deltaTime * 80, 0,0);
	
		 if(Input.GetKey(KeyCode.A))
		transform.Rotate (0, -0.8f*Time.deltaTime * 80,0);
		
		 if(Input.GetKey(KeyCode.D))
		transform.Rotate (0, 0.8f*Time.deltaTime * 80, 0);
	}
}
