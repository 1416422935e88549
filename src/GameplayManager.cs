using UnityEngine;
using System.Collections;

/// <summary>
/// Drives one level: start countdown, star and orb display, double-tap power-ups, boss laser
/// charging, deaths and restarts. Most state is static so other scripts can read it, and Start
/// resets it each time a scene loads.
/// </summary>
public class GameplayManager : MonoBehaviour {
	
	private const float SPEED_DURATION = 5.0f;
	private const float SLOW_DURATION = 10.0f;
	private const float EMP_DURATION = 1.0f;
	/// <summary>
	/// Seconds of fighting, counted only after the countdown ends, before the boss laser can fire
	/// again.
	/// </summary>
	private const float GUN_ACTIVATION_DURATION = 25.0f;

	public GameObject Star1;
	public GameObject Star2;
	public GameObject Star3;
	public GameObject emptyStar1;
	public GameObject emptyStar2;
	public GameObject emptyStar3;
	public GameObject PauseButton;
	public GameObject OrbIcon;
	
	public GameObject gun;
	private GameObject chargedEffect;
	
	// public so it can be accessed by Achievements
	public static float TotalTimePlayed;
	public static float TimePlayed; // is reset to 0 after end of level
	private float playSecond; // scaled time toward the next whole second played
	public static float TotalTimeCounter; // this counter never stops unless you activate an achievement that stops it
	public static float TimeCounter; // this counter never stops unless you activate an achievement that stops it
	public static bool CheckpointUsed;
	public static bool AllowCheckpointAnimation;
	public static int PowerdownCounter;
	
	//store triggers and there information here
	public static Hashtable triggerTargets;
	public static Hashtable triggers;
	
	//static instance of GameplayManager (Singleton)
	public static GameplayManager instance;
	
	// informs the player whether the current checkpoint is real or
	// by dieing turned to temporary
	public static bool tempCheckpoint;
	
	//our Orb:X/50
	public TextMesh Orb;
	
	//all Finish variables are now set to
	//determine the amount of stars
	public static bool FixedFinish;
	
	public static bool endscreenRestart;
	public static bool empActive;

	public bool countdownEnded = false;
	public static bool staticCountdownEnded = false;
	public bool clickedStart = false;
	private float countdownTimer = 0f;
	public bool startCountdown;
	
	// powerup
	public static bool powerupActivated = false;
	private int leftTapCount;
	private int rightTapCount;
	private float doubleTapDelay = 0.4f;
	private float rightTapTime;
	private float leftTapTime;
	
	// set when the player reaches 0 hp by dieing
	public bool died = false;
	
	// set when the level ends or the player dies
	public static bool zeroSpeed;
	public bool transitionToZeroSpeed;
	private bool transitionToNormalSpeed;
	public static float timeToDeactivate;
	private float empDeactivationTime;
	
	// gun 
	public float timeToActivateGun;
	public bool fightingEndboss;
	private bool gunIsChargedAndReadyForAction = false;
	
	private Texture2D emptyProgressBar;
	private Texture2D fullProgressBar;
	
	// endboss
	public bool endbossAlive = true;
	public string countdownNumber = string.Empty;
	
	//----------------
	//--SPEED--------
	//--------------
	public static float normalSpeed = 2.6f;
	public static float slowSpeed = 1.3f;
	public static float highSpeed = 5.2f;
	public static float speed = normalSpeed;
	
	// used to calculate the effectrange for the EMP Powerup
	public static float maxEmpDist = 7.0f;
	
