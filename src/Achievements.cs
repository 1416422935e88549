/*
 * Shows an achievement banner between two frames that fly together and apart, and checks every
 * frame whether a stored counter or flag has reached an unlock value. Update first rebuilds totals
 * from the 25 per-level PlayerPrefs keys. It then tests each achievement in a fixed order, and on
 * the first hit it picks a cell of the banner texture and starts the AchievementObtained
 * coroutine. That coroutine sets the shared flags startMoving, playAchievement and
 * inversePlayAchievement, which Update reads to animate the frames and banner. It holds
 * AchievementIsPlaying true so that no second banner starts until it ends. Each unlock is recorded
 * by writing "Complete" under its own key so later frames skip it, and ResetAchievements writes
 * the keys back to their starting values.
 */
using UnityEngine;
using System.Collections;

public class Achievements : MonoBehaviour
{	
	/// <summary>
	/// Rate for the frames' retreat. Multiplied by Time.deltaTime it is the Lerp fraction per
	/// frame, so 5 × 0.02 s moves the frame 10% of the remaining gap.
	/// </summary>
	private const float MOVEMENTSPEED = 5f;
	
	/// ~ Member Variables
	public Transform leftFrame;
	/// <summary>
	/// The two frames meet at this object's position to enclose the banner, then slide back 5 units
	/// to either side. Update moves and rotates both every frame, so both must be assigned.
	/// </summary>
	public Transform rightFrame;
	
	/// <summary>
	/// Update wraps it back to 1 once it passes 23, so 24 becomes 1; ResetAchievements sets it to
	/// 0.
	/// </summary>
	private int tempAchievementCounter;
	
	/// <summary>
	/// True for the whole run of AchievementObtained. Every unlock test requires it to be false, so
	/// banners play one at a time.
	/// </summary>
	private bool AchievementIsPlaying = false;
	
	/// <summary>
	/// Copies of this object's position, refreshed at the start of every Update, so values typed
	/// into the Inspector are overwritten on the next frame.
	/// </summary>
	public float framePosX;
	public float framePosY;
	public float framePosZ;
	private Vector3 framePos;
	/// <summary>
	/// Resting spots for the frames, 5 units left and right of this object on x and level with it
	/// on y and z.
	/// </summary>
	private Vector3 leftPosA;
	private Vector3 rightPosA;
	
	/// <summary>
	/// Scales each Rotate step together with rotateCounter and Time.deltaTime.
	/// </summary>
	private float rotateSpeed;
	/// <summary>
	/// Swing counter that starts at 10 with the frames at rest. While closing it falls by 0.1 per
	/// frame down to 1.5, and while opening it climbs by 0.5 per frame back to 10.
	/// </summary>
	private float rotateCounter = 10f;
	/// <summary>
	/// Fixed Lerp fraction used while closing. Each frame covers 15% of the remaining gap whatever
	/// the frame time, so the closing speed follows the frame rate.
	/// </summary>
	private float smooth = 0.15f;
	/// <summary>
	/// Set by AchievementObtained: true closes the frames around the banner, false opens them
	/// again.
	/// </summary>
	private bool startMoving = false;
	
	/// <summary>
	/// Banner object. Update toggles its renderer and sets its material's _MainTex offset every
	/// frame.
	/// </summary>
	public GameObject Achievement;
	/// <summary>
	/// Moves in tenths between -0.1 and -1 while the banner plays, driven by offsetCounter.
	/// </summary>
	private float achievementOffset = -0.1f;
	
	/// <summary>
	/// Cell of the banner texture to show. Unlocks use columns at x 0, 0.33 and 0.66 and rows at y
	/// 0.9 down to 0 in steps of 0.1.
	/// </summary>
	private float textureOffsetX = 0.66f;
	private float textureOffsetY = 0.7f;
	
	/// <summary>
	/// AchievementObtained sets these in turn: the first for the 4 seconds the banner is shown, the
	/// second for the 1 second the frames open.
	/// </summary>
	private bool playAchievement = false;
	private bool inversePlayAchievement = false;
	
	/// <summary>
	/// Asks for a 2-second wait before the banner. It is set by the orb, checkpoint, no-orb and
	/// complete-game unlocks.
	/// </summary>
	private bool AchievementDelay = false;
	
	/// <summary>
	/// Set the first time that wait runs and not cleared in this class, so the wait happens at most
	/// once per instance.
	/// </summary>
	private bool AchievementDelayed = false;
	
	
	/// <summary>
	/// Running sum behind achievementOffset, moved by 0.35 per frame in either direction.
	/// </summary>
	private float offsetCounter = 0f;
	
	
	
