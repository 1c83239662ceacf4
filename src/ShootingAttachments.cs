/*
 * At scene start, shows or hides each gun attachment object by copying a flag from WhatAttachments
 * into its active state. Some flags drive several parts: Bipod also controls Side, and Launcher
 * controls GrenadeLauncher, Trigger and Tube.
 */
using System;
[Serializable]
public class ShootingAttachments : UnityEngine.MonoBehaviour
{
	public virtual void Start()
	{
		// GameObject.Find returns only active objects and null otherwise. Each named object must
		// therefore be active in the scene when Start runs, or setting active on the null result
		// throws.
		UnityEngine.GameObject.Find("Acog1").active = WhatAttachments.Acog1;
		UnityEngine.GameObject.Find("Acog2").active = WhatAttachments.Acog2;
		UnityEngine.GameObject.Find("Bipod").active = WhatAttachments.Bipod;
		UnityEngine.GameObject.Find("Side").active = WhatAttachments.Bipod;
		UnityEngine.GameObject.Find("GrenadeLauncher").active = WhatAttachments.Launcher;
		UnityEngine.GameObject.Find("Trigger").active = WhatAttachments.Launcher;
		UnityEngine.GameObject.Find("Tube").active = WhatAttachments.Launcher;
		UnityEngine.GameObject.Find("Grip1").active = WhatAttachments.Grip1;
		UnityEngine.GameObject.Find("Grip2").active = WhatAttachments.Grip2;
		UnityEngine.GameObject.Find("Handle").active = WhatAttachments.Handle;
		UnityEngine.GameObject.Find("Holographic1").active = WhatAttachments.Holo1;
		UnityEngine.GameObject.Find("Holographic2").active = WhatAttachments.Holo2;
		UnityEngine.GameObject.Find("RedDot").active = WhatAttachments.RedDot;
		UnityEngine.GameObject.Find("Scope").active = WhatAttachments.Scope;
		UnityEngine.GameObject.Find("SideRail").active = WhatAttachments.SideRail;
		UnityEngine.GameObject.Find("Silencer").active = WhatAttachments.Silencer;
	}

	public virtual void Update()
	{
	}
}
