using UnityEngine;
using System.Collections;

public class CreditsFade : MonoBehaviour {
	
	private float fadeSpeed = 0.05f;
	private bool startFading = false;
	
	private Color fadeColor;

	// Use this for initialization
	void Start () {
		// Starts opaque and fades after 0.5 s at 0.05 per frame, about 20 frames. It destroys
		// itself once alpha reaches 0.
		fadeColor = renderer.material.color;
		fadeColor.a = 1.0f;
		
		StartCoroutine(DelayFade(0.5f));
	}
	
	
	// Update is called once per frame
	void Update () {		
		if(startFading){
			
			if(fadeColor.a > 0){
				fadeColor.a = fadeColor.a - fadeSpeed;
			}else{
				startFading = false;
				// Self destroy on clean
				GameObject.Destroy(gameObject);
			}
			renderer.material.color = fadeColor;
		}
	}
	
	IEnumerator DelayFade(float delay) {
        yield return new WaitForSeconds(delay);
		startFading = true;
    }
}
