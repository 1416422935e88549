/*
 * Runs the end of a level when the ball reaches this tile. On the entry that brings the shared
 * count to zero, it scores stars from the level's orb count, unlocks the next level or a
 * star-gated zone, and records achievements and the orb record. It then raises the end screen or,
 * on level26, fades to the credits. All progress lives in PlayerPrefs, keyed by the currentLevel
 * string. Separately, Update watches the static playNext flag to advance currentLevel and load the
 * next level.
 */
using UnityEngine;
using System.Collections;

public class Finish : Tile {

	/// <summary>
	/// Set from outside this file; Update acts on it once and then clears it.
	/// </summary>
	public static bool playNext;

	/// <summary>
	/// Lets only the first matching zone gate below unlock per finish; Start clears it.
	/// </summary>
	private bool nextLevelDetermined = false;

	/// <summary>
	/// Static flags for other scripts; Start resets Finished and ZoneInfo for each loaded level.
	/// </summary>
	public static bool Finished = false;

	public static bool ZoneInfo = false;
	
	/// <summary>
	/// Static and never reset here, so the credits sequence starts at most once per run of the app.
	/// </summary>
	private static bool gameCompleted;
	
	/// <summary>
	/// Shared by every Finish instance; a Player entry must bring it to exactly 0 before the finish
	/// logic runs, and Start does not reset it.
	/// </summary>
	public static int count = 2;
	
	// Use this for initialization
	void Start () {
		nextLevelDetermined = false;
		Finished = false;
		Checkpoint.CheckpointInfo = false;
		ZoneInfo = false;
	}
	
	// Update is called once per frame
	void Update () {

		// Parsed each frame: "level7" becomes "7", so nextLevel is 8; a remainder longer than two
		// characters marks a bonus map and leaves nextLevel at 0.
		string levelName = PlayerPrefs.GetString("currentLevel");
		levelName = levelName.Replace("level", string.Empty);

		bool isBonusMap = levelName.Length > 2;

		int nextLevel = 0;

		if( !isBonusMap ){
			nextLevel = (int.Parse(levelName) + 1);
		}
		

		if(playNext){
		
			// Moves to the next level, then zeroes its new orb count and clears its temporary
			// checkpoint flag.
			PlayerPrefs.SetString("currentLevel", "level"+nextLevel.ToString());	
			PlayerPrefs.SetInt("new"+PlayerPrefs.GetString("currentLevel")+"_Orb",0);
			PlayerPrefs.SetString("tempCheckpoint"+PlayerPrefs.GetString("currentLevel"),"False");
			
			// Together with the next check, this moves a saved checkpoint flag for the next level
			// into its temporary flag and clears the saved one.
			if(PlayerPrefs.GetString("checkpointlevel"+nextLevel) == "True") {
				PlayerPrefs.SetString("tempCheckpointlevel"+nextLevel,"True");
			}
			
			if(PlayerPrefs.GetString("tempCheckpointlevel"+nextLevel) == "True") {
				PlayerPrefs.SetString("checkpointlevel"+nextLevel,"False");
			}
				
			PlayerPrefs.SetString("loadingType", "start");
			// Clearing playNext after starting the load keeps this from repeating on later frames.
			StartCoroutine(GameplayManager.instance.LoadingProgress());
			playNext = false;
		
		}
		
	}

