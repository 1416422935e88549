/*
 * Fills the statistics page from PlayerPrefs. Start first finds the most played level and stores
 * it as a string, then copies the saved counters into child TextMeshes found by name. Update
 * refreshes the total play time every frame.
 */
using UnityEngine;

public class MenuHUD : MonoBehaviour 
{
	private TextMesh TimePlayed;
	private TextMesh Achievements;
	int highest = 0;
	public int[] arrayOfInts;
	public string[] arrayOfStrings;
	private string highestString;
	/// <summary>
	/// Levels are numbered 1 to 26, so index 0 is left unused.
	/// </summary>
	int lengthOfArray = 26+1; /* Levels, first index is zero */
	

	// Use this for initialization
	void Start () 
	{
		// Must run before MostPlayed is filled, because it writes the highestString key that is
		// read below.
		LevelArray();
		
		TimePlayed = transform.FindChild("TimePlayed").gameObject.GetComponent<TextMesh>();
		Achievements = transform.FindChild("Achievements").gameObject.GetComponent<TextMesh>();
		
		TextMesh Orbs = transform.FindChild("Orbs").gameObject.GetComponent<TextMesh>();
		TextMesh MostPlayed = transform.FindChild("MostPlayed").gameObject.GetComponent<TextMesh>();

			TextMesh SlowUsed = transform.FindChild("SlowUsed").gameObject.GetComponent<TextMesh>();
			TextMesh EMPUsed = transform.FindChild("EMPUsed").gameObject.GetComponent<TextMesh>();
			
			TextMesh SpeedUsed = transform.FindChild("SpeedUsed").gameObject.GetComponent<TextMesh>();
			TextMesh ShieldUsed = transform.FindChild("ShieldUsed").gameObject.GetComponent<TextMesh>();
		
			TextMesh Deaths = transform.FindChild("Deaths").gameObject.GetComponent<TextMesh>();
			TextMesh LeftDead = transform.FindChild("LeftDead").gameObject.GetComponent<TextMesh>();
			TextMesh RightDead = transform.FindChild("RightDead").gameObject.GetComponent<TextMesh>();
				
		Achievements.text = ""+PlayerPrefs.GetInt("Total_Achievement_Counter");
		Orbs.text = ""+PlayerPrefs.GetInt("totalOrbs");
		
		MostPlayed.text = PlayerPrefs.GetString("highestString");
		
		SlowUsed.text = ""+PlayerPrefs.GetInt("Slow_Achievement_Counter");
		EMPUsed.text = ""+PlayerPrefs.GetInt("EMP_Achievement_Counter");
		
		SpeedUsed.text = ""+PlayerPrefs.GetInt("Speed_Achievement_Counter");
		ShieldUsed.text = ""+PlayerPrefs.GetInt("Shield_Achievement_Counter");
		
		Deaths.text = ""+PlayerPrefs.GetInt("totalDeaths");
		
		if(PlayerPrefs.GetFloat("LeftPadDeaths") > 0 || PlayerPrefs.GetFloat("RightPadDeaths") > 0)
		{
			// Each pad's share of all pad deaths is rounded separately: 1 and 2 deaths give 33%
			// and 67%. The guard keeps both sides at 0% when there are no pad deaths, avoiding a
			// division by zero.
			LeftDead.text = "" + Mathf.RoundToInt( PlayerPrefs.GetFloat("LeftPadDeaths") / (PlayerPrefs.GetFloat("LeftPadDeaths") + PlayerPrefs.GetFloat("RightPadDeaths"))  *100) + "%";
			RightDead.text = "" + Mathf.RoundToInt( PlayerPrefs.GetFloat("RightPadDeaths") / (PlayerPrefs.GetFloat("LeftPadDeaths") + PlayerPrefs.GetFloat("RightPadDeaths"))  *100) + "%";
		}
		else
		{
			LeftDead.text = "0%";
			RightDead.text = "0%";
		}
	}
	
	// Update is called once per frame
	void Update () 
	{		
		// Seconds is a float and the 00 format rounds it, so 1 hour, 5 minutes and 7.6 seconds
		// shows 01:05:08.
		TimePlayed.text = string.Format("{0:00}:{1:00}:{2:00}",
		PlayerPrefs.GetInt("TotalHoursPlayed"),
		PlayerPrefs.GetInt("TotalMinutesPlayed"),				
		PlayerPrefs.GetFloat("TotalSecondsPlayed"));
		
	}
	
	void LevelArray()
	{
		arrayOfInts = new int[lengthOfArray];
		// Only a count above the running highest rewrites highestString, so a tie keeps the lower
		// level. If every count is 0, the string saved earlier is shown unchanged. Counts of 5 for
		// level 3 and 9 for level 7 give Level 7 (9).
		for(int i = 1; i < lengthOfArray; i++)
		{
			arrayOfInts[i] = PlayerPrefs.GetInt("timeslevel" + i + "played");
			if(arrayOfInts[i] > highest)
			{
				highest = arrayOfInts[i];
				PlayerPrefs.SetString("highestString", "Level "+i + " (" + highest + ")");					
			}
		}
	}
}
