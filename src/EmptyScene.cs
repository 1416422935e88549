/*
 * Shows a loading screen while "MainScene" loads additively in the background, with game time
 * frozen. OnGUI draws one of two things: on a first start of level1 with no checkpoint it shows
 * story slides; otherwise it shows a level tip image with a loading icon. Once the load reports
 * full progress, a start button (or an automatic restart) sets timeScale back to 1 and raises
 * GameplayManager.instance.clickedStart. Update then destroys this object on the following frame.
 */
using UnityEngine;

public class EmptyScene : MonoBehaviour 
{
	AsyncOperation async;
	Texture2D emptyProgressBar;
	Texture2D startLevel;
	Texture2D skipButton;
	Texture2D nextButton;
	Texture2D blackTexture;
	/// <summary>
	/// Holds the last nonzero async.progress and is compared against 1.0 to decide between the icon
	/// and the start button.
	/// </summary>
	float progress = 0.0f;

	/// <summary>
	/// One-based slide index. Slides 1 to 5 are shown, and the story ends when count reaches 6, by
	/// Next or by Skip.
	/// </summary>
	int count = 1;
	bool startNextLevel = false;
	bool fadeToNextSlide = true;
	Texture2D storySlide;

	void Start()
	{
		emptyProgressBar = Resources.Load("Icons/progress_loading") as Texture2D;
		startLevel = Resources.Load("Icons/Start_icon") as Texture2D;
		skipButton = Resources.Load("Icons/Skip") as Texture2D;
		nextButton = Resources.Load("Icons/Next") as Texture2D;
		blackTexture = Resources.Load("Icons/BlackBackground") as Texture2D;

		// Gameplay time is paused while loading; OnGUI keeps running, and only the start paths
		// below set it back to 1.
		Time.timeScale = 0.0f;
		async = Application.LoadLevelAdditiveAsync("MainScene");
	}
	

	void Update() 
	{
		if(startNextLevel == true)
		{
			Destroy(gameObject);
		}
	}

	void FadeToBlack()
	{
		guiTexture.color = Color.Lerp(guiTexture.color, Color.black, 10 * Time.deltaTime);
	}

	void PlayClickSound()
	{
		AudioClip clipActivated = Resources.Load("SoundEffects/click_on") as AudioClip;
		Camera.main.audio.clip = clipActivated;
		Camera.main.audio.Play();
	}

	void OnGUI()
	{
		string checkPoint = PlayerPrefs.GetString("checkpoint" + PlayerPrefs.GetString("currentLevel"));
		// The story condition is rechecked on every OnGUI call. Once count reaches 6 the else
		// branch takes over for good.
		if(checkPoint != "True" && PlayerPrefs.GetString("loadingType") == "start" && PlayerPrefs.GetString("currentLevel") == "level1" && count < 6)
		{
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), blackTexture);
			GUI.backgroundColor = new Color(0,0,0,0);
			
			if(fadeToNextSlide == true)
			{
				// Loads the slide texture only when the index changes, not on every OnGUI call.
				storySlide = Resources.Load("HUD/Story/StorySlide"+count) as Texture2D;
				fadeToNextSlide = false;
			}
			
			// Images are drawn 1.5 × screen height wide and centred. For example, a 720-pixel-high
			// screen gives a 1080-wide image at x = width/2 − 540, which can overflow a narrower
			// screen.
			float a = Screen.height * 1.50f;
			GUI.DrawTexture(new Rect(Screen.width/2 - a/2, 0, a, Screen.height), storySlide);
			
			// Screen.height and Screen.width are ints, so these divisions truncate before being
			// stored as floats.
			float buttonHeight = (Screen.height/6);
			float buttonWidth = (Screen.width/3);
			if(GUI.Button(new Rect( Screen.width/2-buttonWidth/2,Screen.height - buttonHeight*1.45f,buttonWidth,buttonHeight*2), nextButton))	
			{
				count++;
				fadeToNextSlide = true;
				PlayClickSound();
			}
			
			// Skip sits at about 71% of the screen width, on the same row as Next.
			if(GUI.Button(new Rect( Screen.width/1.4f,Screen.height - buttonHeight*1.45f,buttonWidth,buttonHeight*2), skipButton))	
			{
				count = 6;
				PlayClickSound();
			}
		}
		else
		{
			// Looks for a tip image named after the current level, falling back to the generic tip
			// image when none exists.
			Texture2D levelImage = Resources.Load("LoadingScreens/tip"+PlayerPrefs.GetString("currentLevel")) as Texture2D;
			if(levelImage == null)
			{
				levelImage = Resources.Load("LoadingScreens/tipmotw") as Texture2D;
			}
		
			float buttonHeight = (Screen.height/6);
			// Here buttonWidth is a square side of height/8, used for the bottom-centred loading
			// icon.
			float buttonWidth = (Screen.height/8);
		
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), blackTexture);
						
			float a = Screen.height * 1.50f;
			GUI.DrawTexture(new Rect(Screen.width/2 - a/2, 0, a, Screen.height), levelImage);
			
			if(async != null && async.progress > 0.0f)
			{
				progress = async.progress;
			}

			if(progress < 1.0f)
			{
				GUI.DrawTexture(new Rect( Screen.width/2-buttonWidth/2,Screen.height - buttonWidth,buttonWidth,buttonWidth), emptyProgressBar);
			}
			else
			{
				GUI.backgroundColor = new Color(0,0,0,0);
				// A restart begins as soon as loading finishes, without waiting for a button
				// press.
				if(PlayerPrefs.GetString("loadingType") == "restart")	//Restart Levels AUTOMATICALLY
				{
					startNextLevel = true;
					GameplayManager.instance.clickedStart = true;
					Time.timeScale = 1.0f;
					
				}
				else if(GUI.Button(new Rect( Screen.width/3,Screen.height - buttonHeight*1.35f,Screen.width/3,buttonHeight*2), startLevel))	//Start Level
				{
					startNextLevel = true;
					GameplayManager.instance.clickedStart = true;
					Time.timeScale = 1.0f;
					PlayClickSound();
				}
			}
		}
	}
}