	void OnTriggerEnter(Collider other){

		if(other.tag == "Player") {
			
			// Each Player entry decrements count; from the initial 2, the second entry reaches 0,
			// and later entries go negative and skip this block.
			count--;
			
			if(count == 0) {

				PlayerPrefs.SetString("lastDeath", "finish");
				StartCoroutine(Analytics.SendNewSession());

				PauseMenu.allowPause = false;
				
				EndscreenFade.fadeSpeed = 0.005f;
				
				audio.Play();
				
				Finished = true;

				LoadLevel.ballTransition = true;
				
				LoadLevel.playEffect = true;
				
				// An orb count of exactly 25 or 40 matches none of these bands; the threshold
				// checks below cover those values. Like them, these only raise the stored stars.
				if(PlayerPrefs.GetInt("new"+PlayerPrefs.GetString("currentLevel")+"_Orb") < 25 && PlayerPrefs.GetInt(PlayerPrefs.GetString("currentLevel")+"_Star") < 1) {
					PlayerPrefs.SetInt(PlayerPrefs.GetString("currentLevel")+"_Star",0);
				}
				
				if(PlayerPrefs.GetInt("new"+PlayerPrefs.GetString("currentLevel")+"_Orb") > 25 && PlayerPrefs.GetInt("new"+PlayerPrefs.GetString("currentLevel")+"_Orb") < 40 && PlayerPrefs.GetInt(PlayerPrefs.GetString("currentLevel")+"_Star") < 2) {
					PlayerPrefs.SetInt(PlayerPrefs.GetString("currentLevel")+"_Star",1);
				}
				
				if(PlayerPrefs.GetInt("new"+PlayerPrefs.GetString("currentLevel")+"_Orb") > 40 && PlayerPrefs.GetInt("new"+PlayerPrefs.GetString("currentLevel")+"_Orb") < 50 && PlayerPrefs.GetInt(PlayerPrefs.GetString("currentLevel")+"_Star") < 3) {
					PlayerPrefs.SetInt(PlayerPrefs.GetString("currentLevel")+"_Star",2);
				}
				
				if(PlayerPrefs.GetInt("new"+PlayerPrefs.GetString("currentLevel")+"_Orb") > 49 && PlayerPrefs.GetInt(PlayerPrefs.GetString("currentLevel")+"_Star") < 4) {
					PlayerPrefs.SetInt(PlayerPrefs.GetString("currentLevel")+"_Star",3);
				}
				
				// Total_Stars is rebuilt as the sum of level1_Star through level25_Star, read
				// after the banded checks above and before the threshold checks below.
				PlayerPrefs.SetInt("Total_Stars",0);
				 
				for(int i = 1; i < 26; i++) {
					PlayerPrefs.SetInt("Total_Stars",PlayerPrefs.GetInt("Total_Stars") + PlayerPrefs.GetInt("level"+i+"_Star"));
				}
				
				string levelName = PlayerPrefs.GetString("currentLevel");

				PlayerPrefs.SetString(PlayerPrefs.GetString("currentLevel")+"Finished","True");
				
				
				levelName = levelName.Replace("level", string.Empty);

				bool isBonusMap = levelName.Length > 2;

				int nextLevel = 0;

				if( !isBonusMap ){
					nextLevel = (int.Parse(levelName) + 1);
				}
				
				if(PlayerPrefs.GetInt("new"+PlayerPrefs.GetString("currentLevel")+"_Orb") < 25 && PlayerPrefs.GetInt(PlayerPrefs.GetString("currentLevel")+"_Star") < 1) {
					PlayerPrefs.SetInt(PlayerPrefs.GetString("currentLevel")+"_Star",0);
				}

				// For 40 orbs this check sets 1 and the next one sets 2; stored stars are never
				// lowered here.
				if(PlayerPrefs.GetInt("new"+PlayerPrefs.GetString("currentLevel")+"_Orb") > 24 && PlayerPrefs.GetInt(PlayerPrefs.GetString("currentLevel")+"_Star") < 2) {
					PlayerPrefs.SetInt(PlayerPrefs.GetString("currentLevel")+"_Star",1);
				}
				
				if(PlayerPrefs.GetInt("new"+PlayerPrefs.GetString("currentLevel")+"_Orb") > 39 && PlayerPrefs.GetInt(PlayerPrefs.GetString("currentLevel")+"_Star") < 3) {
					PlayerPrefs.SetInt(PlayerPrefs.GetString("currentLevel")+"_Star",2);
				}
				
				if(PlayerPrefs.GetInt("new"+PlayerPrefs.GetString("currentLevel")+"_Orb") > 49 && PlayerPrefs.GetInt(PlayerPrefs.GetString("currentLevel")+"_Star") < 4) {
					PlayerPrefs.SetInt(PlayerPrefs.GetString("currentLevel")+"_Star",3);
				}
				
				// Zone gates at levels 6, 12, 18 and 24 need 10, 20, 30 and 40 total stars; a gate
				// whose zone is already unlocked is passed over, and ZoneInfo is set only when a zone
				// is newly unlocked.
				if(PlayerPrefs.GetString("level6Finished") == "True" && PlayerPrefs.GetInt("Total_Stars") > 9 && !nextLevelDetermined && PlayerPrefs.GetString("unlocklevel7") != "True") {

					if(PlayerPrefs.GetString("unlocklevel7") != "True") { ZoneInfo = true; }

					PlayerPrefs.SetString("unlocklevel7","True");
					
					nextLevelDetermined = true;

				}
				
				if(PlayerPrefs.GetString("level12Finished") == "True" && PlayerPrefs.GetInt("Total_Stars") > 19 && !nextLevelDetermined && PlayerPrefs.GetString("unlocklevel13") != "True") {

					if(PlayerPrefs.GetString("unlocklevel13") != "True") { ZoneInfo = true; }					

					PlayerPrefs.SetString("unlocklevel13","True");
					
					nextLevelDetermined = true;

				}
				
				if(PlayerPrefs.GetString("level18Finished") == "True" && PlayerPrefs.GetInt("Total_Stars") > 29 && !nextLevelDetermined && PlayerPrefs.GetString("unlocklevel19") != "True") {

					if(PlayerPrefs.GetString("unlocklevel19") != "True") { ZoneInfo = true; }					

					PlayerPrefs.SetString("unlocklevel19","True");
					
					nextLevelDetermined = true;

				}
				
				if(PlayerPrefs.GetString("level24Finished") == "True" && PlayerPrefs.GetInt("Total_Stars") > 39 && !nextLevelDetermined && PlayerPrefs.GetString("unlocklevel25") != "True") {

					if(PlayerPrefs.GetString("unlocklevel25") != "True") { ZoneInfo = true; }		

					PlayerPrefs.SetString("unlocklevel25","True");
					
					nextLevelDetermined = true;

				}
				
				// Levels other than the four gate levels unlock the next level directly; a gate
				// level unlocks the next only through the star gates above.
				if(PlayerPrefs.GetString("currentLevel") != "level6" && PlayerPrefs.GetString("currentLevel") != "level12" && PlayerPrefs.GetString("currentLevel") != "level18" && PlayerPrefs.GetString("currentLevel") != "level24") {

					PlayerPrefs.SetString("unlocklevel"+nextLevel,"True");
					
					nextLevelDetermined = true;

				}
				
				if(PlayerPrefs.GetInt("new"+PlayerPrefs.GetString("currentLevel")+"_Orb") == 50) {
					PlayerPrefs.SetInt(PlayerPrefs.GetString("currentLevel")+"_All_Orb_Achievement",1);
				}
				
				// These set achievements to Processing and never overwrite Complete; finishing
				// without using a checkpoint sets a per-level flag.
				if(PlayerPrefs.GetInt("new"+PlayerPrefs.GetString("currentLevel")+"_Orb") == 0  && PlayerPrefs.GetString("No_Orb_Achievement") != "Complete") {
					
					PlayerPrefs.SetString("No_Orb_Achievement", "Processing");
					
				}
				
				if(PlayerPrefs.GetString("currentLevel") == "level26"  && PlayerPrefs.GetString("Complete_Game_Achievement") != "Complete") {
					
					PlayerPrefs.SetString("Complete_Game_Achievement", "Processing");
					
				}
				
				if(!GameplayManager.CheckpointUsed) {
					PlayerPrefs.SetInt(PlayerPrefs.GetString("currentLevel")+"_Checkpoint_Achievement",1);
				}
				
				// When this run's orbs beat the stored old value, they become the level's orb
				// record and old is zeroed.
				if(PlayerPrefs.GetInt("new"+PlayerPrefs.GetString("currentLevel")+"_Orb") > PlayerPrefs.GetInt("old"+PlayerPrefs.GetString("currentLevel")+"_Orb")) {
				    PlayerPrefs.SetInt(PlayerPrefs.GetString("currentLevel")+"_Orb", PlayerPrefs.GetInt("new"+PlayerPrefs.GetString("currentLevel")+"_Orb"));
				    PlayerPrefs.SetInt("old"+PlayerPrefs.GetString("currentLevel")+"_Orb",0);
				}
	
				
				PlayerPrefs.SetInt("newCheckPoint"+PlayerPrefs.GetString("currentLevel")+"_Orb",0);
				
				
				// FixedFinish is cleared right away so this branch runs once; it brings the game
				// to zero speed, then shows the end screen, or the credits for level26.
				if(GameplayManager.FixedFinish) {
					GameplayManager.instance.transitionToZeroSpeed = true;
					GameplayManager.FixedFinish = false;
					
					if(PlayerPrefs.GetString("currentLevel") != "level26") {
						StartCoroutine(EndScreenUp());
					}
					else {
						StartCoroutine(CompletedGame());
					}
					
					if(!isBonusMap) {

						// Only numbered levels store their number as newLevelComplete.
						PlayerPrefs.SetInt("newLevelComplete",int.Parse(levelName));

					}
				}				
			}
			
			// Runs on every Player entry, whatever count is: a save with oldLevelComplete 12 and
			// 20 stars unlocks both level7 and level13 here.
			if(PlayerPrefs.GetInt("oldLevelComplete") > 5 && PlayerPrefs.GetInt("Total_Stars") > 9) {
				PlayerPrefs.SetString("unlocklevel7","True");
			}
				
			if(PlayerPrefs.GetInt("oldLevelComplete") > 11 && PlayerPrefs.GetInt("Total_Stars") > 19) {
				PlayerPrefs.SetString("unlocklevel13","True");
			}
			
			if(PlayerPrefs.GetInt("oldLevelComplete") > 17 && PlayerPrefs.GetInt("Total_Stars") > 29) {			
				PlayerPrefs.SetString("unlocklevel19","True");
			}
			
			if(PlayerPrefs.GetInt("oldLevelComplete") > 23 && PlayerPrefs.GetInt("Total_Stars") > 39) {			
				PlayerPrefs.SetString("unlocklevel25","True");
			}
			
			// The total score is sent on every Player entry, not just the finishing one.
			Debug.Log("Send total score! ");
			Leaderboard.SendTotalScore();
		
		}
		
		
	}
	
	/// <summary>
	/// The fade starts one second after the finish, and the end screen count starts two seconds
	/// after that.
	/// </summary>
	IEnumerator EndScreenUp(){
		
		yield return new WaitForSeconds(1.0f);
		
		EndscreenFade.Faded = false;

		yield return new WaitForSeconds(2f);	
			
		EndScreen.endscreenStartCount = true;
		
		EndScreen.endscreenUp = false;
		
	}
	
	/// <summary>
	/// The gameCompleted guard keeps a second call from restarting the fade and the credits load;
	/// this fade runs twice as fast as the normal end fade.
	/// </summary>
	IEnumerator CompletedGame(){
	
		if(!gameCompleted) {
		
			EndscreenFade.fadeSpeed = 0.01f;
		
			EndscreenFade.Faded = false;
			
			gameCompleted = true;
			
			yield return new WaitForSeconds(6f);				
			
			Application.LoadLevelAsync("Credits");
			
		}
			
	}
}
