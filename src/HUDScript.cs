/*
 * Every frame, this reads saved progress from PlayerPrefs and writes per-zone totals into fifteen
 * TextMesh labels. Orbs and stars are summed over each zone's six levels, or one level for zone 5,
 * and completed levels are derived from a single counter. Nothing is cached, so the labels follow
 * stored values as soon as they change.
 */
using UnityEngine;

public class HUDScript : MonoBehaviour {
	
	/// <summary>
	/// There is one label per zone for each counter, and Update rewrites all of them every frame.
	/// </summary>
	public TextMesh z1_Orb;
	public TextMesh z2_Orb;
	public TextMesh z3_Orb;
	public TextMesh z4_Orb;
	public TextMesh z5_Orb;
	
	public TextMesh z1_Star;
	public TextMesh z2_Star;
	public TextMesh z3_Star;
	public TextMesh z4_Star;
	public TextMesh z5_Star;
	
	public TextMesh z1_Level;
	public TextMesh z2_Level;
	public TextMesh z3_Level;
	public TextMesh z4_Level;
	public TextMesh z5_Level;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		//Orb Counter
		z1_Orb.text = PlayerPrefs.GetInt("level1_Orb")+PlayerPrefs.GetInt("level2_Orb")+PlayerPrefs.GetInt("level3_Orb")+PlayerPrefs.GetInt("level4_Orb")+PlayerPrefs.GetInt("level5_Orb")+PlayerPrefs.GetInt("level6_Orb")+"/300";
		// Because + is left-associative, the six GetInt values add as integers before the string
		// is appended, and keys that were never saved read as 0. For example, 4, 5 and four zeros
		// give "9/300".
		z2_Orb.text = PlayerPrefs.GetInt("level7_Orb")+PlayerPrefs.GetInt("level8_Orb")+PlayerPrefs.GetInt("level9_Orb")+PlayerPrefs.GetInt("level10_Orb")+PlayerPrefs.GetInt("level11_Orb")+PlayerPrefs.GetInt("level12_Orb")+"/300";
		z3_Orb.text = PlayerPrefs.GetInt("level13_Orb")+PlayerPrefs.GetInt("level14_Orb")+PlayerPrefs.GetInt("level15_Orb")+PlayerPrefs.GetInt("level16_Orb")+PlayerPrefs.GetInt("level17_Orb")+PlayerPrefs.GetInt("level18_Orb")+"/300";
		z4_Orb.text = PlayerPrefs.GetInt("level19_Orb")+PlayerPrefs.GetInt("level20_Orb")+PlayerPrefs.GetInt("level21_Orb")+PlayerPrefs.GetInt("level22_Orb")+PlayerPrefs.GetInt("level23_Orb")+PlayerPrefs.GetInt("level24_Orb")+"/300";
		// Zone 5 holds a single level, so its orb and star labels each read one key.
		z5_Orb.text = PlayerPrefs.GetInt("level25_Orb")+"/25";
		
		//Star Counter
		z1_Star.text = PlayerPrefs.GetInt("level1_Star")+PlayerPrefs.GetInt("level2_Star")+PlayerPrefs.GetInt("level3_Star")+PlayerPrefs.GetInt("level4_Star")+PlayerPrefs.GetInt("level5_Star")+PlayerPrefs.GetInt("level6_Star")+"/18";
		z2_Star.text = PlayerPrefs.GetInt("level7_Star")+PlayerPrefs.GetInt("level8_Star")+PlayerPrefs.GetInt("level9_Star")+PlayerPrefs.GetInt("level10_Star")+PlayerPrefs.GetInt("level11_Star")+PlayerPrefs.GetInt("level12_Star")+"/18";
		z3_Star.text = PlayerPrefs.GetInt("level13_Star")+PlayerPrefs.GetInt("level14_Star")+PlayerPrefs.GetInt("level15_Star")+PlayerPrefs.GetInt("level16_Star")+PlayerPrefs.GetInt("level17_Star")+PlayerPrefs.GetInt("level18_Star")+"/18";
		z4_Star.text = PlayerPrefs.GetInt("level19_Star")+PlayerPrefs.GetInt("level20_Star")+PlayerPrefs.GetInt("level21_Star")+PlayerPrefs.GetInt("level22_Star")+PlayerPrefs.GetInt("level23_Star")+PlayerPrefs.GetInt("level24_Star")+"/18";
		z5_Star.text = PlayerPrefs.GetInt("level25_Star")+"/3";
		
		//Level Counter
		
		//Zone 1
		if (PlayerPrefs.GetInt("oldLevelComplete") < 7)
			z1_Level.text = PlayerPrefs.GetInt("oldLevelComplete")+"/6";
		else
			z1_Level.text = "6/6";
		
		//Zone 2
		if (PlayerPrefs.GetInt("oldLevelComplete") > 6 && PlayerPrefs.GetInt("oldLevelComplete") < 13)
			z2_Level.text = PlayerPrefs.GetInt("oldLevelComplete")-6+"/6";
		// These blocks run in zone order and later ones overwrite earlier writes, so while the
		// counter is below 7 this clears every later zone.
		if (PlayerPrefs.GetInt("oldLevelComplete") < 7)
		{
			z2_Level.text = "0/6";
			z3_Level.text = "0/6";
			z4_Level.text = "0/6";
			z5_Level.text = "0/2";
		}
		
		// A counter of 13 or more means all six zone 2 levels are counted.
		if (PlayerPrefs.GetInt("oldLevelComplete") > 12)
			z2_Level.text = "6/6";
		
		//Zone 3
		if (PlayerPrefs.GetInt("oldLevelComplete") > 12 && PlayerPrefs.GetInt("oldLevelComplete") < 19)
			z3_Level.text = PlayerPrefs.GetInt("oldLevelComplete")-12+"/6";
		if (PlayerPrefs.GetInt("oldLevelComplete") < 13)
		{
			z3_Level.text = "0/6";
			z4_Level.text = "0/6";
			z5_Level.text = "0/2";
		}
		
		if (PlayerPrefs.GetInt("oldLevelComplete") > 18)
			z3_Level.text = "6/6";
		
		//Zone 4
		if (PlayerPrefs.GetInt("oldLevelComplete") > 18 && PlayerPrefs.GetInt("oldLevelComplete") < 25)
			z4_Level.text = PlayerPrefs.GetInt("oldLevelComplete")-18+"/6";
		// For example, a counter of 20 leaves zones 1 to 3 at "6/6" and sets zone 4 to 20-18,
		// giving "2/6". Zone 5 stays "0/2" because of the block below.
		if (PlayerPrefs.GetInt("oldLevelComplete") < 19)
		{
			z4_Level.text = "0/6";
			z5_Level.text = "0/2";
		}
		
		if (PlayerPrefs.GetInt("oldLevelComplete") > 24)
			z4_Level.text = "6/6";
		
		//Zone 5
		if (PlayerPrefs.GetInt("oldLevelComplete") > 24 && PlayerPrefs.GetInt("oldLevelComplete") < 27)
			z5_Level.text = PlayerPrefs.GetInt("oldLevelComplete")-24+"/2";
		if (PlayerPrefs.GetInt("oldLevelComplete") < 25)
			z5_Level.text = "0/2";
		
		// Zone 5 has two levels, so counters of 25 and 26 show "1/2" and "2/2" above, and anything
		// higher is pinned to "2/2".
		if (PlayerPrefs.GetInt("oldLevelComplete") > 26)
			z5_Level.text = "2/2";
		
	}
	
	
}
