/*
 * This pulses a material's alpha between two bounds, stepping it by 0.01 × fadeSpeed each frame
 * and reversing direction whenever it passes either bound.
 */
using UnityEngine;

public class HoloFade : MonoBehaviour {
	
	private bool Faded;
	public float fadeSpeed;
	public float minTransparency;
	public float maxTransparency;
	private float fadeValue = 0.99f;
	private Color fadeColor;
	// Use this for initialization
	void Start () {
		fadeColor = renderer.material.color;
		
		fadeColor.a = fadeValue;
		// The bounds are entered as percentages, so 20 becomes 0.2 to match alpha's 0–1 range.
		minTransparency /= 100;
		maxTransparency /= 100;
		
	}
	
	// Update is called once per frame
	void Update () {
		if (fadeValue < minTransparency)
			Faded = true;
		if (fadeValue > maxTransparency)
			Faded = false;
		
		if (Faded == true)
			fadeValue += 0.01f * fadeSpeed;
		if (Faded == false)
			fadeValue -= 0.01f * fadeSpeed;
		
		fadeColor.a = fadeValue;
		renderer.material.color = fadeColor;
	}
}
