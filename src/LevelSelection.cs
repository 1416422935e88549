/*
 * Drives a level tile, keeping its lock, stars, orb counter and checkpoint button in step with
 * PlayerPrefs keys built from its level number. Start settles saved orb values, restores
 * checkpoint availability and unlocks milestone levels. Each frame, Update handles a mouse release
 * on the tile's "Play" or "CheckpointPlay" collider, merges run results into the stored record and
 * redraws the tile. A play click writes "currentLevel" and raises orbReset. The same Update call
 * then snapshots the record and starts GameplayManager.instance.LoadingProgress. The static flags
 * are shared by every tile, so one click stops all tiles merging until Start runs again.
 */
using UnityEngine;

public class LevelSelection : MonoBehaviour
{
	/// <summary>
	/// Shared by all tiles. It is set true when a level is launched and cleared in Start, and while
	/// it is true no tile merges its new and old orb counts in Update.
	/// </summary>
	public static bool isPlaying = false;
	/// <summary>
	/// Shared request to snapshot orbs and begin loading. The clicking tile sets it and consumes it
	/// later in the same Update call.
	/// </summary>
	public static bool orbReset = false;
	/// <summary>
	/// Lock and LockText are shown only while "unlocklevel"+level is not "True".
	/// </summary>
	public GameObject Lock;
	public GameObject LockText;
	/// <summary>
	/// Each empty star is shown while its matching filled star is hidden. Update sets both from the
	/// orb count every frame.
	/// </summary>
	public GameObject emptyStar1;
	public GameObject emptyStar2;
	public GameObject emptyStar3;
	public GameObject Star1;
	public GameObject Star2;
	public GameObject Star3;
	/// <summary>
	/// Rendered only while "checkpointlevel"+level is "True".
	/// </summary>
	public GameObject CheckpointButton;
	public TextMesh Orb;
	/// <summary>
	/// One-based number that builds every key this tile reads, such as "level3_Orb", and the
	/// collider names it reacts to, such as "Play3" and "CheckpointPlay3".
	/// </summary>
	public int level = 1;

	/// <summary>
	/// Shared guard so LoadingProgress starts once per launch even if both reset flags fire. It is
	/// cleared in Start.
	/// </summary>
	public static bool loading = false;
	void Start()
	{
		// Clearing loading here lets the next launch from this scene start the loading coroutine
		// again.
		loading = false;
		// Applies only the half of the Update merge where the saved snapshot beats the new run.
		SetCurrentOrbs();

		// Runs before any Play click can happen, so checkpoint availability that a normal run
		// suspended is restored first.
		PlayNoCheckpoint();

		isPlaying = false;
		Checkpoint.CheckpointInfo = false;
		// Level 1 is re-unlocked on every start, so LockAll cannot keep it locked.
		PlayerPrefs.SetString("unlocklevel1", "True");

		// Milestone unlocks need both a completed-level count and a star total. For example,
		// oldLevelComplete 12 with Total_Stars 20 unlocks levels 7 and 13, while 12 with 15
		// unlocks only level 7. Nothing here re-locks a level.
		if(PlayerPrefs.GetInt("oldLevelComplete")>5 && PlayerPrefs.GetInt("Total_Stars")>9)
		{
			PlayerPrefs.SetString("unlocklevel7", "True");
		}
		if(PlayerPrefs.GetInt("oldLevelComplete")>11 && PlayerPrefs.GetInt("Total_Stars")>19)
		{
			PlayerPrefs.SetString("unlocklevel13", "True");
		}
		if(PlayerPrefs.GetInt("oldLevelComplete")>17 && PlayerPrefs.GetInt("Total_Stars")>29)
		{
			PlayerPrefs.SetString("unlocklevel19", "True");
		}	
		if(PlayerPrefs.GetInt("oldLevelComplete")>23 && PlayerPrefs.GetInt("Total_Stars")>39)
		{
			PlayerPrefs.SetString("unlocklevel25", "True");
		}	
	}

