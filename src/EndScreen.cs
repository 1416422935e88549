/*
 * Runs the end-of-level screen while Finish.Finished is set. It eases toward a point offset from
 * the main camera, counts orbs and deaths up to the stored values, reveals up to three stars, and
 * handles clicks on named colliders: share, play next, back to menu, retry from start and retry
 * from checkpoint. State is shared through PlayerPrefs keys built from the "currentLevel" string,
 * and through static flags read or set by Finish and GameplayManager. A level whose name, after
 * removing "level", is longer than two characters is treated as motw: its title comes from the
 * part after '_', it has no play-next button, and back returns to "menu".
 */
using UnityEngine;
using System.Collections;

public class EndScreen : MonoBehaviour
{
	/// <summary>
	/// Displayed counters, each increased by one per frame during the count-up.
	/// </summary>
	private float countOrbs = 0;
	private float countDeaths = 0;
	private int smooth = 2;
	public float camX;
	public float camZ;
	private Vector3 newEndscreenPos;
	/// <summary>
	/// Static so other code can switch it; true targets endscreenPosA and false targets
	/// endscreenPosB.
	/// </summary>
	public static bool endscreenUp;
	public static bool endscreenStartCount = false;
	public static bool endscreenOrbReset;
	public GameObject Star1;
	public GameObject Star2;
	public GameObject Star3;
	public GameObject required1;
	public GameObject required2;
	public GameObject required3;
	public GameObject required4;
	public GameObject PlayNextButton;

	private Vector3 endscreenPosA;
    private Vector3 endscreenPosB;
	/// <summary>
	/// Frame-driven timer that starts at 7 and loses 0.03 per frame once endscreenStartCount is
	/// set. Crossing 5 starts counting and hides no more stars, and crossing 3, 2 and 1 reveals
	/// stars one to three. From 7, dropping below 5 takes 67 frames.
	/// </summary>
	private float endscreenCount = 7;

	/// <summary>
	/// True while the count-up loop sound is not playing.
	/// </summary>
	private bool alreadyStopped = true;
	private bool shownStar1 = false;
	private bool shownStar2 = false;
	private bool shownStar3 = false;

	public TextMesh Orb;
	public TextMesh Deaths;
	public TextMesh levelNameTextMesh;

	void Start()
	{
		countOrbs = 0;
		countDeaths = 0;
		endscreenStartCount = false;
		endscreenCount = 7;
		camX = Camera.main.transform.position.x;
		camZ = Camera.main.transform.position.z;
		endscreenUp = true;

		string currentLevelName = PlayerPrefs.GetString("currentLevel");
		string stringToCheck = currentLevelName.Replace("level",string.Empty);
		// For example, "level12" leaves "12" (length 2), a numbered level. A name like
		// "levelX_Name.txt" leaves "X_Name.txt", which becomes title "NAME". The split needs a '_'
		// so that index 1 exists.
		bool motw = stringToCheck.Length > 2;
		if(motw)
		{
			string[] strings = stringToCheck.Split('_');
			string levelName = strings[1];
			levelName = levelName.Replace(".txt",string.Empty);
			levelNameTextMesh.text = levelName.ToUpper();
		}
		else
		{
			levelNameTextMesh.text = currentLevelName.ToUpper();
		}

		if(motw)
		{
			// motw levels have no next level, so the button is destroyed; later code checks
			// PlayNextButton before touching it.
			Destroy(PlayNextButton);
		}
	}

