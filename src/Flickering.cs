using UnityEngine;

/// <summary>
/// Overlay that shows the active power-up and flickers faster as its time runs out.
/// </summary>
public class Flickering : MonoBehaviour {

    private float Flickerspeed = 1;
    public static bool ActivateFlicker;
    private bool Powerup;
    private bool Flicker;
    private Color flickerColor;
    private float PowerupTime;
    /// <summary>
    /// 12 is used only if the countdown starts before ActivateFlicker chooses a duration.
    /// </summary>
    private float TimeLeft = 12;
    public Texture Speed;
    public Texture Slow;
    

	// Use this for initialization
	void Start () {
        ActivateFlicker = false;
        flickerColor = renderer.material.color;
        flickerColor.a = 0;
	}
	
	// Update is called once per frame
	void Update () {

        if (PlayerPrefs.GetString("activepowerup") != string.Empty && GameplayManager.staticCountdownEnded) //start the countdown when a powerup is activated
        {
            TimeLeft -= Time.deltaTime;
        }

        if (ActivateFlicker)
        {
            Flicker = true;
            // 0.2 is the highest opacity; the flicker moves between about 0.01 and 0.19.
            flickerColor.a = 0.2f;
            if (PlayerPrefs.GetString("activepowerup") == "Speed") //Set a specific flickering image and give it a specific time for each powerup
            {
                renderer.material.mainTexture = Speed;
                TimeLeft = 5;
            }
            if (PlayerPrefs.GetString("activepowerup") == "Slow")
            {
                renderer.material.mainTexture = Slow;
                TimeLeft = 10;
            }
            PowerupTime = TimeLeft;
            ActivateFlicker = false;
        }

        // Flickering starts at half the duration, for example after 2.5 s of a 5 s Speed power-up.
        if (TimeLeft < PowerupTime / 2 && PlayerPrefs.GetString("activepowerup") != string.Empty && GameplayManager.staticCountdownEnded) //if there is half a time left it starts to flicker.
        {
            // At 2.x s left the step is 1/20 = 0.05 alpha per frame, at 1.x s and under it is 0.1.
            Flickerspeed = 1/(Mathf.Clamp(Mathf.Floor(TimeLeft), 1, Mathf.Infinity)*10); //the amount of flickering gets faster
            

            if (flickerColor.a > 0.01f && Flicker)
            {
                flickerColor.a -= Flickerspeed;
            }
            if (flickerColor.a < 0.19f && !Flicker)
            {
                flickerColor.a += Flickerspeed;
            }
            if (flickerColor.a < 0.01f)
            {
                Flicker = false;
            }

            if (flickerColor.a > 0.19f)
            {
                Flicker = true;
            }
        }
        // Applied last so it wins over the flicker.
        if (PlayerPrefs.GetString("activepowerup") == string.Empty || Finish.Finished) //when there is no powerup and the game is done, make the image invisible.
        {
            flickerColor.a = 0;
        }
        renderer.material.color = flickerColor;
	}

}
