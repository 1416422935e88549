/*
 * Each frame this shows which powerup the player holds and how much time it has left, reading the
 * powerup name from PlayerPrefs and the timers from GameplayManager. In the endboss fight the name
 * is forced to "Laser", and the gradient shows the gun's charge instead. The icons and gradients
 * are found by name once in Start, while the current pair is looked up again every frame. Blocks
 * later in Update overrule earlier ones, so their order decides what ends up visible.
 */
using UnityEngine;

public class HUD : MonoBehaviour {
    /// <summary>
    /// These durations mirror the values GameplayManager counts down from, so the ratio of time
    /// left to full time starts at 1.
    /// </summary>
    private const float SPEED_DURATION = 5.0f;
    private const float SLOW_DURATION = 10.0f;
    private const float EMP_DURATION = 1.0f;
    private const float GUN_ACTIVATION_DURATION = 25.0f;
	
	private string powerup;
	
	private float totalTime;
	
	private GameObject EMPIcon;
	private GameObject LaserIcon;
	private GameObject ShieldIcon;
	private GameObject SlowIcon;
	private GameObject SpeedIcon;
	
	private GameObject GradientHolder;
	
	private GameObject EMPGradient;
	private GameObject LaserGradient;
	private GameObject ShieldGradient;
	private GameObject SlowGradient;
	private GameObject SpeedGradient;

	void Start () {
		EMPIcon = GameObject.Find("Icon_Emp");
		LaserIcon = GameObject.Find("Icon_Laser");
		ShieldIcon = GameObject.Find("Icon_Shield");
		SlowIcon = GameObject.Find("Icon_Slow");
		SpeedIcon = GameObject.Find("Icon_Speed");
		
		GradientHolder = GameObject.Find("Gradient_Holder");
		
		EMPGradient = GameObject.Find("Gradient_Emp"); 
		ShieldGradient = GameObject.Find ("Gradient_Shield");
		SlowGradient = GameObject.Find ("Gradient_Slow"); 
		SpeedGradient = GameObject.Find("Gradient_Speed"); 
		LaserGradient = GameObject.Find("Gradient_Laser"); 
	}
	
	void Update () {
		powerup = PlayerPrefs.GetString("powerup");
		
		if(GameplayManager.instance.fightingEndboss)
		{
			powerup = "Laser";
		}
		
		// GameObject.Find returns null when no object has the built name, so both results may be
		// null.
		GameObject powerupIcon = GameObject.Find("Icon_" + powerup);
		GameObject powerupGradient = GameObject.Find("Gradient_" + powerup);
		
		// this is the first one, and it will be overruled by below ones
		// if no powerup is in possesion of player
		if(powerup.Length > 1) // a powerup is held
		{
			EMPIcon.renderer.enabled = false;
			LaserIcon.renderer.enabled = false;
			ShieldIcon.renderer.enabled = false;
			SlowIcon.renderer.enabled = false;
			SpeedIcon.renderer.enabled = false;
			
			GradientHolder.renderer.enabled = true;
			
			EMPGradient.renderer.enabled = false; 
			ShieldGradient.renderer.enabled = false;
			SlowGradient.renderer.enabled = false; 
			SpeedGradient.renderer.enabled = false;
			LaserGradient.renderer.enabled = false; 
			
			// THIS ONE IS THE POWERUP ONE WE ARE CURRENTLY HOLDING
			if(powerupIcon != null)
				powerupIcon.renderer.enabled = true;
		}
		
		// this section is base active!
		if(powerup.Length < 1 || Finish.Finished || PauseMenu.pauseMenuMid)
		{
			// deactivate all powerups if there is no powerup active/collected
			EMPIcon.renderer.enabled = false;
			LaserIcon.renderer.enabled = false;
			ShieldIcon.renderer.enabled = false;
			SlowIcon.renderer.enabled = false;
			SpeedIcon.renderer.enabled = false;
			
			GradientHolder.renderer.enabled = false;
			
			EMPGradient.renderer.enabled = false; 
			ShieldGradient.renderer.enabled = false;
			SlowGradient.renderer.enabled = false; 
			SpeedGradient.renderer.enabled = false;
			LaserGradient.renderer.enabled = false; 
		}
		
		// this is the gradient that shows the powerups ingame cooldown
		if(GameplayManager.timeToDeactivate > 0.0f && !Finish.Finished && !PauseMenu.pauseMenuMid) // normal powerup countdown
		{ 
			if(PlayerPrefs.GetString("activepowerup") == "Speed")
			{
				totalTime = SPEED_DURATION;
			}
			
			if(PlayerPrefs.GetString("activepowerup") == "Slow")
			{
				totalTime = SLOW_DURATION;
			}
			
			// totalTime keeps its last value between frames, so no gradient is drawn until a Speed
			// or Slow activation has set it.
			if(totalTime > 0.0f) // totalTime is not set if it is 0.0f
			{
				// With Slow active and 4 s left, this gives 4 / 10 = 0.4, and the gradient's x
				// scale becomes 0.004.
				float timerValue = GameplayManager.timeToDeactivate/totalTime;	
				
				if(powerupGradient) // when you don't have actived powerup this will be null
				{
					powerupGradient.renderer.enabled = true;
					Vector3 pos = powerupGradient.transform.localScale;
					pos.x = ((timerValue)/100);
					powerupGradient.transform.localScale = pos;
				}
			}
		}
		
		// FIGHTING WEAPON BOSS: always show LaserGradient for Cooldown-TIMER 
		if(GameplayManager.instance.endbossAlive && GameplayManager.instance.fightingEndboss && (!PauseMenu.pauseMenuMid) && (Application.loadedLevelName == "MainScene" || Application.loadedLevelName == "EmptyScene"))
		{
			powerupIcon.renderer.enabled = true;
			GradientHolder.renderer.enabled = true;
			powerupGradient.renderer.enabled = true;
			
			if((GameplayManager.instance.timeToActivateGun > 0.0f) && GameplayManager.instance.countdownEnded)
			{
				float cooldown = GameplayManager.instance.timeToActivateGun / GUN_ACTIVATION_DURATION;
				Vector3 pos = powerupGradient.transform.localScale;
				pos.x = ((cooldown)/100);
				powerupGradient.transform.localScale = pos;
			}
		}
		else if(GameplayManager.instance.endbossAlive && GameplayManager.instance.fightingEndboss)
		{
			powerupIcon.renderer.enabled = false;
			powerupGradient.renderer.enabled = false;
			GradientHolder.renderer.enabled = false;
		}
	}
	
	
	void OnGUI() {
		// Loads the texture named by the current countdown text and centres it on screen, only
		// while time is running.
		if(GameplayManager.instance.countdownNumber.Length > 0 && Time.timeScale > 0)
		{
			Texture2D image = Resources.Load(("HUD/321/" + GameplayManager.instance.countdownNumber)) as Texture2D;
			GUI.Label(new Rect((Screen.width/2) - (image.width/2), (Screen.height/2) - (image.height/2), image.width, image.height), image);
		}
	}
}