	/// ~ Private Behaviors
	private void Update()
	{	
		// Pressing L rewrites the stored progress keys to their start values, and pressing K
		// writes the unlock keys for levels 1 to 7. Both keys are checked in every scene where
		// this component runs.
		if (Input.GetKeyDown (KeyCode.L))
		{
			ResetAchievements();
		}
		if (Input.GetKeyDown (KeyCode.K))
		{
			ResetTest();
		}
		if (tempAchievementCounter > 23)
		{
			tempAchievementCounter = 1; 
		}
		
		// Target and rest points are rebuilt from the current position every frame, so the frames
		// follow this object if it moves.
		framePos = transform.position;
		framePosX = transform.position.x;
		framePosY = transform.position.y;
		framePosZ = transform.position.z;
		leftPosA = new Vector3(framePosX - 5, framePosY, framePosZ);
		rightPosA = new Vector3(framePosX + 5, framePosY, framePosZ);
		
		// Closing phase. Both frames move toward the centre by a fixed fraction, and the counter
		// drops 0.1 per frame, so from 10 it reaches 1.5 after about 85 frames.
		if (startMoving)
		{
			leftFrame.transform.position = Vector3.Lerp (leftFrame.transform.position , framePos, smooth);
			rightFrame.transform.position = Vector3.Lerp (rightFrame.transform.position , framePos, smooth);
		
			if (rotateCounter > 1.5f)
			{
				rotateCounter -= 0.1f;
				leftFrame.transform.Rotate(Vector3.right * rotateCounter * (rotateSpeed * Time.deltaTime));
				rightFrame.transform.Rotate(Vector3.right * rotateCounter * (rotateSpeed * Time.deltaTime));
			}
			
			// The banner becomes visible once the counter is under 7, about 30 frames into
			// closing, so it is hidden at the very start of the swing.
			if (rotateCounter < 7f)
			{
				Achievement.renderer.enabled = true;
			}
		
			// Once the swing ends, each frame is snapped to a fixed angle chosen by scene name.
			// The right frame gets 180 on z so it mirrors the left. In a scene not named here the
			// frames keep whatever angle the rotation left.
			if (rotateCounter == 1.5f || rotateCounter < 1.5f)
			{
				if (Application.loadedLevelName == "menu")
				{
					leftFrame.transform.eulerAngles = new Vector3(0, 0, 0);
					rightFrame.transform.eulerAngles = new Vector3(0, 0, 180);
				}
				if (Application.loadedLevelName == "LevelSelection")
				{
					leftFrame.transform.eulerAngles = new Vector3(90, 0, 0);
					rightFrame.transform.eulerAngles = new Vector3(90, 0, 180);
				}
				if (Application.loadedLevelName == "EmptyScene")
				{
					leftFrame.transform.eulerAngles = new Vector3(65, 0, 0);
					rightFrame.transform.eulerAngles = new Vector3(65, 0, 180);
				}
			}	
		}
		// Opening phase, which is also the idle state. The banner is hidden and the frames ease
		// back toward their rest points each frame.
		if (!startMoving)
		{
			Achievement.renderer.enabled = false;
			
			leftFrame.transform.position = Vector3.Lerp (leftFrame.transform.position , leftPosA, MOVEMENTSPEED * Time.deltaTime);
			rightFrame.transform.position = Vector3.Lerp (rightFrame.transform.position , rightPosA, MOVEMENTSPEED * Time.deltaTime);
			
			// The counter climbs 0.5 per frame, so from 1.5 it is back to 10 in about 17 frames.
			if (rotateCounter < 10f)
			{
				rotateCounter += 0.5f;
				leftFrame.transform.Rotate(Vector3.left * rotateCounter * (rotateSpeed * Time.deltaTime));
				rightFrame.transform.Rotate(Vector3.left * rotateCounter * (rotateSpeed * Time.deltaTime));
			}
		}
		// The climb can pass 10 by a rounding step, so any value from 10 up triggers this snap.
		if (rotateCounter >= 10f)
		{
			// This also runs at rest, so while idle the frames are pinned to their scene angle
			// every frame. The else-if chain lets at most one scene branch apply.
			if (Application.loadedLevelName == "menu")
			{
				leftFrame.transform.eulerAngles = new Vector3(0, 0, 0);
				rightFrame.transform.eulerAngles = new Vector3(0, 0, 180);
			}
			else if (Application.loadedLevelName == "LevelSelection")
			{
				leftFrame.transform.eulerAngles = new Vector3(90, 0, 0);
				rightFrame.transform.eulerAngles = new Vector3(90, 0, 180);
			}
			else if (Application.loadedLevelName == "EmptyScene")
			{
				leftFrame.transform.eulerAngles = new Vector3(65, 0, 0);
				rightFrame.transform.eulerAngles = new Vector3(65, 0, 180);
			}
		}
		
		// Forward step. offsetCounter falls by 0.35 per frame, and achievementOffset is its floor
		// expressed in tenths. After 1 frame -0.35 gives -0.1, after 3 frames -1.05 gives -0.2,
		// and after about 26 frames roughly -9.1 gives -1.0, which ends the step.
		if (playAchievement && achievementOffset > -1f)
		{
			offsetCounter -= 0.35f;
			achievementOffset = Mathf.Floor(offsetCounter)/10;
		}
		// Reverse step. offsetCounter rises by 0.35 per frame until achievementOffset is back at
		// -0.1 or above, taking a similar number of frames as the forward step.
		if (inversePlayAchievement && achievementOffset < -0.1f)
		{
			offsetCounter += 0.35f;
			achievementOffset = Mathf.Floor(offsetCounter)/10;
		}
		
		// The chosen cell is applied every frame, so an offset picked by an unlock later in this
		// Update shows from the next frame.
		Achievement.renderer.material.SetTextureOffset ("_MainTex", new Vector2(textureOffsetX,textureOffsetY));
		
		// The sum of the 25 per-level checkpoint values is written every frame, and a missing key
		// reads as 0. The checkpoint tiers below compare against this sum.
		PlayerPrefs.SetInt("Maps_Checkpoint_Achievement",PlayerPrefs.GetInt("level1_Checkpoint_Achievement")
		                                               + PlayerPrefs.GetInt("level2_Checkpoint_Achievement") 
		                                               + PlayerPrefs.GetInt("level3_Checkpoint_Achievement") 
		                                               + PlayerPrefs.GetInt("level4_Checkpoint_Achievement") 
		                                               + PlayerPrefs.GetInt("level5_Checkpoint_Achievement")
		                                               + PlayerPrefs.GetInt("level6_Checkpoint_Achievement") 
		                                               + PlayerPrefs.GetInt("level7_Checkpoint_Achievement") 
		                                               + PlayerPrefs.GetInt("level8_Checkpoint_Achievement") 
		                                               + PlayerPrefs.GetInt("level9_Checkpoint_Achievement") 
		                                               + PlayerPrefs.GetInt("level10_Checkpoint_Achievement")
		                                               + PlayerPrefs.GetInt("level11_Checkpoint_Achievement") 
		                                               + PlayerPrefs.GetInt("level12_Checkpoint_Achievement") 
		                                               + PlayerPrefs.GetInt("level13_Checkpoint_Achievement") 
		                                               + PlayerPrefs.GetInt("level14_Checkpoint_Achievement") 
		                                               + PlayerPrefs.GetInt("level15_Checkpoint_Achievement")
		                                               + PlayerPrefs.GetInt("level16_Checkpoint_Achievement") 
		                                               + PlayerPrefs.GetInt("level17_Checkpoint_Achievement") 
		                                               + PlayerPrefs.GetInt("level18_Checkpoint_Achievement") 
		                                               + PlayerPrefs.GetInt("level19_Checkpoint_Achievement") 
		                                               + PlayerPrefs.GetInt("level20_Checkpoint_Achievement")
		                                               + PlayerPrefs.GetInt("level21_Checkpoint_Achievement") 
		                                               + PlayerPrefs.GetInt("level22_Checkpoint_Achievement") 
		                                               + PlayerPrefs.GetInt("level23_Checkpoint_Achievement") 
		                                               + PlayerPrefs.GetInt("level24_Checkpoint_Achievement") 
		                                               + PlayerPrefs.GetInt("level25_Checkpoint_Achievement"));
		
		// Adds the 25 per-level all-orb values into Map_Orbs_Complete, which the tiers at 1, 5, 10
		// and 25 then test.
		PlayerPrefs.SetInt("Map_Orbs_Complete",PlayerPrefs.GetInt("level1_All_Orb_Achievement")
		                                               + PlayerPrefs.GetInt("level2_All_Orb_Achievement") 
		                                               + PlayerPrefs.GetInt("level3_All_Orb_Achievement") 
		                                               + PlayerPrefs.GetInt("level4_All_Orb_Achievement") 
		                                               + PlayerPrefs.GetInt("level5_All_Orb_Achievement")
		                                               + PlayerPrefs.GetInt("level6_All_Orb_Achievement") 
		                                               + PlayerPrefs.GetInt("level7_All_Orb_Achievement") 
		                                               + PlayerPrefs.GetInt("level8_All_Orb_Achievement") 
		                                               + PlayerPrefs.GetInt("level9_All_Orb_Achievement") 
		                                               + PlayerPrefs.GetInt("level10_All_Orb_Achievement")
		                                               + PlayerPrefs.GetInt("level11_All_Orb_Achievement") 
		                                               + PlayerPrefs.GetInt("level12_All_Orb_Achievement") 
		                                               + PlayerPrefs.GetInt("level13_All_Orb_Achievement") 
		                                               + PlayerPrefs.GetInt("level14_All_Orb_Achievement") 
		                                               + PlayerPrefs.GetInt("level15_All_Orb_Achievement")
		                                               + PlayerPrefs.GetInt("level16_All_Orb_Achievement") 
		                                               + PlayerPrefs.GetInt("level17_All_Orb_Achievement") 
		                                               + PlayerPrefs.GetInt("level18_All_Orb_Achievement") 
		                                               + PlayerPrefs.GetInt("level19_All_Orb_Achievement") 
		                                               + PlayerPrefs.GetInt("level20_All_Orb_Achievement")
		                                               + PlayerPrefs.GetInt("level21_All_Orb_Achievement") 
		                                               + PlayerPrefs.GetInt("level22_All_Orb_Achievement") 
		                                               + PlayerPrefs.GetInt("level23_All_Orb_Achievement") 
		                                               + PlayerPrefs.GetInt("level24_All_Orb_Achievement") 
		                                               + PlayerPrefs.GetInt("level25_All_Orb_Achievement"));
		
	
		// Each unlock test has the same shape: a count equals a tier value, the achievement's key
		// is not "Complete", and no banner is playing. StartCoroutine runs AchievementObtained up
		// to its first yield at once, so AchievementIsPlaying is already true for the later tests
		// in this Update. At most one unlock starts per frame, and the earlier test wins. Writing
		// "Complete" straight after means later frames skip it until ResetAchievements re-arms it.
		if (PlayerPrefs.GetInt("Map_Orbs_Complete") == 1 && PlayerPrefs.GetString("All_Orbs_Achievement_1") != "Complete" && AchievementIsPlaying == false)
		{	
			textureOffsetX = 0f;
			textureOffsetY = 0.9f;
			
			AchievementDelay = true;
			StartCoroutine(AchievementObtained());
			
			PlayerPrefs.SetString("All_Orbs_Achievement_1","Complete");
		}
		
		// The test is equality, so this tier fires only while the sum is exactly 5. If the sum is
		// still 5 when a playing banner ends, it fires then.
		if (PlayerPrefs.GetInt("Map_Orbs_Complete") == 5 && PlayerPrefs.GetString("All_Orbs_Achievement_2") != "Complete" && AchievementIsPlaying == false)
		{	
			textureOffsetX = 0f;
			textureOffsetY = 0.8f;
			
			AchievementDelay = true;
			StartCoroutine(AchievementObtained());
			
			PlayerPrefs.SetString("All_Orbs_Achievement_2","Complete");
		}
		
		if (PlayerPrefs.GetInt("Map_Orbs_Complete") == 10 && PlayerPrefs.GetString("All_Orbs_Achievement_3") != "Complete" && AchievementIsPlaying == false)
		{	
			textureOffsetX = 0f;
			textureOffsetY = 0.7f;
			
			AchievementDelay = true;
			StartCoroutine(AchievementObtained());
			
			PlayerPrefs.SetString("All_Orbs_Achievement_3","Complete");
		}
		
		if (PlayerPrefs.GetInt("Map_Orbs_Complete") == 25 && PlayerPrefs.GetString("All_Orbs_Achievement_4") != "Complete" && AchievementIsPlaying == false)
		{	
			textureOffsetX = 0f;
			textureOffsetY = 0.6f;
			
			AchievementDelay = true;
			StartCoroutine(AchievementObtained());
			
			PlayerPrefs.SetString("All_Orbs_Achievement_4","Complete");
		}
		
		
		
		// The playtime tiers compare GameplayManager.TimePlayed for exact equality. They do not
		// request the 2-second wait, so their banner starts closing at once.
		if (GameplayManager.TimePlayed == 900 && PlayerPrefs.GetString("Playtime_Achievement_1") != "Complete" && AchievementIsPlaying == false)
		{	
			textureOffsetX = 0f;
			textureOffsetY = 0.5f;
			
			StartCoroutine(AchievementObtained());
			
			PlayerPrefs.SetString("Playtime_Achievement_1","Complete");
		}

		if (GameplayManager.TimePlayed == 1800 && PlayerPrefs.GetString("Playtime_Achievement_2") != "Complete" && AchievementIsPlaying == false)
		{	
			textureOffsetX = 0f;
			textureOffsetY = 0.4f;
			
			StartCoroutine(AchievementObtained());
			
			PlayerPrefs.SetString("Playtime_Achievement_2","Complete");
		}

		if (GameplayManager.TimePlayed == 3600 && PlayerPrefs.GetString("Playtime_Achievement_3") != "Complete" && AchievementIsPlaying == false)
		{	
			textureOffsetX = 0f;
			textureOffsetY = 0.3f;
			
			StartCoroutine(AchievementObtained());
			
			PlayerPrefs.SetString("Playtime_Achievement_3","Complete");
		}

		if (GameplayManager.TimePlayed == 5400 && PlayerPrefs.GetString("Playtime_Achievement_4") != "Complete" && AchievementIsPlaying == false)
		{	
			textureOffsetX = 0f;
			textureOffsetY = 0.2f;
			
			StartCoroutine(AchievementObtained());
			
			PlayerPrefs.SetString("Playtime_Achievement_4","Complete");
		}
		// The pad death counts are read as floats and must equal 50 exactly.
		if (PlayerPrefs.GetFloat("LeftPadDeaths") == 50 && PlayerPrefs.GetString("Left_Pad_Died_Achievement") != "Complete" && AchievementIsPlaying == false)
		{	
			textureOffsetX = 0f;
			textureOffsetY = 0.1f;
			
			StartCoroutine(AchievementObtained());
			
			PlayerPrefs.SetString("Left_Pad_Died_Achievement","Complete");
		}
		
		if (PlayerPrefs.GetFloat("RightPadDeaths") == 50 && PlayerPrefs.GetString("Right_Pad_Died_Achievement") != "Complete" && AchievementIsPlaying == false)
		{	
			textureOffsetX = 0f;
			textureOffsetY = 0f;
			
			StartCoroutine(AchievementObtained());
			
			PlayerPrefs.SetString("Right_Pad_Died_Achievement","Complete");
		}
		
		
		//
		// Checkpoint Achievement
		//
		
		if (PlayerPrefs.GetInt("Maps_Checkpoint_Achievement") == 1  && PlayerPrefs.GetString("Checkpoint_Achievement_1") != "Complete" && AchievementIsPlaying == false)
		{	
			// The checkpoint tiers use the middle column (x 0.33) and fire when the summed
			// checkpoint values are exactly 1, 3, 5 and 10.
			textureOffsetX = 0.33f;
			textureOffsetY = 0.9f;
			
			AchievementDelay = true;
			StartCoroutine(AchievementObtained());
			
			PlayerPrefs.SetString("Checkpoint_Achievement_1","Complete");
		}
		
		if (PlayerPrefs.GetInt("Maps_Checkpoint_Achievement") == 3  && PlayerPrefs.GetString("Checkpoint_Achievement_2") != "Complete" && AchievementIsPlaying == false)
		{	
			textureOffsetX = 0.33f;
			textureOffsetY = 0.8f;
			
			AchievementDelay = true;
			StartCoroutine(AchievementObtained());
			
			PlayerPrefs.SetString("Checkpoint_Achievement_2","Complete");
		}
		
		if (PlayerPrefs.GetInt("Maps_Checkpoint_Achievement") == 5  && PlayerPrefs.GetString("Checkpoint_Achievement_3") != "Complete" && AchievementIsPlaying == false)
		{	
			textureOffsetX = 0.33f;
			textureOffsetY = 0.7f;
			
			AchievementDelay = true;
			StartCoroutine(AchievementObtained());
			
			PlayerPrefs.SetString("Checkpoint_Achievement_3","Complete");
		}
		
		if (PlayerPrefs.GetInt("Maps_Checkpoint_Achievement") == 10  && PlayerPrefs.GetString("Checkpoint_Achievement_4") != "Complete" && AchievementIsPlaying == false)
		{	
			textureOffsetX = 0.33f;
			textureOffsetY = 0.6f;
			
			AchievementDelay = true;
			StartCoroutine(AchievementObtained());
			
			PlayerPrefs.SetString("Checkpoint_Achievement_4","Complete");
		}
		
		// The slow, speed and EMP pickup counters each unlock at exactly 10.
		if (PlayerPrefs.GetInt("Slow_Achievement_Counter") == 10 && PlayerPrefs.GetString("Slow_Achievement") != "Complete" && AchievementIsPlaying == false)
		{	
			textureOffsetX = 0.33f;
			textureOffsetY = 0.5f;
			
			StartCoroutine(AchievementObtained());
			
			PlayerPrefs.SetString("Slow_Achievement","Complete");
		}
		
		if (PlayerPrefs.GetInt("Speed_Achievement_Counter") == 10 && PlayerPrefs.GetString("Speed_Achievement") != "Complete" && AchievementIsPlaying == false)
		{	
			textureOffsetX = 0.33f;
			textureOffsetY = 0.4f;
			
			StartCoroutine(AchievementObtained());
			
			PlayerPrefs.SetString("Speed_Achievement","Complete");
		}
		
		if (PlayerPrefs.GetInt("EMP_Achievement_Counter") == 10 && PlayerPrefs.GetString("EMP_Achievement") != "Complete" && AchievementIsPlaying == false)
		{	
			textureOffsetX = 0.33f;
			textureOffsetY = 0.3f;
			
			StartCoroutine(AchievementObtained());
			
			PlayerPrefs.SetString("EMP_Achievement","Complete");
		}
		
		// Unlike the others, this test uses greater-than, so any PowerdownCounter of 5 or more
		// fires it, even if the count moved past 5 while another banner played.
		if (GameplayManager.PowerdownCounter > 4 && PlayerPrefs.GetString("Power_Down_Achievement") != "Complete" && AchievementIsPlaying == false)
		{	
			textureOffsetX = 0.33f;
			textureOffsetY = 0.2f;
			
			StartCoroutine(AchievementObtained());
			
			PlayerPrefs.SetString("Power_Down_Achievement","Complete");
		}
		
		// Explosion deaths unlock at exactly 50, and fall deaths below unlock at exactly 100.
		if (PlayerPrefs.GetInt("ExplodeDeath") == 50 && PlayerPrefs.GetString("Explode_Achievement") != "Complete" && AchievementIsPlaying == false)
		{	
			textureOffsetX = 0.33f;
			textureOffsetY = 0.1f;
			
			StartCoroutine(AchievementObtained());
			
			PlayerPrefs.SetString("Explode_Achievement","Complete");
		}
		
		if (PlayerPrefs.GetInt("FallDeath") == 100 && PlayerPrefs.GetString("Fall_Achievement") != "Complete" && AchievementIsPlaying == false)
		{	
			textureOffsetX = 0.33f;
			textureOffsetY = 0f;
			
			StartCoroutine(AchievementObtained());
			
			PlayerPrefs.SetString("Fall_Achievement","Complete");
		}
		
		// These two are not counted here. Another part of the program writes "Processing" to ask
		// for the banner, and writing "Complete" consumes the request. The "InComplete" value
		// written on reset does not fire them.
		if (PlayerPrefs.GetString("No_Orb_Achievement") == "Processing" && AchievementIsPlaying == false)
		{	
			textureOffsetX = 0.66f;
			textureOffsetY = 0.9f;
			
			AchievementDelay = true;
			StartCoroutine(AchievementObtained());
			
			PlayerPrefs.SetString("No_Orb_Achievement","Complete");
		}
		
		if (PlayerPrefs.GetString("Complete_Game_Achievement") == "Processing" && AchievementIsPlaying == false)
		{	
			textureOffsetX = 0.66f;
			textureOffsetY = 0.8f;
			
			AchievementDelay = true;
			StartCoroutine(AchievementObtained());
			
			PlayerPrefs.SetString("Complete_Game_Achievement","Complete");
		}
		
		///
		///
		/// Couldnt find a better way to do this other then to put in the variables that get all 
		/// the individual values of each maps star variable
		///
		///
		
		PlayerPrefs.SetInt("Total_Stars",PlayerPrefs.GetInt("level1_Star") 
		                                      + PlayerPrefs.GetInt("level2_Star") 
		                                      + PlayerPrefs.GetInt("level3_Star") 
		                                      + PlayerPrefs.GetInt("level4_Star") 
		                                      + PlayerPrefs.GetInt("level5_Star")
		                                      + PlayerPrefs.GetInt("level6_Star") 
		                                      + PlayerPrefs.GetInt("level7_Star") 
		                                      + PlayerPrefs.GetInt("level8_Star") 
		                                      + PlayerPrefs.GetInt("level9_Star") 
		                                      + PlayerPrefs.GetInt("level10_Star")
		                                      + PlayerPrefs.GetInt("level11_Star") 
		                                      + PlayerPrefs.GetInt("level12_Star") 
		                                      + PlayerPrefs.GetInt("level13_Star") 
		                                      + PlayerPrefs.GetInt("level14_Star") 
		                                      + PlayerPrefs.GetInt("level15_Star")
		                                      + PlayerPrefs.GetInt("level16_Star") 
		                                      + PlayerPrefs.GetInt("level17_Star") 
		                                      + PlayerPrefs.GetInt("level18_Star") 
		                                      + PlayerPrefs.GetInt("level19_Star") 
		                                      + PlayerPrefs.GetInt("level20_Star")
		                                      + PlayerPrefs.GetInt("level21_Star") 
		                                      + PlayerPrefs.GetInt("level22_Star") 
		                                      + PlayerPrefs.GetInt("level23_Star") 
		                                      + PlayerPrefs.GetInt("level24_Star") 
		                                      + PlayerPrefs.GetInt("level25_Star"));
		// 75 is the figure the reset section gives for all stars. Total_Stars is rebuilt just
		// above, so this test sees the current frame's sum.
		if (PlayerPrefs.GetInt("Total_Stars") == 75 && PlayerPrefs.GetString("Star_Achievement") != "Complete" && AchievementIsPlaying == false)
		{
			textureOffsetX = 0.66f;
			textureOffsetY = 0.7f;
			if (AchievementIsPlaying == false)
			{
				StartCoroutine(AchievementObtained());
				PlayerPrefs.SetString("Star_Achievement","Complete");
			}
		}
		
		// Finish.ZoneInfo and the two Checkpoint flags below are static one-shot signals. The
		// banner starts and the flag is cleared in the same frame, and nothing is stored, so every
		// new signal shows the banner again.
		if (Finish.ZoneInfo == true && AchievementIsPlaying == false)
		{
			textureOffsetX = 0.66f;
			textureOffsetY = 0.6f;
			if (AchievementIsPlaying == false)
			{
				StartCoroutine(AchievementObtained());
				Finish.ZoneInfo = false;
			}
		}
		
		// The checkpoint signals show the cells at x 0.66, y 0.4 and y 0.3.
		if (Checkpoint.CheckpointInfo == true && AchievementIsPlaying == false)
		{
			textureOffsetX = 0.66f;
			textureOffsetY = 0.4f;
			if (AchievementIsPlaying == false)
			{
				StartCoroutine(AchievementObtained());
				Checkpoint.CheckpointInfo = false;
			}
		}
	
		if (Checkpoint.CheckpointInfo2 == true && AchievementIsPlaying == false)
		{
			textureOffsetX = 0.66f;
			textureOffsetY = 0.3f;
			if (AchievementIsPlaying == false)
			{
				StartCoroutine(AchievementObtained());
				Checkpoint.CheckpointInfo2 = false;
			}
		}
	}
	
	
	/// <summary>
	/// Runs one banner from start to end, about 6 seconds, or 8 with the optional wait: the frames
	/// close for 1 s, the banner plays for 4 s, and the frames open for 1 s. Update reads
	/// startMoving, playAchievement and inversePlayAchievement to animate each phase, so the order
	/// of these flag changes drives the animation.
	/// </summary>
	private IEnumerator AchievementObtained()
	{
		AchievementIsPlaying = true;
		
		// The wait runs only when requested and only the first time, because AchievementDelayed
		// stays true afterwards.
		if (AchievementDelay && !AchievementDelayed)
		{
			AchievementDelayed = true;
			yield return new WaitForSeconds(2f);
			AchievementDelay = false;
		}
		
		startMoving = true;
		yield return new WaitForSeconds(1f);
		playAchievement = true;
		yield return new WaitForSeconds(4f);
		playAchievement = false;
		// Opening starts in the same frame the banner begins its reverse step.
		inversePlayAchievement = true;
		startMoving = false;
		yield return new WaitForSeconds(1f);
		inversePlayAchievement = false;
		// The total count, the clearing of AchievementIsPlaying and the leaderboard send happen
		// only after the full sequence. If the object is disabled or destroyed earlier, Unity
		// stops the coroutine and none of them run.
		PlayerPrefs.SetInt("Total_Achievement_Counter",PlayerPrefs.GetInt("Total_Achievement_Counter") + 1);
		AchievementIsPlaying = false;

		// AchievementIsPlaying is already false here, so another pending unlock can start on the
		// next frame.
		Leaderboard.SendTotalScore();
		
	}
	
	
	/// <summary>
	/// Marks levels 1 to 7 as unlocked by writing "True" under their unlock keys; it does not touch
	/// any achievement state.
	/// </summary>
	void ResetTest()
	{
		PlayerPrefs.SetString("unlocklevel1","True");
		PlayerPrefs.SetString("unlocklevel2","True");
		PlayerPrefs.SetString("unlocklevel3","True");
		PlayerPrefs.SetString("unlocklevel4","True");
		PlayerPrefs.SetString("unlocklevel5","True");
		PlayerPrefs.SetString("unlocklevel6","True");
		PlayerPrefs.SetString("unlocklevel7","True");
	}
	