	void Update()
	{
		if(Finish.Finished == true)
		{
			string currentLevelString = PlayerPrefs.GetString("currentLevel");
			currentLevelString = currentLevelString.Replace("level",string.Empty);
			bool motw = currentLevelString.Length > 2;

			int currentLevel = 0;
			if(motw == false)
			{
				// The numbered level plus one gives the next level. For example, "level6" gives 7,
				// checked below as the "unlocklevel7" key.
				currentLevel = int.Parse(currentLevelString);
				currentLevel = currentLevel + 1;
			}

			camX = Camera.main.transform.position.x;
			camZ = Camera.main.transform.position.z;
			// Both targets are fixed offsets from the camera's current x and z, recomputed each
			// frame so the screen follows the camera.
			endscreenPosA = new Vector3(camX + 3.05F, -38.0F, camZ - 100.0F);
			endscreenPosB = new Vector3(camX + 3.05F, -41.6F, camZ - 108.7F);

			if(endscreenUp)
			{
				newEndscreenPos = endscreenPosA;
			}

			if(!endscreenUp)
			{
				newEndscreenPos = endscreenPosB;
			}
				
			// Moving a deltaTime × 2 fraction of the remaining gap each frame makes the screen
			// ease in and slow down near its target.
			transform.position = Vector3.Lerp(transform.position, newEndscreenPos, Time.deltaTime * smooth);
			 //Initiate raycast
			if(Input.GetMouseButtonUp(0))
			{
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				RaycastHit hitInfo;
				if(Physics.Raycast(ray, out hitInfo, 10000000.0f))
				{
					if(hitInfo.collider.gameObject.name == "share")
					{
						AudioClip clipActivated = Resources.Load ("SoundEffects/click_on") as AudioClip;
						audio.clip = clipActivated;
						audio.Play ();
						
						Object part = Resources.Load ("Particles/8FB001");
						if( part != null )
						{
							GameObject particleOrb = Instantiate(part) as GameObject;
							particleOrb.transform.position = new Vector3(hitInfo.point.x, hitInfo.point.y, hitInfo.point.z);
						}

						StartCoroutine(Share());
					}
					else if(hitInfo.collider.gameObject.name == "playNext")
					{
						// Only an unlocked next level can be started; otherwise the locked sound
						// and particle play and nothing else changes.
						if(PlayerPrefs.GetString("unlocklevel" + currentLevel) == "True")
						{
							AudioClip clipActivated = Resources.Load ("SoundEffects/click_on") as AudioClip;
							audio.clip = clipActivated;
							audio.Play ();
							
							Object part = Resources.Load ("Particles/8FB001");
							if( part != null )
							{
								GameObject particleOrb = Instantiate(part) as GameObject;
								particleOrb.transform.position = new Vector3(hitInfo.point.x, hitInfo.point.y, hitInfo.point.z);
							}
							
							// Starting the next level clears this level's attempt deaths and adds
							// one to its play count.
							PlayerPrefs.SetInt("attemptDeaths_" + PlayerPrefs.GetString("currentLevel"), 0);
							PlayerPrefs.SetInt("times" + PlayerPrefs.GetString("currentLevel") + "played", PlayerPrefs.GetInt("times" + PlayerPrefs.GetString("currentLevel") + "played") + 1);

							// Restores the stored best orb count if this run scored lower, before
							// Finish.playNext hands control elsewhere.
							SetCurrentOrbs();
							GameplayManager.CheckpointUsed = false;
							Finish.playNext = true;
						}
						else
						{
							AudioClip clipActivated = Resources.Load ("SoundEffects/menu_locked") as AudioClip;
							audio.clip = clipActivated;
							audio.Play ();
							
							Object part = Resources.Load ("Particles/8FB001");
							if( part != null )
							{
								GameObject particleOrb = Instantiate(part) as GameObject;
								particleOrb.transform.position = new Vector3(hitInfo.point.x, hitInfo.point.y, hitInfo.point.z);
							}
						}
					}
					if(hitInfo.collider.gameObject.name == "backMenu")
					{
						AudioClip clipActivated = Resources.Load ("SoundEffects/click_back") as AudioClip;
						audio.clip = clipActivated;
						audio.Play ();
						
						// Clears attempt deaths before leaving for the menu or level selection.
						PlayerPrefs.SetInt("attemptDeaths_" + PlayerPrefs.GetString("currentLevel"), 0);
						
						Object part = Resources.Load ("Particles/8FB001");
						if( part != null )
						{
							GameObject particleOrb = Instantiate(part) as GameObject;
							particleOrb.transform.position = new Vector3(hitInfo.point.x, hitInfo.point.y, hitInfo.point.z);
						}

						SetCurrentOrbs();
						GameplayManager.CheckpointUsed = false;

						if(motw)
						{
							// Tells the menu scene to show the motw view on arrival.
							PlayerPrefs.SetInt("showMOTW", 1);
							Application.LoadLevelAsync("menu");
						}
						else
						{
							Application.LoadLevelAsync("LevelSelection");							
						}
						// Restores normal time before the new scene loads.
						Time.timeScale = 1.0f;
					}
					
					if(hitInfo.collider.gameObject.name == "retryFromStart")
					{
						// First reset level control for checkpoint and tempCheckpoint
						
						if(PlayerPrefs.GetString("checkpoint" + PlayerPrefs.GetString("currentLevel")) == "True")
						{
							// Runs in order: a set checkpoint is first copied into tempCheckpoint,
							// and the second check then sees that write and clears the checkpoint.
							// The result is that the checkpoint flag moves to tempCheckpoint, so
							// the retry starts from the beginning.
							PlayerPrefs.SetString("tempCheckpoint" + PlayerPrefs.GetString("currentLevel"), "True");
						}
						
						if(PlayerPrefs.GetString("tempCheckpoint" + PlayerPrefs.GetString("currentLevel")) == "True")
						{
							PlayerPrefs.SetString("checkpoint" + PlayerPrefs.GetString("currentLevel"),"False");
						}
						
						PlayerPrefs.SetInt("attemptDeaths_" + PlayerPrefs.GetString("currentLevel"), 0);
						PlayerPrefs.SetInt("times" + PlayerPrefs.GetString("currentLevel") + "played", PlayerPrefs.GetInt("times" + PlayerPrefs.GetString("currentLevel") + "played") + 1);
						
						AudioClip clipActivated = Resources.Load ("SoundEffects/click_on") as AudioClip;
						audio.clip = clipActivated;
						audio.Play ();
						
						Object part = Resources.Load ("Particles/8FB001");
						if( part != null )
						{
							GameObject particleOrb = Instantiate(part) as GameObject;
							particleOrb.transform.position = new Vector3(hitInfo.point.x, hitInfo.point.y, hitInfo.point.z);
						}
						
						SetCurrentOrbs();
						// SetCurrentOrbs keeps the better stored count; afterwards this run's new
						// count is always zeroed for the fresh attempt.
						ResetNewOrbs();
						GameplayManager.CheckpointUsed = false;
						endscreenOrbReset = true;
					}
						
					if(hitInfo.collider.gameObject.name == "retryFromCheckpoint")
					{
						PlayerPrefs.SetInt("attemptDeaths_" + PlayerPrefs.GetString("currentLevel"), 0);
						
						AudioClip clipActivated = Resources.Load ("SoundEffects/click_on") as AudioClip;
						audio.clip = clipActivated;
						audio.Play ();
						
						Object part = Resources.Load ("Particles/8FB001");
						if( part != null )
						{
							GameObject particleOrb = Instantiate(part) as GameObject;
							particleOrb.transform.position = new Vector3(hitInfo.point.x, hitInfo.point.y, hitInfo.point.z);
						}
						
						// Restores the new orb count saved at the checkpoint, then flags
						// GameplayManager to resume from that checkpoint.
						SetCheckpointOrbs();
						GameplayManager.CheckpointUsed = true;
						endscreenOrbReset = true;
					}	
				}	
			}

			if(endscreenOrbReset)
			{
				// Runs on the same frame as a retry click. It copies the stored count into the
				// "old" key, which SetCurrentOrbs compares against later.
				SetOldOrbs();
				Debug.Log("THIS IS ENDSCREEN RESTART");
				GameplayManager.endscreenRestart = true;
				endscreenOrbReset = false;
			}

			if(endscreenStartCount && endscreenCount > 0)
			{
				// Decrements per frame rather than per second, so the timing depends on frame
				// rate.
				endscreenCount = endscreenCount - 0.03F;
			}

			// Star thresholds below (more than 24, 39 and 49) are measured against this total of
			// 50.
			Orb.text = countOrbs + "/50";
			Deaths.text = countDeaths + "";

			//ENDSCREEN FINISH
			if(endscreenCount < 5 && countOrbs < PlayerPrefs.GetInt(("new" + PlayerPrefs.GetString("currentLevel") + "_Orb")))
			{
				// Orbs count up one per frame once the timer is below 5, until they reach the
				// run's new orb count. The loop sound starts only on the first counting frame.
				AudioClip sound = Resources.Load ("SoundEffects/pointcounter_loop") as AudioClip;
				if(alreadyStopped)
				{
					alreadyStopped = false;
					audio.clip = sound;
					audio.Play();
					audio.loop = true;
				}
				countOrbs = countOrbs + 1; 
			}
				
			else if(countOrbs == PlayerPrefs.GetInt(("new" + PlayerPrefs.GetString("currentLevel") + "_Orb")) && countDeaths < PlayerPrefs.GetInt(("attemptDeaths_" + PlayerPrefs.GetString("currentLevel"))))
			{
				// Deaths count only after orbs exactly match the target. For example, with 30 orbs
				// and 4 deaths, orbs count for 30 frames, deaths for the next 4, and the branch
				// below then stops the loop.
				countDeaths = countDeaths + 1; 
			}
			
			else if(!alreadyStopped)
			{
				alreadyStopped = true;
				audio.Stop();
				audio.loop = false;
			}

			//STARS AND BUTTON MANAGER
			if(PlayerPrefs.GetString("currentLevel") == "level6" && PlayerPrefs.GetInt("Total_Stars") < 9)
			{
				// Levels 6, 12, 18 and 24 are gates needing 9, 19, 29 and 39 total stars. Below
				// that, play next is hidden and the matching requirement object is shown. At a
				// gate level with enough stars none of these blocks runs, so the renderers keep
				// their current state.
				PlayNextButton.renderer.enabled = false;
				required1.renderer.enabled = true;
				required2.renderer.enabled = false;
				required3.renderer.enabled = false;
				required4.renderer.enabled = false;
			}

			if(PlayerPrefs.GetString("currentLevel") == "level12" && PlayerPrefs.GetInt("Total_Stars") < 19)
			{
				PlayNextButton.renderer.enabled = false;
				required1.renderer.enabled = false;
				required2.renderer.enabled = true;
				required3.renderer.enabled = false;
				required4.renderer.enabled = false;
			}

			if(PlayerPrefs.GetString("currentLevel") == "level18" && PlayerPrefs.GetInt("Total_Stars") < 29)
			{
				PlayNextButton.renderer.enabled = false;
				required1.renderer.enabled = false;
				required2.renderer.enabled = false;
				required3.renderer.enabled = true;
				required4.renderer.enabled = false;
			}

			if(PlayerPrefs.GetString("currentLevel") == "level24" && PlayerPrefs.GetInt("Total_Stars") < 39)
			{
				PlayNextButton.renderer.enabled = false;
				required1.renderer.enabled = false;
				required2.renderer.enabled = false;
				required3.renderer.enabled = false;
				required4.renderer.enabled = true;
			}

			if(PlayerPrefs.GetString("currentLevel") != "level6" && PlayerPrefs.GetString("currentLevel") != "level12" && PlayerPrefs.GetString("currentLevel") != "level18" && PlayerPrefs.GetString("currentLevel") != "level24")
			{
				if(PlayNextButton)
				{
					// Null-checked because motw levels destroyed the button in Start.
					PlayNextButton.renderer.enabled = true;
				}

				required1.renderer.enabled = false;
				required2.renderer.enabled = false;
				required3.renderer.enabled = false;
				required4.renderer.enabled = false;
			}

			// 3, 2, 1 (stars reset)
			if(endscreenCount > 5)
			{
				// All stars stay hidden until the timer passes 5.
				Star1.renderer.enabled = false;
				Star2.renderer.enabled = false;
				Star3.renderer.enabled = false;
			}

			// Star 1 displayed

			if(PlayerPrefs.GetInt(("new" + PlayerPrefs.GetString("currentLevel") + "_Orb")) > 24 && endscreenCount < 3 )
			{
				// Star one needs 25 or more orbs and a timer below 3; later stars re-enable
				// earlier ones. For example, 42 orbs shows one star below 3 and two below 2. The
				// effect and sound play once, via the shownStar flag, and only if the prefab
				// loads.
				Star1.renderer.enabled = true;
				Star2.renderer.enabled = false;
				Star3.renderer.enabled = false;

				if(!shownStar1)
				{
					shownStar1 = true;
					Object part = Resources.Load ("Particles/StarEffect");
					if( part != null )
					{
						AudioClip clipActivated = Resources.Load ("SoundEffects/Menu_star") as AudioClip;
						audio.clip = clipActivated;
						audio.Play();
						GameObject starEffect = Instantiate(part) as GameObject;
						starEffect.transform.position = Star1.transform.position;
					}
				}
			}

			// Star 2 displayed

			if(PlayerPrefs.GetInt(("new" + PlayerPrefs.GetString("currentLevel") + "_Orb")) > 39 && endscreenCount < 2 )
			{
				// Star two needs 40 or more orbs and a timer below 2.
				Star1.renderer.enabled = true;
				Star2.renderer.enabled = true;
				Star3.renderer.enabled = false;

				if(!shownStar2)
				{
					shownStar2 = true;
					Object part = Resources.Load ("Particles/StarEffect");
					if( part != null )
					{
						AudioClip clipActivated = Resources.Load ("SoundEffects/Menu_star") as AudioClip;
						audio.clip = clipActivated;
						audio.Play();

						GameObject starEffect = Instantiate(part) as GameObject;
						starEffect.transform.position = Star2.transform.position;
					}
				}
			}

			// star 3 displayed

			if(PlayerPrefs.GetInt(("new" + PlayerPrefs.GetString("currentLevel") + "_Orb")) > 49 && endscreenCount < 1 )
			{
				// Star three needs all 50 orbs and a timer below 1.
				Star1.renderer.enabled = true;
				Star2.renderer.enabled = true;
				Star3.renderer.enabled = true;
				if(!shownStar3)
				{
					shownStar3 = true;
					Object part = Resources.Load ("Particles/StarEffect");
					if( part != null )
					{
						AudioClip clipActivated = Resources.Load ("SoundEffects/Menu_star") as AudioClip;
						audio.clip = clipActivated;
						audio.Play();

						GameObject starEffect = Instantiate(part) as GameObject;
						starEffect.transform.position = Star3.transform.position;
					}
				}
			}
		}
	}

