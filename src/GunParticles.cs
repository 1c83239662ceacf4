/*
 * Turns emission of every ParticleEmitter found under this object on or off, and ignores calls
 * that repeat the current state.
 */
using UnityEngine;

[System.Serializable]
public class GunParticles : MonoBehaviour {
	private bool cState;
	
	private UnityScript.Lang.Array emitters;
	
	public void  Start (){
		// This starts as true so that ChangeState(false) below isn't skipped and actually switches
		// every emitter off.
		cState = true;
		emitters = (UnityScript.Lang.Array)GetComponentsInChildren( typeof(ParticleEmitter) );	
		ChangeState(false);
	}
	
	public void  ChangeState ( bool p_newState ){
		if( cState == p_newState ) return;
		
		cState = p_newState;
		
		if( emitters != null )
		{		
			for( int i = 0; i < emitters.length; i++ )
				(emitters[i] as ParticleEmitter).emit = p_newState;		
		}
	}
}