	void Update()
	{
		// Caps the stored count at 50 so the "N/50" label and the star thresholds never go past
		// the maximum; a stored 53 is rewritten to 50.
		if(PlayerPrefs.GetInt("level"+level+"_Orb")>50)
		{
			PlayerPrefs.SetInt("level"+level+"_Orb",50);
		}
		Orb.text = PlayerPrefs.GetInt("level"+level+"_Orb")+"/50";
		
		// A release that ends a drag of the zone view is ignored, so scrolling does not launch a
		// level.
		if(Input.GetMouseButtonUp(0) && !Camera.main.GetComponent<ZoneSelection>().isDragging)
		{	
			// Every tile casts its own ray. Only the tile whose level number matches the hit
			// collider's name acts.
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit, 10000000f)) 
			{	
				if(hit.collider.gameObject.name=="Play"+level)
				{	
					// Written before the unlock check, so even a click on a locked tile changes
					// "currentLevel". The key lookups below read it back as "levelN".
					PlayerPrefs.SetString("currentLevel","level"+level);
					if(PlayerPrefs.GetString("unlocklevel"+level)=="True")
					{
						// A normal run suspends the checkpoint. The flag is noted in
						// tempCheckpointlevelN and checkpointlevelN is set to "False", which hides
						// the checkpoint button until PlayNoCheckpoint restores it on the next
						// Start.
						if(PlayerPrefs.GetString("checkpoint"+PlayerPrefs.GetString("currentLevel"))=="True")
						{
							PlayerPrefs.SetString("tempCheckpointlevel"+level, "True");
						}
						if(PlayerPrefs.GetString("tempCheckpointlevel"+level)=="True"){PlayerPrefs.SetString("checkpoint"+PlayerPrefs.GetString("currentLevel"),"False");}
						// Increments the play counter for normal launches only; checkpoint
						// launches leave it unchanged.
						PlayerPrefs.SetInt("times"+PlayerPrefs.GetString("currentLevel")+"played", ( PlayerPrefs.GetInt("times"+PlayerPrefs.GetString("currentLevel")+"played")+1));
			
						// A normal run starts from zero new orbs, so the later merge keeps
						// whichever is larger, the run or the snapshot.
						ResetNewOrbs();
						GameplayManager.CheckpointUsed = false;
						orbReset = true;
						PlayClickSound();
					
						LoadingHUD.ShowLoadingHUD = true;
					
					}
					// The branch above never changes the unlock flag, so exactly one of the two
					// branches runs per click.
					if(PlayerPrefs.GetString("unlocklevel"+level)!="True")
					{
						PlayLockedSound();
					}	
				}
				
				// The checkpoint launch checks only the checkpoint flag, not the unlock flag. It
				// copies the checkpoint orb count into the new-run count instead of zeroing it.
				if(hit.collider.gameObject.name=="CheckpointPlay"+level)
				{
					PlayerPrefs.SetString("currentLevel","level"+level);
				  	if(PlayerPrefs.GetString("checkpoint"+PlayerPrefs.GetString("currentLevel"))=="True")
				  	{	
				  		SetCheckpointOrbs();
				  		
				  		GameplayManager.CheckpointUsed = true;
						orbReset = true;
						PlayClickSound();
					
						LoadingHUD.ShowLoadingHUD = true;
					
					}
				}      
			}
		}
		// Runs in the same Update call as a Play click, so SetOldOrbs copies the clicked level's
		// record into its oldlevel key before loading begins.
		if(orbReset)
		{
			SetOldOrbs();
			isPlaying = true;
			// loading stays true until Start, so a second trigger before the scene changes does
			// not start another LoadingProgress coroutine.
			if(!loading)
			{
				PlayerPrefs.SetString("loadingType","start");
				StartCoroutine(GameplayManager.instance.LoadingProgress());
			}
			loading = true;
			orbReset = false;
		}
		
		// Set outside this class. Whichever tile's Update runs first after it is set handles it,
		// and that tile's SetOldOrbs acts on its own level.
		if(EndScreen.endscreenOrbReset)
		{
			SetOldOrbs();	
			isPlaying = true;
			if(!loading)
			{
				PlayerPrefs.SetString("loadingType","start");
				StartCoroutine(GameplayManager.instance.LoadingProgress());
			}
			loading = true;				
			EndScreen.endscreenOrbReset = false;				
		}	
		// While no level is launched, the larger of newlevelN_Orb and oldlevelN_Orb becomes the
		// record and the smaller key is zeroed. For example, old 30 and new 35 give a record of 35
		// and old 0; later frames see 35 > 0 and keep 35. Equal counts leave everything as is.
		if(!isPlaying)
		{
			if(PlayerPrefs.GetInt("newlevel"+level+"_Orb")>PlayerPrefs.GetInt("oldlevel"+level+"_Orb"))
			{
				PlayerPrefs.SetInt("level"+level+"_Orb", PlayerPrefs.GetInt("newlevel"+level+"_Orb"));
				PlayerPrefs.SetInt("oldlevel"+level+"_Orb", 0);
			}
			if(PlayerPrefs.GetInt("newlevel"+level+"_Orb")<PlayerPrefs.GetInt("oldlevel"+level+"_Orb"))
			{
				PlayerPrefs.SetInt("level"+level+"_Orb", PlayerPrefs.GetInt("oldlevel"+level+"_Orb"));
				PlayerPrefs.SetInt("newlevel"+level+"_Orb", 0);
			}
			// The completion count only ever rises here, keeping the larger of the old and new
			// values.
			if(PlayerPrefs.GetInt("oldLevelComplete")<PlayerPrefs.GetInt("newLevelComplete"))
			{
				PlayerPrefs.SetInt("oldLevelComplete", PlayerPrefs.GetInt("newLevelComplete"));
			}
		}
		// The two opposite checks make the button's visibility follow the flag every frame.
		if(PlayerPrefs.GetString("checkpointlevel"+level)=="True")
		{
			CheckpointButton.renderer.enabled = true;
		}
		if(PlayerPrefs.GetString("checkpointlevel"+level)!="True")
		{
			CheckpointButton.renderer.enabled = false;
		}
		// The checks cascade, and each later match overwrites the earlier one: below 25 gives 0
		// stars, 25 to 39 gives 1, 40 to 49 gives 2 and 50 gives 3. For example, 42 orbs matches
		// the second and third checks, so 2 stars are shown and stored in "levelN_Star".
		if(PlayerPrefs.GetInt("level"+level+"_Orb")<25)
		{
			emptyStar1.renderer.enabled = true;	emptyStar2.renderer.enabled = true;	emptyStar3.renderer.enabled = true;
			Star1.renderer.enabled = false;	Star2.renderer.enabled = false;	Star3.renderer.enabled = false;
			PlayerPrefs.SetInt("level"+level+"_Star",0);
		}
		if(PlayerPrefs.GetInt("level"+level+"_Orb")>24)
		{
			emptyStar1.renderer.enabled = false;	emptyStar2.renderer.enabled = true;	emptyStar3.renderer.enabled = true;
			Star1.renderer.enabled = true;	Star2.renderer.enabled = false;	Star3.renderer.enabled = false;
			PlayerPrefs.SetInt("level"+level+"_Star",1);
		}
		if(PlayerPrefs.GetInt("level"+level+"_Orb")>39)
		{
			emptyStar1.renderer.enabled = false;	emptyStar2.renderer.enabled = false;	emptyStar3.renderer.enabled = true;
			Star1.renderer.enabled = true;	Star2.renderer.enabled = true;	Star3.renderer.enabled = false;
			PlayerPrefs.SetInt("level"+level+"_Star",2);
		}
		if(PlayerPrefs.GetInt("level"+level+"_Orb")>49)
		{
			emptyStar1.renderer.enabled = false;	emptyStar2.renderer.enabled = false;	emptyStar3.renderer.enabled = false;
			Star1.renderer.enabled = true;	Star2.renderer.enabled = true;	Star3.renderer.enabled = true;
			PlayerPrefs.SetInt("level"+level+"_Star",3);
	    }
		// The lock visuals follow the unlock flag every frame, so unlocks written by Start or
		// UnlockAll show without reopening the scene.
		if(PlayerPrefs.GetString("unlocklevel"+level)=="True")
		{
			Lock.renderer.enabled = false;
			LockText.renderer.enabled = false;
		}
		if(PlayerPrefs.GetString("unlocklevel"+level)!="True")
		{
			Lock.renderer.enabled = true;
			LockText.renderer.enabled = true;
		}
		//REMOVES PROGRESS
		if(Input.GetKeyDown(KeyCode.W))
		{
			// Every tile handles the key, so one press runs the global reset once per tile. Each
			// run writes the same values.
			ResetOrbs();
		}
		
		// A and D rewrite progress flags for all 26 levels, not just this tile's level.
		if(Input.GetKeyDown(KeyCode.A))
		{
			LockAll();
		}
		if(Input.GetKeyDown(KeyCode.D))
		{
			UnlockAll();
		}
	}
	/// <summary>
	/// Undoes the suspension set by a normal Play click. The temp flag goes to "False", and if
	/// "Checkpointlevel"+level+"Unlocked" is "True" the checkpoint flag is set back to "True".
	/// </summary>
	void PlayNoCheckpoint()
	{
		if(PlayerPrefs.GetString("tempCheckpointlevel"+level)=="True")
		{
			PlayerPrefs.SetString("tempCheckpointlevel"+level, "False");
		}
		if(PlayerPrefs.GetString("Checkpointlevel"+level+"Unlocked")=="True" && PlayerPrefs.GetString("tempCheckpointlevel"+level)=="False")
		{
			PlayerPrefs.SetString("checkpointlevel"+level, "True");
		}
	}

	/// <summary>
	/// Follows the same rule as the second branch of the Update merge. When the snapshot beats the
	/// new run, the snapshot becomes the record and the new count is zeroed; otherwise nothing
	/// changes.
	/// </summary>
	void SetCurrentOrbs()
	{
		if(PlayerPrefs.GetInt("newlevel"+level+"_Orb")<PlayerPrefs.GetInt("oldlevel"+level+"_Orb"))
		{
			PlayerPrefs.SetInt("level"+level+"_Orb", PlayerPrefs.GetInt("oldlevel"+level+"_Orb"));
			PlayerPrefs.SetInt("newlevel"+level+"_Orb", 0);
		}
	}

	/// <summary>
	/// Snapshots the record before a launch so the merge can later compare it with the run's
	/// result.
	/// </summary>
	void SetOldOrbs()
	{
		PlayerPrefs.SetInt("oldlevel"+level+"_Orb", PlayerPrefs.GetInt("level"+level+"_Orb"));
	}

	void ResetNewOrbs()
	{
		PlayerPrefs.SetInt("newlevel"+level+"_Orb",0);
	}
	/// <summary>
	/// The key is "oldCheckPoint" plus "currentLevel", e.g. "oldCheckPointlevel4_Orb".
	/// "currentLevel" must be written first, as the CheckpointPlay branch does.
	/// </summary>
	void SetCheckpointOrbs()
	{
		PlayerPrefs.SetInt("newlevel"+level+"_Orb", PlayerPrefs.GetInt("oldCheckPoint"+PlayerPrefs.GetString("currentLevel")+"_Orb"));
	}

	/// <summary>
	/// Resets progress flags for levels 1 to 26 and both completion counts, but leaves orb counts
	/// and stars alone. Level 1's unlock flag is not cleared here.
	/// </summary>
	void LockAll()
	{
		 // i runs from 1 to 26.
		 for(int i=1;i<27;i++)
		{
			PlayerPrefs.SetString("level" + i + "Finished","False");	
		}
		PlayerPrefs.SetString("unlocklevel2", "False");
		PlayerPrefs.SetString("unlocklevel3", "False");
		PlayerPrefs.SetString("unlocklevel4", "False");
		PlayerPrefs.SetString("unlocklevel5", "False");
		PlayerPrefs.SetString("unlocklevel6", "False");
		PlayerPrefs.SetString("unlocklevel7", "False");
		PlayerPrefs.SetString("unlocklevel8", "False");
		PlayerPrefs.SetString("unlocklevel9", "False");
		PlayerPrefs.SetString("unlocklevel10", "False");
		PlayerPrefs.SetString("unlocklevel11", "False");
		PlayerPrefs.SetString("unlocklevel12", "False");
		PlayerPrefs.SetString("unlocklevel13", "False");
		PlayerPrefs.SetString("unlocklevel14", "False");
		PlayerPrefs.SetString("unlocklevel15", "False");
		PlayerPrefs.SetString("unlocklevel16", "False");
		PlayerPrefs.SetString("unlocklevel17", "False");
		PlayerPrefs.SetString("unlocklevel18", "False");
		PlayerPrefs.SetString("unlocklevel19", "False");
		PlayerPrefs.SetString("unlocklevel20", "False");
		PlayerPrefs.SetString("unlocklevel21", "False");
		PlayerPrefs.SetString("unlocklevel22", "False");
		PlayerPrefs.SetString("unlocklevel23", "False");
		PlayerPrefs.SetString("unlocklevel24", "False");
		PlayerPrefs.SetString("unlocklevel25", "False");
		PlayerPrefs.SetString("unlocklevel26", "False");
		
		PlayerPrefs.SetString("checkpointlevel1", "False");
		PlayerPrefs.SetString("checkpointlevel2", "False");
		PlayerPrefs.SetString("checkpointlevel3", "False");
		PlayerPrefs.SetString("checkpointlevel4", "False");
		PlayerPrefs.SetString("checkpointlevel5", "False");
		PlayerPrefs.SetString("checkpointlevel6", "False");
		PlayerPrefs.SetString("checkpointlevel7", "False");
		PlayerPrefs.SetString("checkpointlevel8", "False");
		PlayerPrefs.SetString("checkpointlevel9", "False");
		PlayerPrefs.SetString("checkpointlevel10", "False");
		PlayerPrefs.SetString("checkpointlevel11", "False");
		PlayerPrefs.SetString("checkpointlevel12", "False");
		PlayerPrefs.SetString("checkpointlevel13", "False");
		PlayerPrefs.SetString("checkpointlevel14", "False");
		PlayerPrefs.SetString("checkpointlevel15", "False");
		PlayerPrefs.SetString("checkpointlevel16", "False");
		PlayerPrefs.SetString("checkpointlevel17", "False");
		PlayerPrefs.SetString("checkpointlevel18", "False");
		PlayerPrefs.SetString("checkpointlevel19", "False");
		PlayerPrefs.SetString("checkpointlevel20", "False");
		PlayerPrefs.SetString("checkpointlevel21", "False");
		PlayerPrefs.SetString("checkpointlevel22", "False");
		PlayerPrefs.SetString("checkpointlevel23", "False");
		PlayerPrefs.SetString("checkpointlevel24", "False");
		PlayerPrefs.SetString("checkpointlevel25", "False");
		PlayerPrefs.SetString("checkpointlevel26", "False");
		
		PlayerPrefs.SetString("Checkpointlevel1Unlocked", "False");
		PlayerPrefs.SetString("Checkpointlevel2Unlocked", "False");
		PlayerPrefs.SetString("Checkpointlevel3Unlocked", "False");
		PlayerPrefs.SetString("Checkpointlevel4Unlocked", "False");
		PlayerPrefs.SetString("Checkpointlevel5Unlocked", "False");
		PlayerPrefs.SetString("Checkpointlevel6Unlocked", "False");
		PlayerPrefs.SetString("Checkpointlevel7Unlocked", "False");
		PlayerPrefs.SetString("Checkpointlevel8Unlocked", "False");
		PlayerPrefs.SetString("Checkpointlevel9Unlocked", "False");
		PlayerPrefs.SetString("Checkpointlevel10Unlocked", "False");
		PlayerPrefs.SetString("Checkpointlevel11Unlocked", "False");
		PlayerPrefs.SetString("Checkpointlevel12Unlocked", "False");
		PlayerPrefs.SetString("Checkpointlevel13Unlocked", "False");
		PlayerPrefs.SetString("Checkpointlevel14Unlocked", "False");
		PlayerPrefs.SetString("Checkpointlevel15Unlocked", "False");
		PlayerPrefs.SetString("Checkpointlevel16Unlocked", "False");
		PlayerPrefs.SetString("Checkpointlevel17Unlocked", "False");
		PlayerPrefs.SetString("Checkpointlevel18Unlocked", "False");
		PlayerPrefs.SetString("Checkpointlevel19Unlocked", "False");
		PlayerPrefs.SetString("Checkpointlevel20Unlocked", "False");
		PlayerPrefs.SetString("Checkpointlevel21Unlocked", "False");
		PlayerPrefs.SetString("Checkpointlevel22Unlocked", "False");
		PlayerPrefs.SetString("Checkpointlevel23Unlocked", "False");
		PlayerPrefs.SetString("Checkpointlevel24Unlocked", "False");
		PlayerPrefs.SetString("Checkpointlevel25Unlocked", "False");
		PlayerPrefs.SetString("Checkpointlevel26Unlocked", "False");
			
		PlayerPrefs.SetInt("oldLevelComplete", 0);
		PlayerPrefs.SetInt("newLevelComplete", 0);
	}
	/// <summary>
	/// Sets every progress flag for levels 1 to 26 to "True" and both completion counts to 27,
	/// above the highest completion threshold in Start. Total_Stars is not changed.
	/// </summary>
	void UnlockAll()
	{
		for(int i=1;i<27;i++)
		{
			PlayerPrefs.SetString("level" + i + "Finished","True");	
		}

		PlayerPrefs.SetString("unlocklevel1", "True");
		PlayerPrefs.SetString("unlocklevel2", "True");
		PlayerPrefs.SetString("unlocklevel3", "True");
		PlayerPrefs.SetString("unlocklevel4", "True");
		PlayerPrefs.SetString("unlocklevel5", "True");
		PlayerPrefs.SetString("unlocklevel6", "True");
		PlayerPrefs.SetString("unlocklevel7", "True");
		PlayerPrefs.SetString("unlocklevel8", "True");
		PlayerPrefs.SetString("unlocklevel9", "True");
		PlayerPrefs.SetString("unlocklevel10", "True");
		PlayerPrefs.SetString("unlocklevel11", "True");
		PlayerPrefs.SetString("unlocklevel12", "True");
		PlayerPrefs.SetString("unlocklevel13", "True");
		PlayerPrefs.SetString("unlocklevel14", "True");
		PlayerPrefs.SetString("unlocklevel15", "True");
		PlayerPrefs.SetString("unlocklevel16", "True");
		PlayerPrefs.SetString("unlocklevel17", "True");
		PlayerPrefs.SetString("unlocklevel18", "True");
		PlayerPrefs.SetString("unlocklevel19", "True");
		PlayerPrefs.SetString("unlocklevel20", "True");
		PlayerPrefs.SetString("unlocklevel21", "True");
		PlayerPrefs.SetString("unlocklevel22", "True");
		PlayerPrefs.SetString("unlocklevel23", "True");
		PlayerPrefs.SetString("unlocklevel24", "True");
		PlayerPrefs.SetString("unlocklevel25", "True");
		PlayerPrefs.SetString("unlocklevel26", "True");
		
		PlayerPrefs.SetString("checkpointlevel1", "True");
		PlayerPrefs.SetString("checkpointlevel2", "True");
		PlayerPrefs.SetString("checkpointlevel3", "True");
		PlayerPrefs.SetString("checkpointlevel4", "True");
		PlayerPrefs.SetString("checkpointlevel5", "True");
		PlayerPrefs.SetString("checkpointlevel6", "True");
		PlayerPrefs.SetString("checkpointlevel7", "True");
		PlayerPrefs.SetString("checkpointlevel8", "True");
		PlayerPrefs.SetString("checkpointlevel9", "True");
		PlayerPrefs.SetString("checkpointlevel10", "True");
		PlayerPrefs.SetString("checkpointlevel11", "True");
		PlayerPrefs.SetString("checkpointlevel12", "True");
		PlayerPrefs.SetString("checkpointlevel13", "True");
		PlayerPrefs.SetString("checkpointlevel14", "True");
		PlayerPrefs.SetString("checkpointlevel15", "True");
		PlayerPrefs.SetString("checkpointlevel16", "True");
		PlayerPrefs.SetString("checkpointlevel17", "True");
		PlayerPrefs.SetString("checkpointlevel18", "True");
		PlayerPrefs.SetString("checkpointlevel19", "True");
		PlayerPrefs.SetString("checkpointlevel20", "True");
		PlayerPrefs.SetString("checkpointlevel21", "True");
		PlayerPrefs.SetString("checkpointlevel22", "True");
		PlayerPrefs.SetString("checkpointlevel23", "True");
		PlayerPrefs.SetString("checkpointlevel24", "True");
		PlayerPrefs.SetString("checkpointlevel25", "True");
		PlayerPrefs.SetString("checkpointlevel26", "True");
		
		PlayerPrefs.SetString("Checkpointlevel1Unlocked", "True");
		PlayerPrefs.SetString("Checkpointlevel2Unlocked", "True");
		PlayerPrefs.SetString("Checkpointlevel3Unlocked", "True");
		PlayerPrefs.SetString("Checkpointlevel4Unlocked", "True");
		PlayerPrefs.SetString("Checkpointlevel5Unlocked", "True");
		PlayerPrefs.SetString("Checkpointlevel6Unlocked", "True");
		PlayerPrefs.SetString("Checkpointlevel7Unlocked", "True");
		PlayerPrefs.SetString("Checkpointlevel8Unlocked", "True");
		PlayerPrefs.SetString("Checkpointlevel9Unlocked", "True");
		PlayerPrefs.SetString("Checkpointlevel10Unlocked", "True");
		PlayerPrefs.SetString("Checkpointlevel11Unlocked", "True");
		PlayerPrefs.SetString("Checkpointlevel12Unlocked", "True");
		PlayerPrefs.SetString("Checkpointlevel13Unlocked", "True");
		PlayerPrefs.SetString("Checkpointlevel14Unlocked", "True");
		PlayerPrefs.SetString("Checkpointlevel15Unlocked", "True");
		PlayerPrefs.SetString("Checkpointlevel16Unlocked", "True");
		PlayerPrefs.SetString("Checkpointlevel17Unlocked", "True");
		PlayerPrefs.SetString("Checkpointlevel18Unlocked", "True");
		PlayerPrefs.SetString("Checkpointlevel19Unlocked", "True");
		PlayerPrefs.SetString("Checkpointlevel20Unlocked", "True");
		PlayerPrefs.SetString("Checkpointlevel21Unlocked", "True");
		PlayerPrefs.SetString("Checkpointlevel22Unlocked", "True");
		PlayerPrefs.SetString("Checkpointlevel23Unlocked", "True");
		PlayerPrefs.SetString("Checkpointlevel24Unlocked", "True");
		PlayerPrefs.SetString("Checkpointlevel25Unlocked", "True");
		PlayerPrefs.SetString("Checkpointlevel26Unlocked", "True");
		
		PlayerPrefs.SetInt("oldLevelComplete", 27);
		PlayerPrefs.SetInt("newLevelComplete", 27);
	}
	/// <summary>
	/// The levels 1 to 26 keys are zeroed here.
	/// </summary>
	void ResetOrbs()
	{
		// Also zeroes the death and orb totals. Stars are not written here; each tile present
		// stores 0 stars for its level on its next frame, because its record is now below 25.
		PlayerPrefs.SetInt("totalDeaths", 0);
		PlayerPrefs.SetInt("totalOrbs", 0);
		PlayerPrefs.SetInt("oldlevel1_Orb", 0);
		PlayerPrefs.SetInt("oldlevel2_Orb", 0);
		PlayerPrefs.SetInt("oldlevel3_Orb", 0);
		PlayerPrefs.SetInt("oldlevel4_Orb", 0);
		PlayerPrefs.SetInt("oldlevel5_Orb", 0);
		PlayerPrefs.SetInt("oldlevel6_Orb", 0);
		PlayerPrefs.SetInt("oldlevel7_Orb", 0);
		PlayerPrefs.SetInt("oldlevel8_Orb", 0);
		PlayerPrefs.SetInt("oldlevel9_Orb", 0);
		PlayerPrefs.SetInt("oldlevel10_Orb", 0);
		PlayerPrefs.SetInt("oldlevel11_Orb", 0);
		PlayerPrefs.SetInt("oldlevel12_Orb", 0);
		PlayerPrefs.SetInt("oldlevel13_Orb", 0);
		PlayerPrefs.SetInt("oldlevel14_Orb", 0);
		PlayerPrefs.SetInt("oldlevel15_Orb", 0);
		PlayerPrefs.SetInt("oldlevel16_Orb", 0);
		PlayerPrefs.SetInt("oldlevel17_Orb", 0);
		PlayerPrefs.SetInt("oldlevel18_Orb", 0);
		PlayerPrefs.SetInt("oldlevel19_Orb", 0);
		PlayerPrefs.SetInt("oldlevel20_Orb", 0);
		PlayerPrefs.SetInt("oldlevel21_Orb", 0);
		PlayerPrefs.SetInt("oldlevel22_Orb", 0);
		PlayerPrefs.SetInt("oldlevel23_Orb", 0);
		PlayerPrefs.SetInt("oldlevel24_Orb", 0);
		PlayerPrefs.SetInt("oldlevel25_Orb", 0);
		PlayerPrefs.SetInt("oldlevel26_Orb", 0);
		PlayerPrefs.SetInt("level1_Orb", 0);
		PlayerPrefs.SetInt("level2_Orb", 0);
		PlayerPrefs.SetInt("level3_Orb", 0);
		PlayerPrefs.SetInt("level4_Orb", 0);
		PlayerPrefs.SetInt("level5_Orb", 0);
		PlayerPrefs.SetInt("level6_Orb", 0);
		PlayerPrefs.SetInt("level7_Orb", 0);
		PlayerPrefs.SetInt("level8_Orb", 0);
		PlayerPrefs.SetInt("level9_Orb", 0);
		PlayerPrefs.SetInt("level10_Orb", 0);
		PlayerPrefs.SetInt("level11_Orb", 0);
		PlayerPrefs.SetInt("level12_Orb", 0);
		PlayerPrefs.SetInt("level13_Orb", 0);
		PlayerPrefs.SetInt("level14_Orb", 0);
		PlayerPrefs.SetInt("level15_Orb", 0);
		PlayerPrefs.SetInt("level16_Orb", 0);
		PlayerPrefs.SetInt("level17_Orb", 0);
		PlayerPrefs.SetInt("level18_Orb", 0);
		PlayerPrefs.SetInt("level19_Orb", 0);
		PlayerPrefs.SetInt("level20_Orb", 0);
		PlayerPrefs.SetInt("level21_Orb", 0);
		PlayerPrefs.SetInt("level22_Orb", 0);
		PlayerPrefs.SetInt("level23_Orb", 0);
		PlayerPrefs.SetInt("level24_Orb", 0);
		PlayerPrefs.SetInt("level25_Orb", 0);
		PlayerPrefs.SetInt("level26_Orb", 0);
		PlayerPrefs.SetInt("newlevel1_Orb", 0);
		PlayerPrefs.SetInt("newlevel2_Orb", 0);
		PlayerPrefs.SetInt("newlevel3_Orb", 0);
		PlayerPrefs.SetInt("newlevel4_Orb", 0);
		PlayerPrefs.SetInt("newlevel5_Orb", 0);
		PlayerPrefs.SetInt("newlevel6_Orb", 0);
		PlayerPrefs.SetInt("newlevel7_Orb", 0);
		PlayerPrefs.SetInt("newlevel8_Orb", 0);
		PlayerPrefs.SetInt("newlevel9_Orb", 0);
		PlayerPrefs.SetInt("newlevel10_Orb", 0);
		PlayerPrefs.SetInt("newlevel11_Orb", 0);
		PlayerPrefs.SetInt("newlevel12_Orb", 0);
		PlayerPrefs.SetInt("newlevel13_Orb", 0);
		PlayerPrefs.SetInt("newlevel14_Orb", 0);
		PlayerPrefs.SetInt("newlevel15_Orb", 0);
		PlayerPrefs.SetInt("newlevel16_Orb", 0);
		PlayerPrefs.SetInt("newlevel17_Orb", 0);
		PlayerPrefs.SetInt("newlevel18_Orb", 0);
		PlayerPrefs.SetInt("newlevel19_Orb", 0);
		PlayerPrefs.SetInt("newlevel20_Orb", 0);
		PlayerPrefs.SetInt("newlevel21_Orb", 0);
		PlayerPrefs.SetInt("newlevel22_Orb", 0);
		PlayerPrefs.SetInt("newlevel23_Orb", 0);
		PlayerPrefs.SetInt("newlevel24_Orb", 0);
		PlayerPrefs.SetInt("newlevel25_Orb", 0);
		PlayerPrefs.SetInt("newlevel26_Orb", 0);
		// The checkpoint orb keys use "CheckPoint" followed by "levelN", the same form
		// SetCheckpointOrbs reads.
		PlayerPrefs.SetInt("newCheckPointlevel1_Orb", 0);
		PlayerPrefs.SetInt("newCheckPointlevel2_Orb", 0);
		PlayerPrefs.SetInt("newCheckPointlevel3_Orb", 0);
		PlayerPrefs.SetInt("newCheckPointlevel4_Orb", 0);
		PlayerPrefs.SetInt("newCheckPointlevel5_Orb", 0);
		PlayerPrefs.SetInt("newCheckPointlevel6_Orb", 0);
		PlayerPrefs.SetInt("newCheckPointlevel7_Orb", 0);
		PlayerPrefs.SetInt("newCheckPointlevel8_Orb", 0);
		PlayerPrefs.SetInt("newCheckPointlevel9_Orb", 0);
		PlayerPrefs.SetInt("newCheckPointlevel10_Orb", 0);
		PlayerPrefs.SetInt("newCheckPointlevel11_Orb", 0);
		PlayerPrefs.SetInt("newCheckPointlevel12_Orb", 0);
		PlayerPrefs.SetInt("newCheckPointlevel13_Orb", 0);
		PlayerPrefs.SetInt("newCheckPointlevel14_Orb", 0);
		PlayerPrefs.SetInt("newCheckPointlevel15_Orb", 0);
		PlayerPrefs.SetInt("newCheckPointlevel16_Orb", 0);
		PlayerPrefs.SetInt("newCheckPointlevel17_Orb", 0);
		PlayerPrefs.SetInt("newCheckPointlevel18_Orb", 0);
		PlayerPrefs.SetInt("newCheckPointlevel19_Orb", 0);
		PlayerPrefs.SetInt("newCheckPointlevel20_Orb", 0);
		PlayerPrefs.SetInt("newCheckPointlevel21_Orb", 0);
		PlayerPrefs.SetInt("newCheckPointlevel22_Orb", 0);
		PlayerPrefs.SetInt("newCheckPointlevel23_Orb", 0);
		PlayerPrefs.SetInt("newCheckPointlevel24_Orb", 0);
		PlayerPrefs.SetInt("newCheckPointlevel25_Orb", 0);
		PlayerPrefs.SetInt("newCheckPointlevel26_Orb", 0);
		PlayerPrefs.SetInt("oldCheckPointlevel1_Orb", 0);
		PlayerPrefs.SetInt("oldCheckPointlevel2_Orb", 0);
		PlayerPrefs.SetInt("oldCheckPointlevel3_Orb", 0);
		PlayerPrefs.SetInt("oldCheckPointlevel4_Orb", 0);
		PlayerPrefs.SetInt("oldCheckPointlevel5_Orb", 0);
		PlayerPrefs.SetInt("oldCheckPointlevel6_Orb", 0);
		PlayerPrefs.SetInt("oldCheckPointlevel7_Orb", 0);
		PlayerPrefs.SetInt("oldCheckPointlevel8_Orb", 0);
	 	PlayerPrefs.SetInt("oldCheckPointlevel9_Orb", 0);
		PlayerPrefs.SetInt("oldCheckPointlevel10_Orb", 0);
		PlayerPrefs.SetInt("oldCheckPointlevel11_Orb", 0);
		PlayerPrefs.SetInt("oldCheckPointlevel12_Orb", 0);
		PlayerPrefs.SetInt("oldCheckPointlevel13_Orb", 0);
		PlayerPrefs.SetInt("oldCheckPointlevel14_Orb", 0);
		PlayerPrefs.SetInt("oldCheckPointlevel15_Orb", 0);
		PlayerPrefs.SetInt("oldCheckPointlevel16_Orb", 0);
		PlayerPrefs.SetInt("oldCheckPointlevel17_Orb", 0);
		PlayerPrefs.SetInt("oldCheckPointlevel18_Orb", 0);
		PlayerPrefs.SetInt("oldCheckPointlevel19_Orb", 0);
		PlayerPrefs.SetInt("oldCheckPointlevel20_Orb", 0);
		PlayerPrefs.SetInt("oldCheckPointlevel21_Orb", 0);
		PlayerPrefs.SetInt("oldCheckPointlevel22_Orb", 0);
		PlayerPrefs.SetInt("oldCheckPointlevel23_Orb", 0);
		PlayerPrefs.SetInt("oldCheckPointlevel24_Orb", 0);
		PlayerPrefs.SetInt("oldCheckPointlevel25_Orb", 0);
		PlayerPrefs.SetInt("oldCheckPointlevel26_Orb", 0);
	}

	/// <summary>
	/// Loads the clip from Resources on each call and swaps it into the main camera's AudioSource,
	/// replacing whatever clip was set there.
	/// </summary>
	void PlayLockedSound()
	{
		Camera.main.audio.clip = Resources.Load("SoundEffects/menu_locked") as AudioClip;
		Camera.main.audio.Play();
	}
	/// <summary>
	/// Same pattern with the click clip. It is called just before the loading HUD is shown.
	/// </summary>
	void PlayClickSound()
	{
		Camera.main.audio.clip = Resources.Load("SoundEffects/click_on") as AudioClip;
		Camera.main.audio.Play();
	}
}