	void Start() {		
		// Height over width, so a wide landscape screen like 1920x1080 gives 0.5625 and moves the
		// pause button.
		float aspect = (float)Screen.height / Screen.width;
		
		if(PauseButton != null && aspect < 0.6f)
		{
			Vector3 pos = PauseButton.transform.position;
			pos.x -= 0.53f;
			pos.y -= 0.2f;
			PauseButton.transform.position = pos;
		}
		
		// The boss fight is level26 played in either gameplay scene; the laser charging effect
		// starts at once, but charge time only builds after the countdown.
		fightingEndboss = PlayerPrefs.GetString("currentLevel") == "level26" && (Application.loadedLevelName == "MainScene" || Application.loadedLevelName == "EmptyScene");
		
		if(fightingEndboss)
		{
			StartCharging(); // starts the weapons cooldown timer
		}
		
		// sets speed
		speed = normalSpeed;

		// triggers for EMPTYSCENE
		triggerTargets = new Hashtable();
		triggers = new Hashtable();
		
		FixedFinish = true;
		Finish.count = 2;
		
		staticCountdownEnded = false;
		zeroSpeed = false;
		
		if(Application.loadedLevelName == "MainScene")
			startCountdown = true;
		else
			startCountdown = false;
		
		PowerdownCounter = 0;
		AllowCheckpointAnimation = false;
		StartCoroutine(JustSpawned());
	}
	
	void Awake() {
		// Set in Awake so other scripts' Start methods can already reach the instance.
		instance = this;
	}
	
