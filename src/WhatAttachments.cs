/*
 * Static flags record which attachments are fitted, and WhatGun holds a gun index. Every script
 * reads and writes the same values, and no instance is needed.
 */
using UnityEngine;

[System.Serializable]
public class WhatAttachments : MonoBehaviour {
	public static bool Acog1 = false;
	public static bool Acog2 = false;
	public static bool Handle = false;
	public static bool Holo1 = false;
	public static bool Holo2 = false;
	public static bool RedDot = false;
	public static bool Scope= false;
	public static bool Bipod= false;
	public static bool Launcher = false;
	public static bool Grip1 = false;
	public static bool Grip2 = false;
	public static bool SideRail = false;
	public static bool Silencer = false;
	
	/// <summary>
	/// ResetAttachments clears every attachment flag but leaves this index unchanged.
	/// </summary>
	public static int WhatGun = 0;

	
	public void  Update (){

	}
	
	//resets all of the attachments for the next weapon!
	public static void ResetAttachments (){
		// Because these fields are static, they outlive this component and scene loads, so a flag
		// stays set until this method clears it.
		Acog1 = false;
		Acog2 = false;
		Bipod = false;
		Launcher = false;
		Grip1 = false;
		Grip2 = false;
		Handle = false;
		Holo1 = false;
		Holo2 = false;
		RedDot = false;
		Scope = false;
		SideRail = false;
		Silencer = false;
	}
}
