/*
 * Runs a shake timer in static fields: AllowShake restarts HitShake at 0.2, which decays one unit
 * per second while Shake takes random values from -0.6 to -0.1.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {
	
	public static float HitShake = 0.02F;    
	public static float Shake;
	public float Smooth = 1;
	public static bool AllowShake = true ;
	
	void Update()

	{
		if (AllowShake == true){
			HitShake = 0.2f;
	    AllowShake = false ;
		}
		
	    if (HitShake > 0.01F)
	    {
	        HitShake -= 1 * Time.deltaTime  ; 
			Shake = Random.Range(-.6f, -.1f);
	    }
	                  
	    else if (HitShake < 0.01F)
	          {
	              Shake = 0;
					HitShake = 0;
	          }    
	}
}