	void FixedUpdate() {
		
		// With no orb counter assigned the scene runs no gameplay logic at all.
		if(Orb == null) return;
		
		// standard countdown start
		if(!countdownEnded && clickedStart)
			Countdown();
		
		if(Input.GetKey(KeyCode.B))
			speed = 6.0f;
		
		// PLAY TIME: whole seconds of scaled time after the countdown, rolled into the stored totals
		if(countdownEnded && !Finish.Finished && (playSecond += Time.deltaTime) >= 1.0f)
		{
			playSecond -= 1.0f;
			TimePlayed++;
			float seconds = PlayerPrefs.GetFloat("TotalSecondsPlayed") + 1;
			int minutes = PlayerPrefs.GetInt("TotalMinutesPlayed") + (int)seconds / 60;
			PlayerPrefs.SetFloat("TotalSecondsPlayed", seconds % 60);
			PlayerPrefs.SetInt("TotalMinutesPlayed", minutes % 60);
			PlayerPrefs.SetInt("TotalHoursPlayed", PlayerPrefs.GetInt("TotalHoursPlayed") + minutes / 60);
		}
		else if(Finish.Finished)
		{
			TimePlayed = 0;
		}
		
		Ball leftBall = LoadLevel.balls.left.GetComponent<Ball>();
		Ball rightBall = LoadLevel.balls.right.GetComponent<Ball>();
		
		// TAP TAP POWERUP
		if(Time.time > (leftTapTime + doubleTapDelay))
			leftTapCount = 0;
		if(Time.time > (rightTapTime + doubleTapDelay))
			rightTapCount = 0;
			
		if(Input.GetKeyDown(KeyCode.W) || Input.GetButtonDown("Fire1"))
		{
			// Fire1 counts as a whole double tap on its own, so one press of each button activates
			// the power-up.
			if(Input.GetButtonDown("Fire1"))
			{
				leftTapCount += 2;
			}
			else
			{
				leftTapCount++;
			}
			
			leftTapTime = Time.time;
		}
		
		// Two fingers landing together count as one tap on each side; only the first touch's Began
		// phase is checked.
		if(Input.touchCount == 2)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Began)
			{
				leftTapCount++;
				leftTapTime = Time.time;
				
				rightTapCount++;
				rightTapTime = Time.time;
			}
		}
		
		if(Input.GetKeyDown(KeyCode.UpArrow) || Input.GetButtonDown("Fire2"))
		{
			if(Input.GetButtonDown("Fire2"))
			{
				rightTapCount += 2;
			}
			else
			{
				rightTapCount++;
			}
			
			rightTapTime = Time.time;
		}
		
		// Both sides need two taps within the window; both counts reset so one gesture fires only
		// once.
		if(rightTapCount >= 2 && leftTapCount >= 2)
		{
			ActivatePowerup();
			rightTapCount = 0;
			leftTapCount = 0;
		}
		
		// transition to normal -- 
		if(transitionToNormalSpeed)
		{
			// Eases toward normal speed by closing part of the gap each frame. From 5.2 at 0.02 s
			// per frame, 0.104 of the 2.6 gap goes the first step. It snaps when it drops below
			// normal: coming up from slow that is at once; coming down from speed it only
			// approaches normal until a death or the finish slows it below.
			float diff = speed - normalSpeed;
			
			speed -= (diff * Time.deltaTime * 2.0f); // ease out
			
			if(speed < normalSpeed)
			{
				transitionToNormalSpeed = false;
				speed = normalSpeed;
			}
		}
		
		// transiction to zero and timescale
		if(zeroSpeed)
		{
			speed = 0.0f;
			zeroSpeed = false;
		}
				
		// ZEROSPEED 
		if(transitionToZeroSpeed)
		{
			// Drops about 8% per 0.02 s step. Time scale follows speed only after a ball has died,
			// giving a slow-motion death that never goes below 0.1.
			speed -= (speed * Time.deltaTime * 4.0f); // ease out
			
			if(!leftBall.alive || !rightBall.alive)
			{
				Time.timeScale = Mathf.Clamp(speed, 0.1f, 1.0f);
			}
			
			// Below 0.1 the stop is final; the death screen shows only if a ball is dead, so a
			// finished level stops without it.
			if(speed < 0.1f)
			{
				transitionToZeroSpeed = false;
				speed = 0.0f;
				
				if(!leftBall.alive || !rightBall.alive)
				{
					died = true;
				}
			}
		}
		
		// BOSSFIGHT WEAPON-CHARGING TIMER
		if(countdownEnded && fightingEndboss && timeToActivateGun < GUN_ACTIVATION_DURATION)// so we don't start to charge the weapon during countdown
		{
			timeToActivateGun += Time.deltaTime;
			
			if(timeToActivateGun >= GUN_ACTIVATION_DURATION)
			{
				ActivateGun();// activates the gun after the time is done
			}
		}
		
		// DEACTIVATE POWERUP
		if(timeToDeactivate > 0.0f)
		{
			timeToDeactivate -= Time.deltaTime;
			
			if(timeToDeactivate < 0.0f)
			{
				DeactivatePowerup();
			}
		}
		
		// Stays negative after expiry, so the effect-off flag is set again every frame until a new
		// power-up sets a positive time.
		if(timeToDeactivate < 0.0f)
		{
			LoadLevel.DeactivateEffect = true;
		}
		
		// DEACTIVATE EMP
		if(empDeactivationTime > 0.0f)
		{
			empDeactivationTime -= Time.deltaTime;
			
			if(empDeactivationTime < 0.0f)
			{
				empActive = false;
			}
		}
		
		// When the level ends or a ball dies, the whole level display is hidden; the boss fight
		// hides stars and orbs but keeps the pause button.
		if(Finish.Finished || !leftBall.alive || !rightBall.alive)
		{
			emptyStar1.renderer.enabled = false;
			emptyStar2.renderer.enabled = false;
			emptyStar3.renderer.enabled = false;
			Star1.renderer.enabled = false;
			Star2.renderer.enabled = false;
			Star3.renderer.enabled = false;
			PauseButton.renderer.enabled = false;
			OrbIcon.renderer.enabled = false;
			Orb.text = ""; // not rendering at all
		}
		else if(fightingEndboss)
		{
			emptyStar1.renderer.enabled = false;
			emptyStar2.renderer.enabled = false;
			emptyStar3.renderer.enabled = false;
			Star1.renderer.enabled = false;
			Star2.renderer.enabled = false;
			Star3.renderer.enabled = false;
			OrbIcon.renderer.enabled = false;
			Orb.text = ""; // not rendering
		}
		else if(!Finish.Finished)
		{
			// Stars follow the orb count stored for this level: under 25 none, 25 to 39 one, 40 to
			// 49 two, 50 all three. The checks run in order so the highest one reached wins.
			Orb.text = PlayerPrefs.GetInt("new" + PlayerPrefs.GetString("currentLevel") + "_Orb") + "/50";
			
			if(PlayerPrefs.GetInt("new" + PlayerPrefs.GetString("currentLevel") + "_Orb") < 25)
			{
				emptyStar1.renderer.enabled = true;
				emptyStar2.renderer.enabled = true;
				emptyStar3.renderer.enabled = true;
				Star1.renderer.enabled = false;
				Star2.renderer.enabled = false;
				Star3.renderer.enabled = false;
			}
			
			if(PlayerPrefs.GetInt("new" + PlayerPrefs.GetString("currentLevel") + "_Orb") > 24)
			{
				emptyStar1.renderer.enabled = false;
				emptyStar2.renderer.enabled = true;
				emptyStar3.renderer.enabled = true;
				Star1.renderer.enabled = true;
				Star2.renderer.enabled = false;
				Star3.renderer.enabled = false;
			}
			
			if(PlayerPrefs.GetInt("new" + PlayerPrefs.GetString("currentLevel") + "_Orb") > 39)
			{
				emptyStar1.renderer.enabled = false;
				emptyStar2.renderer.enabled = false;
				emptyStar3.renderer.enabled = true;
				Star1.renderer.enabled = true;
				Star2.renderer.enabled = true;
				Star3.renderer.enabled = false;
			}
			
			if(PlayerPrefs.GetInt("new" + PlayerPrefs.GetString("currentLevel") + "_Orb") > 49)
			{
				emptyStar1.renderer.enabled = false;
				emptyStar2.renderer.enabled = false;
				emptyStar3.renderer.enabled = false;
				Star1.renderer.enabled = true;
				Star2.renderer.enabled = true;
				Star3.renderer.enabled = true;
			}
		}
		
		// Caps the stored orb count at 50 so the counter never shows more than x/50.
		if((PlayerPrefs.GetInt("new" + PlayerPrefs.GetString("currentLevel") + "_Orb")) > 50)
		{
			PlayerPrefs.SetInt("new" + PlayerPrefs.GetString("currentLevel") + "_Orb", 50);
		}
		
		if(endscreenRestart)
		{
			// A restart from the end screen is started here through the instance; its flag is
			// cleared after RestartLevel has read it, so it runs once and skips the slowdown.
			instance.StartCoroutine("RestartLevel");
			endscreenRestart = false;
		}
		
	}
	
	private void ActivatePowerup() {
		// PHASE TWO---------------FIRE AT WILL!---------------------
		if(fightingEndboss && gunIsChargedAndReadyForAction)
		{	
			timeToActivateGun = 0;
			gunIsChargedAndReadyForAction = false;
			// sound to fire the weapon
			AudioClip clip = Resources.Load("SoundEffects/Player_beam") as AudioClip;
			audio.clip = clip;
			audio.Play();
			
			// deactivate the effect that shows you are ready to GO!
			Destroy(chargedEffect);
			
			// load the FIRE effect ready for firing
			var particle = Resources.Load("Particles/LaserFire");
			GameObject p = (GameObject)Instantiate(particle);
			Vector3 position = gun.transform.position;
			position.z += 0.6f;
			position.y += 0.10f;
			p.transform.position = position;
			// (0.5, 0, 0, 0.5) is not unit length; Unity normalizes it, giving a 90 degree turn
			// about the x axis.
			p.transform.rotation = new Quaternion(0.5f, 0f, 0f, 0.5f);
			// attach to the gun
			p.transform.parent = gun.transform;
			// destroy the Effect after 1 second of FIRING!!!
			Destroy(p, 1f);
			
			// start charging the weapon again
			StartCharging();
		}
		// PHASE ONE------THE POWERUP SEQUENCE!-----------------------------------------------
		else
		{
			if(PlayerPrefs.GetString("powerup") != string.Empty)
			{
				powerupActivated = true;
	
				string powerupToActivate = PlayerPrefs.GetString("powerup");
				string activePowerup = PlayerPrefs.GetString("activepowerup");
				
				// Restarts the EMP timer on every activation; the FixedUpdate countdown then
				// clears empActive half a second later.
				empDeactivationTime = 0.5f; //.5 seconds
				float powerTime = 0f;
				
				
				// Speed and Slow are refused while the same one is running; the other can replace
				// it and takes over the shared timer.
				if(powerupToActivate == "Speed" && activePowerup != "Speed"){
					PlayerPrefs.SetInt("Speed_Achievement_Counter", PlayerPrefs.GetInt("Speed_Achievement_Counter")+1);
					
					// SPEED-VOICELINE::
					AudioClip clip = Resources.Load("SoundEffects/Speed_up1") as AudioClip;
					audio.clip = clip;
					audio.Play();
					LoadLevel.SpeedEffect = true;
					speed = highSpeed;
					powerTime = SPEED_DURATION;
					transitionToNormalSpeed = false;
					Flickering.ActivateFlicker = true;
				}
				else if(powerupToActivate == "Slow" && activePowerup != "Slow"){
					PlayerPrefs.SetInt("Slow_Achievement_Counter", PlayerPrefs.GetInt("Slow_Achievement_Counter")+1);
					AudioClip clip = Resources.Load("SoundEffects/Speed_down") as AudioClip;
					audio.clip = clip;
					audio.Play();
					LoadLevel.SlowEffect = true;
					speed = slowSpeed;
					powerTime = SLOW_DURATION;
					transitionToNormalSpeed = false;
					Flickering.ActivateFlicker = true;
				}
				else if(powerupToActivate == "Shield"){
					PlayerPrefs.SetInt("Shield_Achievement_Counter", PlayerPrefs.GetInt("Shield_Achievement_Counter")+1);
					AudioClip clip = Resources.Load("SoundEffects/Shield_on") as AudioClip;
					audio.clip = clip;
					audio.Play();
					LoadLevel.ShieldEffect1 = true;
					
					Ball left = LoadLevel.balls.left.GetComponent<Ball>();
					left.SetShieldActivated();
					Ball right = LoadLevel.balls.right.GetComponent<Ball>();
					right.SetShieldActivated();
					
					// Shield and EMP are used up at once and never set activepowerup or the timer,
					// so the HUD shows no cooldown for them.
					PlayerPrefs.SetString("powerup", string.Empty); // SHIELD IS SPECIAL IT DOESN'T ALLOW YOU FIRING MORE THAN ONE AT A TIME
					return; // avoid sending powerup to the HUD-setting below ^_^
				}
				else if(powerupToActivate == "EMP"){
					PlayerPrefs.SetInt("EMP_Achievement_Counter", PlayerPrefs.GetInt("EMP_Achievement_Counter")+1);
					AudioClip clip = Resources.Load("SoundEffects/EMP") as AudioClip;
					audio.clip = clip;
					audio.Play();
					LoadLevel.EMPEffect = true;
					empActive = true;
					
					PlayerPrefs.SetString("powerup", string.Empty); // EMP IS SPECIAL IT DOESN'T ALLOW YOU FIRING MORE THAN ONE AT A TIME
					return; // avoid sending powerup to the HUD-setting below ^_^ too
				}
				else
				{
					// Reached when the held power-up is already running or is not a known name.
					// powerupActivated stays set.
					return; // the same powerup is already active
				}
						
				// only setting the values if it's Speed or Slow as those are not Stacking
				// in the HUD don't allow firing the powerup for some time.
				PlayerPrefs.SetString("activepowerup", powerupToActivate);	
				// The held power-up stays in prefs while it runs; DeactivatePowerup clears it only
				// if it still matches the active one.
				timeToDeactivate = powerTime;
			}
		}
	}
	
	public void HitEndboss()
	{
		// Stops the boss's running coroutines so a new hit reaction replaces the old one.
		Endboss.instance.StopAllCoroutines();
		Endboss.instance.StartCoroutine(Endboss.instance.StartHit());
	}
	
	/// <summary>
	/// Does nothing unless a power-up was started. Speed and Slow ease back to normal. Nothing
	/// shown here ever stores Shield or EMP as the active power-up.
	/// </summary>
	private void DeactivatePowerup()
	{
		if(powerupActivated)
		{
			powerupActivated = false;
			
			string activePowerup = PlayerPrefs.GetString("activepowerup");
			
			if(activePowerup == "Speed")
			{
				// change the speed as soon as activepowerup timer is over
				transitionToNormalSpeed = true;
			}
			else if(activePowerup == "Slow")
			{
				// change the speed as soon as activepowerup timer is over
				transitionToNormalSpeed = true;
			}
			else if(activePowerup == "Shield")
			{
				Ball left = LoadLevel.balls.left.GetComponent<Ball>();
				left.SetShieldDeactivated();
				Ball right = LoadLevel.balls.right.GetComponent<Ball>();
				right.SetShieldDeactivated();
			}
			else if(activePowerup == "EMP")
			{
				empActive = false;
				empDeactivationTime = EMP_DURATION;
			}
			
			PlayerPrefs.SetString("activepowerup", string.Empty);
			if(PlayerPrefs.GetString("powerup") == activePowerup)
				PlayerPrefs.SetString("powerup", string.Empty);
		}		
	}
	
	// ACTIVATE FIRING WEAPON AFTER THE CHARGING TIME.
	private void ActivateGun()
	{
		gunIsChargedAndReadyForAction = true;
		
		// plays SFX when the gun is charged
		AudioClip clip = Resources.Load("SoundEffects/05_fall_in_void") as AudioClip;
		audio.clip = clip;
		audio.Play();
		
		// show that we are ready for targeting!
		Destroy(chargedEffect);
		var particle = Resources.Load("Particles/LaserCharged");
		chargedEffect = (GameObject)Instantiate(particle);
		Vector3 position = gun.transform.position;
		position.z -= 0.3f;
		position.y -= 0.5f;
		chargedEffect.transform.position = position;
		chargedEffect.transform.rotation = new Quaternion(0.5f, 0f, 0f, 0.5f);
		// attach to the gun
		chargedEffect.transform.parent = gun.transform;
	}
	
	// TRIGGERS!
	public static InteractiveTile GetGameObjectForTriggerKey(string key)
	{
		if(!triggerTargets.ContainsKey(key))
		{
			return null;
		}
		
		return (InteractiveTile)triggerTargets[key];
	}
	
	public static TriggerTile GetTriggerForTriggerKey(string key)
	{
		if(!triggers.ContainsKey(key))
		{
			return null;
		}
		
		return (TriggerTile)triggers[key];
	}
	
	public static void AddTrigger(string key, TriggerTile trigger)
	{
		triggers.Add(key, trigger);
	}
	
	public static void AddTriggerTarget(string key, InteractiveTile triggerTarget)
	{
		triggerTargets.Add(key, triggerTarget);
	}
	
	// ---------------DIE-AND-RESTART-LEVEL---------
	public static void PlayerDied(Ball ball, string deathBy)
	{
		string level = PlayerPrefs.GetString("currentLevel");
		PauseMenu.allowPause = false;
		
		// increment the amount the player died in this attempt
		PlayerPrefs.SetInt("attemptDeaths_" + level, (PlayerPrefs.GetInt("attemptDeaths_" + level) + 1));
		
		// increment the total amount of deaths
		PlayerPrefs.SetInt("totalDeaths", (PlayerPrefs.GetInt("totalDeaths") + 1));
		
		if(PlayerPrefs.GetString("checkpoint" + PlayerPrefs.GetString("currentLevel")) == "True")
		{
			CheckpointUsed = true;
		}
		
		// dieing turns the check into temporary
		if(PlayerPrefs.GetString("tempCheckpoint" + PlayerPrefs.GetString("currentLevel")) != "True") 
		{
			PlayerPrefs.SetInt("new" + PlayerPrefs.GetString("currentLevel") + "_Orb", PlayerPrefs.GetInt("oldCheckPoint" + PlayerPrefs.GetString("currentLevel") + "_Orb"));	
		}
		
		if(PlayerPrefs.GetString("tempCheckpoint" + PlayerPrefs.GetString("currentLevel")) == "True")
		{
			PlayerPrefs.SetInt("new" + PlayerPrefs.GetString("currentLevel") + "_Orb", 0);	
		}
		
		instance.StartCoroutine("RestartLevel");
	}
	
	public void DeactivatePowerupRedirection()
	{
		DeactivatePowerup ();
	}
	
	/// <summary>
	/// Slows the game first so the death plays out, then waits one second of scaled time before
	/// resetting the time scale and loading. An end-screen restart skips the slowdown.
	/// </summary>
	public IEnumerator RestartLevel ()
	{
		if(!endscreenRestart)
		{
			transitionToZeroSpeed = true;
		}
		
		Debug.Log("RESTARTLEVEL::");
		
		if(!PauseMenu.Wait || isLoadingLevel)
		{
			yield return new WaitForSeconds(1); // the loop is slowed down by 1 seconds // time is 0.1 ingame
		}			
		
		Time.timeScale = 1;
		
		if(PlayerPrefs.GetString("tempCheckpoint" + PlayerPrefs.GetString("currentLevel")) != "True") 
		{
			PlayerPrefs.SetInt("new" + PlayerPrefs.GetString("currentLevel") + "_Orb", PlayerPrefs.GetInt("oldCheckPoint" + PlayerPrefs.GetString("currentLevel") + "_Orb"));	
		}
		
		if(PlayerPrefs.GetString("tempCheckpoint" + PlayerPrefs.GetString("currentLevel")) == "True")
		{
			PlayerPrefs.SetInt("new" + PlayerPrefs.GetString("currentLevel") + "_Orb", 0);	
		}
		
		PlayerPrefs.SetString("loadingType", "restart");
		StartCoroutine(LoadingProgress());
	}
	
	//-----------------------CHECKPOINT-------------------
	public static void Checkpoint(bool save)
	{
		string level = PlayerPrefs.GetString("currentLevel");
		// Stored as "True" or "False", the strings that PlayerDied compares against.
		PlayerPrefs.SetString("checkpoint" + level, ("" + save));
		PlayerPrefs.Save();
	}
	
	// --- 
	public void Countdown()
	{
		startCountdown = true;
		PauseMenu.allowPause = true;
		
		if(countdownTimer >= 4.0f)
		{
			countdownEnded = true;
			staticCountdownEnded = true;
			countdownNumber = string.Empty; // removes number from screen
			LoadLevel.ballTransition = false; // plays Particle Effect
			countdownTimer = 0.0f;
		}
		else if(countdownTimer >= 3.3f)
		{	
			countdownNumber = "go";
		}
		else if(countdownTimer >= 2.3f)
		{	
			countdownNumber = "1";
		}
		else if(countdownTimer >= 1.3f)
		{	
			countdownNumber = "2";
		}
		else if(countdownTimer >= 0.2f)
		{	
			countdownNumber = "3";
		}
		else if(countdownTimer == 0.0f && startCountdown && Application.loadedLevelName == "EmptyScene") // and does not activate at the first level (MainScene)
		{
			AudioClip clip = Resources.Load("SoundEffects/321GO") as AudioClip;
			audio.clip = clip;
			audio.Play();
		}		

		countdownTimer += Time.deltaTime;
	}
	
	// loading stuff
	private bool isLoadingLevel;
	public IEnumerator LoadingProgress()
	{
		Debug.Log("LOADINGPROGRESS::");
		
		// If a load is already under way this only waits 0.1 s, then loads anyway.
		if (isLoadingLevel) {
			yield return new WaitForSeconds(0.1f);
		}
		
		isLoadingLevel = true;
		
		// The pad death counts are swapped on purpose: the left ball dying counts as a right pad
		// death.
		if(Application.loadedLevelName == "EmptyScene") // only count deaths on EmptyScene -- red death is taken care of other
		{			
			Ball leftBall = LoadLevel.balls.left.GetComponent<Ball>();
			Ball rightBall = LoadLevel.balls.right.GetComponent<Ball>();
			
			if(!leftBall.alive)
			{
				PlayerPrefs.SetFloat("RightPadDeaths", PlayerPrefs.GetFloat("RightPadDeaths") + 1f);
			}
			if(!rightBall.alive)
			{
				PlayerPrefs.SetFloat("LeftPadDeaths", PlayerPrefs.GetFloat("LeftPadDeaths") + 1f);
			}
		}

		yield return StartCoroutine (LoadALevel(("EmptyScene")));
	}
	
	public IEnumerator LoadALevel (string levelName)
	{
		Debug.Log("LOADALEVEL");
		
		
		// Every restart goes through EmptyScene.
		Application.LoadLevel(levelName);
		
		isLoadingLevel = false;
		
		yield return new WaitForEndOfFrame();
	}	

	IEnumerator JustSpawned()
	{
		// Checkpoint animations stay blocked for 5 seconds after spawning, so reaching a saved
		// checkpoint does not replay them.
		yield return new WaitForSeconds(5);
		AllowCheckpointAnimation = true;
	}
	
	private void OnGUI()
	{
		// show the death screen
		if(died)
		{
			string causeOfDeath = string.Empty;
			
			Ball ballLeftPad = LoadLevel.balls.left.GetComponent<Ball>();
			
			if(!ballLeftPad.alive)
			{
				causeOfDeath = ballLeftPad.causeOfDeath;
			}
			else
			{
				Ball ballRightPad = LoadLevel.balls.right.GetComponent<Ball>();
				causeOfDeath = ballRightPad.causeOfDeath;
			}
			
			Texture2D deathImage = Resources.Load(("HUD/death/" + causeOfDeath)) as Texture2D;
			
			// The death image is drawn square at 1/1.3 of the screen height and centred;
			// cause-of-death names the texture under HUD/death.
			float imageWidth = Screen.height/1.3f; // image has same height as width
			float imageHeight = Screen.height/1.3f; // image has same height as width
			
			GUI.DrawTexture(new Rect((Screen.width/2) - (imageWidth/2), (Screen.height/2) - (imageHeight/2), imageWidth, imageHeight), deathImage);
		}
	}
	
	public void GamePausedDuringCountdown()
	{
		countdownEnded = true;
		startCountdown = false;
		countdownNumber = string.Empty; // removes number from screen
		countdownTimer = 0.0f;
		
		audio.Stop();
	}
	
	/// <summary>
	/// Resuming replays the whole countdown from zero.
	/// </summary>
	public void GameUnpaused()
	{
		countdownTimer = 0.0f;
		
		startCountdown = true;
		countdownEnded = false;
		staticCountdownEnded = false;
	}
	
	private void StartCharging() // shows the weapon charging
	{
		//instantiate a charging-effect 
		var particle = Resources.Load("Particles/LaserCharging");
		chargedEffect = (GameObject)Instantiate(particle);
		Vector3 position = gun.transform.position;
		position.z -= 1.6f;
		position.y -= 0.5f;
		chargedEffect.transform.position = position;
		chargedEffect.transform.rotation = new Quaternion(0.5f, 0f, 0f, 0.5f);
		// attach to the gun
		chargedEffect.transform.parent = gun.transform;
	}
	
	public void DestroyGun()
	{
		Destroy(gun);
		gunIsChargedAndReadyForAction = false;
		
		endbossAlive = false;
	}
	
	/// <summary>
	/// The cause of death "endboss" picks the image HUD/death/endboss on the death screen.
	/// </summary>
	public void EndbossHitPlayer(Ball player)
	{
		// evil death screen >:D
		player.TakeDamage(1, "endboss");
	}
}