	private void SetCurrentOrbs()
	{
		
		// Keeps the better result. If this run's count is below the previous best, the best is
		// written back to the level key and the new count is zeroed. For example, new 20 and old
		// 35 gives a level key of 35 and new 0. Otherwise nothing is written.
		if(PlayerPrefs.GetInt(("new" + PlayerPrefs.GetString("currentLevel")) + "_Orb") < PlayerPrefs.GetInt(("old" + PlayerPrefs.GetString("currentLevel") + "_Orb")))
		{
			PlayerPrefs.SetInt((PlayerPrefs.GetString("currentLevel") + "_Orb"), PlayerPrefs.GetInt(("old" + PlayerPrefs.GetString("currentLevel") + "_Orb")));
			PlayerPrefs.SetInt(("new" + PlayerPrefs.GetString("currentLevel") + "_Orb"), 0);
		}

	}
	
	private void ResetNewOrbs()
	{
		PlayerPrefs.SetInt(("new" + PlayerPrefs.GetString("currentLevel") + "_Orb"), 0);
	}
	
	private void SetOldOrbs()
	{
		// Snapshots the level's stored orb count as the "old" value for the next comparison.
		PlayerPrefs.SetInt(("old" + PlayerPrefs.GetString("currentLevel") + "_Orb"), PlayerPrefs.GetInt((PlayerPrefs.GetString("currentLevel") + "_Orb")));
	}
	
