/*
 * Slides a pause menu between a hidden spot and a spot in front of the camera, and handles the
 * buttons on it. Clicks are raycast on mouse release. The static flags, pauseMenuMid above all,
 * are shared with other scripts, and while pauseMenuMid is set, Update holds Time.timeScale at 0.
 * Retry and back-to-menu options rewrite PlayerPrefs keys built from "currentLevel" (checkpoint,
 * tempCheckpoint, orb counts, play count) before loading another scene.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour {
	
	public float camX = 0.0f;
	public float camY = 0.0f;
	public float camZ = 0.0f;
	public float smooth = 5.0f;
	private Vector3 pauseMenuPosA;
	private Vector3 pauseMenuPosB;
	private Vector3 newPauseMenuPos;
	public GameObject checkpointButton;
	public GameObject PauseButton;
	
	public static bool pauseMenuMid = false;
	public static bool Wait = false;
	public static bool allowPause = false;
	
	// Use this for initialization
	void Start () {
		Time.timeScale = 1.0f;
		pauseMenuMid = false;
		allowPause = false;
		Wait = false;
		
		transform.position = new Vector3(-10.0f, camY-2.3f, camZ + 0.75f);
	}
	
	// Update is called once per frame
	void Update () {
		
		
		if(Input.GetMouseButtonUp(0))
		{
//			pause menu	
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
  			RaycastHit hit;
			
			if (Physics.Raycast (ray,out hit, 10000000))
			{
				// PauseButton only works once allowPause is set; the other buttons are matched by
				// object name, backMenu only while this menu is open (the end screen has one too).
				if(hit.collider.gameObject == PauseButton && allowPause)
				{	
					pauseMenuMid = true;
					// Pausing during the countdown is passed on to GameplayManager so the
					// countdown can be handled.
					EndscreenFade.fadeSpeed = 0.05f;
					AudioClip clip = Resources.Load("SoundEffects/click_on") as AudioClip;
					audio.clip = clip;
					audio.Play();
					if(!GameplayManager.instance.countdownEnded)
					{
						GameplayManager.instance.GamePausedDuringCountdown();
					}
				}
				else if(hit.collider.gameObject.name == "resumeGame")
				{	
					EndscreenFade.Faded = true;
					pauseMenuMid = false;
					Time.timeScale = 1.0f;
					GameplayManager.instance.GameUnpaused();
					LoadLevel.ballTransition = false;
					AudioClip clip = Resources.Load("SoundEffects/click_on") as AudioClip;
					audio.clip = clip;
					audio.Play();
				}
				else if (hit.collider.gameObject.name == "retryStart")
				{
					
					// The two checks move a saved checkpoint into tempCheckpoint and clear the
					// checkpoint flag. A restart then starts from the beginning, while the
					// checkpoint retry button can still be offered.
					if(PlayerPrefs.GetString("checkpoint" + PlayerPrefs.GetString("currentLevel")) == "True")
					{
						PlayerPrefs.SetString("tempCheckpoint" + PlayerPrefs.GetString("currentLevel"), "True");
					}
					if(PlayerPrefs.GetString("tempCheckpoint" + PlayerPrefs.GetString("currentLevel")) == "True")
					{
						PlayerPrefs.SetString("checkpoint" + PlayerPrefs.GetString("currentLevel"), "False");
					}
					GameplayManager.CheckpointUsed = false;
					PlayerPrefs.SetInt("times" + PlayerPrefs.GetString("currentLevel") + "played",PlayerPrefs.GetInt("times" + PlayerPrefs.GetString("currentLevel") + "played")+ 1);
					AudioClip clip = Resources.Load("SoundEffects/click_on") as AudioClip;
					audio.clip = clip;
					audio.Play();
					// SetCurrentOrbs runs first so the best orb count can be restored before
					// ResetNewOrbs zeroes the orbs gathered in this run.
					SetCurrentOrbs();
					ResetNewOrbs();
					pauseMenuMid = false;
					Time.timeScale = 1.0f;
					Application.LoadLevel("EmptyScene");
				}
				else if (hit.collider.gameObject.name == "retryCheckpoint" && PlayerPrefs.GetString("tempCheckpoint" + PlayerPrefs.GetString("currentLevel")) == "True" 
					|| hit.collider.gameObject.name == "retryCheckpoint" && PlayerPrefs.GetString("checkpoint" + PlayerPrefs.GetString("currentLevel")) == "True")
				{
					GameplayManager.CheckpointUsed = true;
					// The orb count restarts from the value stored under the oldCheckPoint key.
					SetCheckpointOrbs();
					pauseMenuMid = false;
					Time.timeScale = 1.0f;
					AudioClip clip = Resources.Load("SoundEffects/click_on") as AudioClip;
					audio.clip = clip;
					audio.Play();
					PlayerPrefs.SetString("checkpoint" + PlayerPrefs.GetString("currentLevel"), "True");
					Application.LoadLevel("EmptyScene");
				}
				else if (hit.collider.gameObject.name == "backMenu" && pauseMenuMid)
				{
					GameplayManager.CheckpointUsed = false;
					SetCurrentOrbs();
					Time.timeScale = 1.0f;
					AudioClip clip = Resources.Load("SoundEffects/click_back") as AudioClip;
					audio.clip = clip;
					audio.Play();
					string levelNumber = PlayerPrefs.GetString("currentLevel");
					levelNumber = levelNumber.Replace("level", string.Empty);
					// Example: "level12" becomes "12", which has a length of 2 and leads to
					// LevelSelection. "level123" becomes "123", which has a length of 3 and leads
					// to the menu with showMOTW set to 1.
					bool newmap = levelNumber.Length>2;
					
					Time.timeScale = 1.0f;
					
					if(newmap)
					{
						PlayerPrefs.SetString(PlayerPrefs.GetString("currentLevel") + "Finished", "True");
						PlayerPrefs.SetInt("showMOTW", 1);
						Application.LoadLevelAsync("menu");
						pauseMenuMid = false;
					}
					else
					{	
						Application.LoadLevelAsync("LevelSelection");
						PlayerPrefs.SetString(PlayerPrefs.GetString("currentLevel") + "Finished", "True");
						pauseMenuMid = false;
					}

				}				
			}			
		}
		
		// PlayerPrefs.GetString returns "" for a missing key. If neither flag reads "True" or
		// "False", the button keeps the visibility it had last frame.
		if(PlayerPrefs.GetString("checkpoint" + PlayerPrefs.GetString("currentLevel")) == "False" || GameplayManager.instance.fightingEndboss)
		{
			checkpointButton.renderer.enabled = false;
		}
		else if(PlayerPrefs.GetString("checkpoint" + PlayerPrefs.GetString("currentLevel")) == "True")
		{
			checkpointButton.renderer.enabled = true;
		}
		else if(PlayerPrefs.GetString("tempCheckpoint" + PlayerPrefs.GetString("currentLevel")) == "True")
		{
			checkpointButton.renderer.enabled = true;
		}
		
		camX = Camera.main.transform.position.x;
		camY = Camera.main.transform.position.y;
		camZ = Camera.main.transform.position.z;
		
		// Both positions are recomputed from the camera each frame, so the menu follows it.
		// Position A is off to the side at x -10.
		pauseMenuPosA = new Vector3(-10.0f, camY-2.3f, camZ + 1.75f);
		pauseMenuPosB = new Vector3(0.5f, camY - 2.3f, camZ+0.75f);
		if(!pauseMenuMid)
		{
			newPauseMenuPos = pauseMenuPosA;
		}
		if(pauseMenuMid)
		{
			EndscreenFade.Faded = false;
			newPauseMenuPos = pauseMenuPosB;
			// Update still runs while timeScale is 0. This is how the game stays frozen while the
			// menu is open.
			Time.timeScale = 0.0f;
		}
		
		
		// The lerp factor ignores deltaTime, so the slide still works when timeScale is 0. With
		// smooth at 5, the factor is 0.5, so each frame closes half the remaining gap.
		transform.position = Vector3.Lerp(transform.position, newPauseMenuPos, 0.1f*smooth);
		
		
	}
	
	void OnApplicationPause(bool paused)
	{
		// When the app goes to the background, the menu opens, but only if pausing is currently
		// allowed.
		if(paused && allowPause)
		{
			pauseMenuMid = true;
		}
	}
	
	private void SetCurrentOrbs()
	{
		// If this run gathered fewer orbs than the old record, the level's orb count is set back
		// to the record and the run's count is zeroed. Example: old 3 and new 1 give a level count
		// of 3 and new 0. Otherwise nothing changes.
		if(PlayerPrefs.GetInt("new" + PlayerPrefs.GetString("currentLevel") + "_Orb") < PlayerPrefs.GetInt("old" + PlayerPrefs.GetString("currentLevel") + "_Orb"))
		{
			PlayerPrefs.SetInt(PlayerPrefs.GetString("currentLevel") + "_Orb", PlayerPrefs.GetInt("old" + PlayerPrefs.GetString("currentLevel") + "_Orb"));
			PlayerPrefs.SetInt("new" + PlayerPrefs.GetString("currentLevel") + "_Orb", 0);
		}
	}
	
	private void ResetNewOrbs()
	{
		PlayerPrefs.SetInt("new" + PlayerPrefs.GetString("currentLevel") + "_Orb", 0);
	}
	
	private void SetOldOrbs()
	{
		PlayerPrefs.SetInt("old" + PlayerPrefs.GetString("currentLevel") + "_Orb", PlayerPrefs.GetInt(PlayerPrefs.GetString("currentLevel") + "_Orb"));
	}
	
	private void SetCheckpointOrbs()
	{
		PlayerPrefs.SetInt("new" + PlayerPrefs.GetString("currentLevel") + "_Orb", PlayerPrefs.GetInt("oldCheckPoint" + PlayerPrefs.GetString("currentLevel") + "_Orb"));
	}
}
