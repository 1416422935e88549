/*
 * On level1, shows story slides 1 to 5 as a full-screen button with a transparent background; each
 * click advances one slide, and after the fifth nothing is drawn.
 */
using UnityEngine;

public class Story : MonoBehaviour {

	private Texture2D storySlide;
	
	private int count = 1;

	private bool fadeToNextSlide = true;

	// Use this for initialization
	void Start () {

	
	}
	
	// Update is called once per frame
	void Update () {

	
	}

	void OnGUI(){
		
		if(PlayerPrefs.GetString("currentLevel") == "level1") {
			
			if(count < 6){

				GUI.backgroundColor = new Color(0,0,0,0);

				// Loads a slide only after a click, not on every OnGUI call.
				if(fadeToNextSlide){

					storySlide = Resources.Load("HUD/Story/StorySlide"+count) as Texture2D;
					fadeToNextSlide = false;

				}
			
				if (GUI.Button(new Rect(0, 0, Screen.width, Screen.height), storySlide)) {
					
					count += 1;

					fadeToNextSlide = true;

				}
			}

		}
		
	}
}