	private void SetCheckpointOrbs()
	{
		PlayerPrefs.SetInt(("new" + PlayerPrefs.GetString("currentLevel") + "_Orb"), PlayerPrefs.GetInt(("oldCheckPoint" + PlayerPrefs.GetString("currentLevel") + "_Orb")));
	}

	private IEnumerator Share()
	{
		// The score is read before the screenshot coroutine starts and is used in the message
		// after the wait.
		int score = PlayerPrefs.GetInt(("new" + PlayerPrefs.GetString("currentLevel") + "_Orb"));

		StartCoroutine (TakeScreenshot ());
		
		// Waits long enough for TakeScreenshot to store the image path that is read next.
		yield return new WaitForSeconds(2.5f);
		
		string filePath = PlayerPrefs.GetString ("shareImagePath");
		Debug.Log ("DONE WITH SCREENSHOT PATH " + filePath);
		string mapName = PlayerPrefs.GetString ("currentLevel");
		string mapRemove = mapName.Replace("level","");
		bool stringLong = mapRemove.Length > 2;

		if(stringLong)
		{
			// Splits the full level name and wraps the part after '_' in quotes. Unlike Start, it
			// keeps any file extension.
			string[] strings = mapName.Split('_');
			mapName = "'" + strings[1] + "'";
		}

		SocialMedia.ShareWithMessage ("OMG! I beat level: " + mapName + " with " + score + " orbs. #dualsurvivor -> https://play.google.com/store/apps/details?id=com.meltera.dualsurvivor", filePath);
	}
	
	private IEnumerator TakeScreenshot ()
	{
		AudioClip clipActivated = Resources.Load ("SoundEffects/Door_open") as AudioClip;
		audio.clip = clipActivated;
		audio.Play ();
		// Waits until the frame has rendered so the capture includes the end screen.
		yield return new WaitForEndOfFrame ();
		
		string filename = "Dual_Survivor.png";
		Application.CaptureScreenshot (filename);
		// Stores the image path in PlayerPrefs, where Share picks it up after its delay.
		PlayerPrefs.SetString ("shareImagePath", "sdcard/Android/data/com.meltera.dualsurvivor/files/" + filename);
		Debug.Log ("DONE WITH SCREENSHOT: " + filename);
	}
}
