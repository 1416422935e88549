/*
 * Runs the main menu. Each frame it eases an intro camera child into place, shows a badge with the
 * number of new weekly maps, slides the Tabs panel toward the selected position, and handles
 * clicks. A click is raycast, spawns a particle at the hit point and is acted on by button name.
 * Most buttons only change the position the Tabs slide toward; Play loads the level selection
 * scene and Highscores opens the leaderboard.
 */
using UnityEngine;
using System;
using System.Collections;
 
public class Menu : MonoBehaviour	
{	
	/// <summary>
	/// Target positions for the Tabs panel, one for each menu page.
	/// </summary>
	private Vector3 posA = new Vector3(-20,0,0);
	private Vector3 posB = new Vector3(-59.5f,0,0);
	private Vector3 posC = new Vector3(-77.5f,0,0);
	private Vector3 posD = new Vector3(-95.5f,0,0);
	private Vector3 posF = new Vector3(-131.5f,0,0);
	private Vector3 posG = new Vector3(-149.5f,0,0);
	
	private int smooth = 5;
	float moveSpeed = 5;
	public Transform Tabs;	
	Vector3 newPosition;	
	bool drag;
	int NewMaps;
	public TextMesh NewMOTWText;
	
	void Awake()
	{ 
		// showMOTW is a one-shot request: it opens the menu on the map-of-the-week page and is
		// cleared at once, so the next visit starts at posA.
		if(PlayerPrefs.GetInt("showMOTW") == 1)
		{
			newPosition = posB;
			PlayerPrefs.SetInt("showMOTW",0);
			PlayerPrefs.Save();	
		}
		else
		{		
			newPosition = posA;
		}								
	}
	// Update is called once per frame
	void Update () 
	{		
			//Camera intro at start
			if(moveSpeed > 0)
			{
				// Lerping y toward 0 by 0.1 each frame multiplies it by 0.9. Starting at y 10, it
				// drops below 0.75 after 25 frames; it then snaps to 0.75, and setting moveSpeed
				// to 0 ends the intro.
				transform.GetChild(0).position = Vector3.Lerp(transform.GetChild(0).position, new Vector3(transform.GetChild(0).position.x, 0, transform.GetChild(0).position.z), 0.1f);
				if(transform.GetChild(0).position.y < 0.75f)
				{
					transform.GetChild(0).position = new Vector3(transform.GetChild(0).position.x, 0.75f, transform.GetChild(0).position.z);				
					moveSpeed = 0;
				}
			}
		
		//New Maps Calc
		NewMaps = PlayerPrefs.GetInt("CurrentMenuCount") - PlayerPrefs.GetInt("PreviousMenuCount");
		// MOTWTable uses the same difference for MOTWInfo. Opening the map-of-the-week page copies
		// CurrentMenuCount into PreviousMenuCount, which hides the badge on the next frame.
		if(NewMaps > 0)
		{
			NewMOTWText.text = ""+NewMaps;
			NewMOTWText.gameObject.SetActiveRecursively(true);
		}
		else
		{
			NewMOTWText.text = "";
			NewMOTWText.gameObject.SetActiveRecursively(false);
		}		
		
		//Menu information movement
		Tabs.transform.position = Vector3.Lerp(Tabs.transform.position, newPosition, Time.deltaTime * smooth);	
		
		// Click functionallity		
		if(Input.GetMouseButtonDown(0))
		{
			// The Tabs lerp above moves a fraction of Time.deltaTime times 5 per frame, about
			// 0.083 at 60 frames per second, so the panel eases in rather than jumping.
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
				
			if (Physics.Raycast(ray, out hit)) 
			{						
				// A particle is spawned for any collider hit, whether it is a button or not, at z
				// -6.
				UnityEngine.Object particle = Resources.Load("Particles/8FB002");
				if(particle != null)
				{
					GameObject cp = Instantiate(particle) as GameObject;	
					cp.transform.position = new Vector3(hit.point.x, hit.point.y, -6);
				}
				
				//PLAY
				if(hit.collider.gameObject.name == "PlayButton")
				{
					StartCoroutine(PlayTransition());		
						
					AudioClip sound = Resources.Load("SoundEffects/click_on") as AudioClip;		
					audio.clip = sound;
					audio.Play();	
				}	
				//Map Of The Week
				if(hit.collider.gameObject.name == "MotWButton")
				{
					newPosition = posB;
					PlayerPrefs.SetInt("PreviousMenuCount",PlayerPrefs.GetInt("CurrentMenuCount"));
					
					AudioClip sound = Resources.Load("SoundEffects/click_on") as AudioClip;		
					audio.clip = sound;
					audio.Play();					
				}
				//Statistics
				if(hit.collider.gameObject.name == "StatisticsButton")
				{
					newPosition = posC;
					
					AudioClip sound = Resources.Load("SoundEffects/click_on") as AudioClip;		
					audio.clip = sound;
					audio.Play();	
				}
				//Achievements
				if(hit.collider.gameObject.name == "AchievementsButton")
				{
					newPosition = posD;	
					
					AudioClip sound = Resources.Load("SoundEffects/click_on") as AudioClip;		
					audio.clip = sound;
					audio.Play();	
				}	
				//Highscores					
				if(hit.collider.gameObject.name == "HighscoresButton")
				{
					// Highscores leaves newPosition unchanged, so the tabs stay on the current
					// page.
					Leaderboard.ShowLeaderboard();
					
					AudioClip sound = Resources.Load("SoundEffects/click_on") as AudioClip;		
					audio.clip = sound;
					audio.Play();	
				}
				//New Element!!
				if(hit.collider.gameObject.name == "ElementsButton")
				{
					newPosition = posF;
					
					AudioClip sound = Resources.Load("SoundEffects/click_on") as AudioClip;		
					audio.clip = sound;
					audio.Play();	
				}
				//CreditsButton				
				if(hit.collider.gameObject.name == "CreditsButton")
				{
					newPosition = posG;
					
					AudioClip sound = Resources.Load("SoundEffects/click_on") as AudioClip;		
					audio.clip = sound;
					audio.Play();	
				}
				
				
			}
		}
	}
	
	// Starting Transition
	IEnumerator PlayTransition()
	{					
			// The flag is set before the yield, which gives LoadingHUD's Update a chance to enable
			// its renderer before the scene load begins.
			LoadingHUD.ShowLoadingHUD = true;
			yield return new WaitForSeconds(0.00f);
			
			Application.LoadLevel("LevelSelection");
			
	}			
}
