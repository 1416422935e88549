/*
 * Drives two alpha fades every frame: a black overlay fades out at 0.005 per frame while fadeOut
 * is true and back in otherwise, and six background objects step their alpha by 0.01 per frame,
 * toward 1 for the chosen background and toward 0 for the rest. The chosen background comes from
 * the static ZoneSelection position and selected zone, which are read fresh in each Update; this
 * component reads that state and never writes it.
 */
using UnityEngine;

public class Fade : MonoBehaviour {
	
	public bool fadeOut;

	public GameObject blackFade;
	
	public GameObject bg1;
	public GameObject bg2;
	public GameObject bg3;
	public GameObject bg4;
	public GameObject bg5;
	public GameObject bg6;
	
	/// <summary>
	/// A true flag means that background fades toward alpha 0 and false means it fades toward 1;
	/// the starting values make bg1 the visible one.
	/// </summary>
	private bool bg1Fade = false;
	private bool bg2Fade = true;
	private bool bg3Fade = true;
	private bool bg4Fade = true;
	private bool bg5Fade = true;
	private bool bg6Fade = true;
	
	void Start() {
		Color zone1 = bg1.renderer.material.color;
		Color zone2 = bg2.renderer.material.color;
		Color zone3 = bg3.renderer.material.color;
		Color zone4 = bg4.renderer.material.color;
		Color zone5 = bg5.renderer.material.color;
		Color zone6 = bg6.renderer.material.color;
		zone1.a = 1;
		zone2.a = 0;
		zone3.a = 0;
		zone4.a = 0;
		zone5.a = 0;
		zone6.a = 0;
		
		fadeOut = true;
	}

	void Update() {
		Color zone1 = bg1.renderer.material.color;
		Color zone2 = bg2.renderer.material.color;
		Color zone3 = bg3.renderer.material.color;
		Color zone4 = bg4.renderer.material.color;
		Color zone5 = bg5.renderer.material.color;
		Color zone6 = bg6.renderer.material.color;
		
		Color Black = blackFade.renderer.material.color;
		
		// Color is a struct, so the alpha is changed on a local copy and only takes effect once it
		// is written back to the material. At 0.005 per frame, a full fade from 1 takes about 200
		// frames.
		if(fadeOut && Black.a>0) {
			Black.a -= 0.005f;
		}
		
		if(!fadeOut && Black.a<1) {
			Black.a += 0.005f;
		}
		
		blackFade.renderer.material.color = Black;
		
		// Zone n selects background n+1. A CurPositionx of exactly 5 matches neither branch, so
		// the flags keep their previous values.
		if(ZoneSelection.CurPositionx > 5) {
			if(ZoneSelection.ZoneSelected == 1) {
				bg1Fade = true;
				bg2Fade = false;
				bg3Fade = true;
				bg4Fade = true;
				bg5Fade = true;
				bg6Fade = true;
			}
			if(ZoneSelection.ZoneSelected == 2) {
				bg1Fade = true;
				bg2Fade = true;
				bg3Fade = false;
				bg4Fade = true;
				bg5Fade = true;
				bg6Fade = true;
			}
			if(ZoneSelection.ZoneSelected == 3) {
				bg1Fade = true;
				bg2Fade = true;
				bg3Fade = true;
				bg4Fade = false;
				bg5Fade = true;
				bg6Fade = true;
			}
			if(ZoneSelection.ZoneSelected == 4) {
				bg1Fade = true;
				bg2Fade = true;
				bg3Fade = true;
				bg4Fade = true;
				bg5Fade = false;
				bg6Fade = true;
			}
			if(ZoneSelection.ZoneSelected == 5) {
				bg1Fade = true;
				bg2Fade = true;
				bg3Fade = true;
				bg4Fade = true;
				bg5Fade = true;
				bg6Fade = false;
			}
		}
			
		if(ZoneSelection.CurPositionx < 5) {
			bg1Fade = false;
			bg2Fade = true;
			bg3Fade = true;
			bg4Fade = true;
			bg5Fade = true;
			bg6Fade = true;
		}
			
		// At 0.01 per frame a background goes from alpha 1 to 0 in about 100 frames. The outgoing
		// and incoming backgrounds move in the same frames, which gives a cross-fade.
		if(bg1Fade && zone1.a>0) {
			zone1.a -= 0.01f;
		}
		
		if(!bg1Fade && zone1.a<1) {
			zone1.a+= 0.01f;
		}
		
		if(bg2Fade && zone2.a>0) {
			zone2.a-= 0.01f;
		}
		
		if(!bg2Fade && zone2.a<1) {
			zone2.a+= 0.01f;
		}
		
		if(bg3Fade && zone3.a>0) {
			zone3.a -= 0.01f;
		}
		
		if(!bg3Fade && zone3.a<1) {
			zone3.a+= 0.01f;
		}
		
		if(bg4Fade && zone4.a>0) {
			zone4.a -= 0.01f;
		}
		
		if(!bg4Fade && zone4.a<1) {
			zone4.a+= 0.01f;
		}
		
		if(bg5Fade && zone5.a>0) {
			zone5.a-= 0.01f;
		}
		
		if(!bg5Fade && zone5.a<1) {
			zone5.a+= 0.01f;
		}
		
		if(bg6Fade && zone6.a>0) {
			zone6.a -= 0.01f;
		}
		
		if(!bg6Fade && zone6.a<1) {
			zone6.a+= 0.01f;
		}
		
		bg1.renderer.material.color = zone1;
		bg2.renderer.material.color = zone2;
		bg3.renderer.material.color = zone3;
		bg4.renderer.material.color = zone4;
		bg5.renderer.material.color = zone5;
		bg6.renderer.material.color = zone6;
	}
}