	/// <summary>
	/// Writes every achievement key back to its start state. Tier keys get "InComplete", which
	/// counts as not done because Update only tests for "Complete". Per-level counts go to 0, so
	/// the totals rebuilt on the next Update are 0 as well.
	/// </summary>
	void ResetAchievements()
	{
		//LEVEL FINISHED
		for (int i = 1; i < 27; i++) 
		{
			// Levels 1 to 26 are marked not finished.
			PlayerPrefs.SetString ("level" + i + "Finished", "False");
		}
		
		tempAchievementCounter = 0;
		// The running total that AchievementObtained increments after each banner starts again
		// from 0.
		PlayerPrefs.SetInt("Total_Achievement_Counter", 0);
		
		//TIMESLEVELPLAYED
		PlayerPrefs.SetInt("timeslevel1played", 0);
		PlayerPrefs.SetInt("timeslevel2played", 0);
		PlayerPrefs.SetInt("timeslevel3played", 0);
		PlayerPrefs.SetInt("timeslevel4played", 0);
		PlayerPrefs.SetInt("timeslevel5played", 0);
		PlayerPrefs.SetInt("timeslevel6played", 0);
		PlayerPrefs.SetInt("timeslevel7played", 0);
		PlayerPrefs.SetInt("timeslevel8played", 0);
		PlayerPrefs.SetInt("timeslevel9played", 0);
		PlayerPrefs.SetInt("timeslevel10played", 0);
		PlayerPrefs.SetInt("timeslevel11played", 0);
		PlayerPrefs.SetInt("timeslevel12played", 0);
		PlayerPrefs.SetInt("timeslevel13played", 0);
		PlayerPrefs.SetInt("timeslevel14played", 0);
		PlayerPrefs.SetInt("timeslevel15played", 0);
		PlayerPrefs.SetInt("timeslevel16played", 0);
		PlayerPrefs.SetInt("timeslevel17played", 0);
		PlayerPrefs.SetInt("timeslevel18played", 0);
		PlayerPrefs.SetInt("timeslevel19played", 0);
		PlayerPrefs.SetInt("timeslevel20played", 0);
		PlayerPrefs.SetInt("timeslevel21played", 0);
		PlayerPrefs.SetInt("timeslevel22played", 0);
		PlayerPrefs.SetInt("timeslevel23played", 0);
		PlayerPrefs.SetInt("timeslevel24played", 0);
		PlayerPrefs.SetInt("timeslevel25played", 0);
		PlayerPrefs.SetInt("timeslevel26played", 0);
		
		//Collect all Orbs in one level achievement
		PlayerPrefs.SetInt("level1_All_Orb_Achievement", 0);
		PlayerPrefs.SetInt("level2_All_Orb_Achievement", 0);
		PlayerPrefs.SetInt("level3_All_Orb_Achievement", 0);
		PlayerPrefs.SetInt("level4_All_Orb_Achievement", 0);
		PlayerPrefs.SetInt("level5_All_Orb_Achievement", 0);
		PlayerPrefs.SetInt("level6_All_Orb_Achievement", 0);
		PlayerPrefs.SetInt("level7_All_Orb_Achievement", 0);
		PlayerPrefs.SetInt("level8_All_Orb_Achievement", 0);
		PlayerPrefs.SetInt("level9_All_Orb_Achievement", 0);
		PlayerPrefs.SetInt("level10_All_Orb_Achievement", 0);
		PlayerPrefs.SetInt("level11_All_Orb_Achievement", 0);
		PlayerPrefs.SetInt("level12_All_Orb_Achievement", 0);
		PlayerPrefs.SetInt("level13_All_Orb_Achievement", 0);
		PlayerPrefs.SetInt("level14_All_Orb_Achievement", 0);
		PlayerPrefs.SetInt("level15_All_Orb_Achievement", 0);
		PlayerPrefs.SetInt("level16_All_Orb_Achievement", 0);
		PlayerPrefs.SetInt("level17_All_Orb_Achievement", 0);
		PlayerPrefs.SetInt("level18_All_Orb_Achievement", 0);
		PlayerPrefs.SetInt("level19_All_Orb_Achievement", 0);
		PlayerPrefs.SetInt("level20_All_Orb_Achievement", 0);
		PlayerPrefs.SetInt("level21_All_Orb_Achievement", 0);
		PlayerPrefs.SetInt("level22_All_Orb_Achievement", 0);
		PlayerPrefs.SetInt("level23_All_Orb_Achievement", 0);
		PlayerPrefs.SetInt("level24_All_Orb_Achievement", 0);
		PlayerPrefs.SetInt("level25_All_Orb_Achievement", 0);
		
		//Time Played Acheivement
		PlayerPrefs.SetString("Playtime_Achievement_1", "InComplete");
		PlayerPrefs.SetString("Playtime_Achievement_2", "InComplete");
		PlayerPrefs.SetString("Playtime_Achievement_3", "InComplete");
		PlayerPrefs.SetString("Playtime_Achievement_4", "InComplete");
		
		//Variables to store seconds, minutes, and hours of the total time played in the game
		PlayerPrefs.SetFloat ("TotalSecondsPlayed", 0f);
		PlayerPrefs.SetFloat ("TotalMinutesPlayed", 0f);
		PlayerPrefs.SetFloat ("TotalHoursPlayed", 0f);
		
		//
		// Collect all orbs in all levels
		//
	
		PlayerPrefs.SetInt("Map_Orbs_Complete",0);
		
		// The summed orb key cleared just above only stays 0 because the next Update rebuilds it
		// from the per-level values zeroed earlier in this method.
		PlayerPrefs.SetString("All_Orbs_Achievement_1", "InComplete");
		PlayerPrefs.SetString("All_Orbs_Achievement_2", "InComplete");
		PlayerPrefs.SetString("All_Orbs_Achievement_3", "InComplete");
		PlayerPrefs.SetString("All_Orbs_Achievement_4", "InComplete");
		
		//Left Pad Dead Achievement
		PlayerPrefs.SetString("Left_Pad_Died_Achievement", "InComplete");
		
		//Right Pad Dead Achievement
		PlayerPrefs.SetString("Right_Pad_Died_Achievement", "InComplete");
		
		//Variables to Log the Total amount of deaths on the ship
		PlayerPrefs.SetInt ("totalDeaths", 0);
		

		
		PlayerPrefs.SetInt ("LeftPadDeaths", 0);
		PlayerPrefs.SetInt ("RightPadDeaths", 0);
		
		
		// 
		// Checkpoint Achievement!
		//
		
		PlayerPrefs.SetInt("level1_Checkpoint_Achievement",0);
		PlayerPrefs.SetInt("level2_Checkpoint_Achievement",0);
		PlayerPrefs.SetInt("level3_Checkpoint_Achievement",0);
		PlayerPrefs.SetInt("level4_Checkpoint_Achievement",0);
		PlayerPrefs.SetInt("level5_Checkpoint_Achievement",0);
		PlayerPrefs.SetInt("level6_Checkpoint_Achievement",0);
		PlayerPrefs.SetInt("level7_Checkpoint_Achievement",0);
		PlayerPrefs.SetInt("level8_Checkpoint_Achievement",0);
		PlayerPrefs.SetInt("level9_Checkpoint_Achievement",0);
		PlayerPrefs.SetInt("level10_Checkpoint_Achievement",0);
		PlayerPrefs.SetInt("level11_Checkpoint_Achievement",0);
		PlayerPrefs.SetInt("level12_Checkpoint_Achievement",0);
		PlayerPrefs.SetInt("level13_Checkpoint_Achievement",0);
		PlayerPrefs.SetInt("level14_Checkpoint_Achievement",0);
		PlayerPrefs.SetInt("level15_Checkpoint_Achievement",0);
		PlayerPrefs.SetInt("level16_Checkpoint_Achievement",0);
		PlayerPrefs.SetInt("level17_Checkpoint_Achievement",0);
		PlayerPrefs.SetInt("level18_Checkpoint_Achievement",0);
		PlayerPrefs.SetInt("level19_Checkpoint_Achievement",0);
		PlayerPrefs.SetInt("level20_Checkpoint_Achievement",0);
		PlayerPrefs.SetInt("level21_Checkpoint_Achievement",0);
		PlayerPrefs.SetInt("level22_Checkpoint_Achievement",0);
		PlayerPrefs.SetInt("level23_Checkpoint_Achievement",0);
		PlayerPrefs.SetInt("level24_Checkpoint_Achievement",0);
		PlayerPrefs.SetInt("level25_Checkpoint_Achievement",0);
		
		PlayerPrefs.SetString("Checkpoint_Achievement_1","InComplete");
		PlayerPrefs.SetString("Checkpoint_Achievement_2","InComplete");
		PlayerPrefs.SetString("Checkpoint_Achievement_3","InComplete");
		PlayerPrefs.SetString("Checkpoint_Achievement_4","InComplete");
		
		//Logs total amount of Shields collected
		PlayerPrefs.SetInt ("Shield_Achievement_Counter", 0);
		
		//Logs Total slows collected
		PlayerPrefs.SetInt ("Slow_Achievement_Counter", 0);
		PlayerPrefs.SetString ("Slow_Achievement", "InComplete");
		
		//Logs Total speedups collected
		PlayerPrefs.SetInt ("Speed_Achievement_Counter", 0);
		PlayerPrefs.SetString ("Speed_Achievement", "InComplete");
		
		PlayerPrefs.SetInt ("EMP_Achievement_Counter", 0);
		PlayerPrefs.SetString ("EMP_Achievement", "InComplete");
		
		PlayerPrefs.SetString ("Power_Down_Achievement", "InComplete");
		
		//Tracks total explosive deaths
		PlayerPrefs.SetInt ("ExplodeDeath", 0);
		PlayerPrefs.SetString ("Explode_Achievement", "InComplete");
		
		//Tracks total Fall deaths
		PlayerPrefs.SetInt ("FallDeath", 0);
		PlayerPrefs.SetString ("Fall_Achievement", "InComplete");
		
		//Variables needed to accomplish Achievement that requires you to get all levels without collecting an orb
		PlayerPrefs.SetInt ("new" + PlayerPrefs.GetString("currentLevel") + "_Orb", 0);
		// The orb key reset on the line above is built from the stored currentLevel name, so only
		// that one level's entry is cleared. "InComplete" is not "Processing", so the no-orb
		// banner waits until other code asks for it again.
		PlayerPrefs.SetString ("No_Orb_Achievement", "InComplete");
		
		//Variables needed to accomplish Achievement that requires you to complete all levels
		PlayerPrefs.SetString("Complete_Game_Achievement", "InComplete");
		
		
		//
		// Achievement to collect all stars (75) in each level!
		//
		PlayerPrefs.SetString("Star_Achievement","InComplete");
		
		
		for (int i = 1; i < 27; i ++)
		{
			PlayerPrefs.SetInt("timeslevel" + i + "played",0);
		}
		
		// Resets highestString to its starting label.
		PlayerPrefs.SetString("highestString","Level 1(0)");
	}

}
