/*
 * These are static wrappers around GPGSUnityPlugin for signing in, opening the leaderboard and
 * submitting a score. The score is built from saved stars plus orbs from numbered levels and from
 * custom levels listed in saved JSON, and it is submitted only when signed in.
 */
using UnityEngine;
using System.Collections;

public class Leaderboard : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	public static void ShowLeaderboard () {
		if (GPGSUnityPlugin.IsSignedIn()) {
		GPGSUnityPlugin.ShowLeaderboard(GPGSUnityPlugin.leaderboardId);
		} 
		else {
			GPGSUnityPlugin.StartPlay(true);
			Authenticate ();
			if (!GPGSUnityPlugin.IsSignedIn()) {
			GPGSUnityPlugin.BeginUserInitiatedSignIn();
			}
		}
	}
	
	public static void Authenticate () {
		GPGSUnityPlugin.StartConnections ();
	}
	
	public static void SendTotalScore () {
		int stars = PlayerPrefs.GetInt ("Total_Stars");
		int starPoints = 10;
		int orbs = 0;
		
		// Add orbs from standard levels
		for (int i = 0; i < 26; i ++) {
			// The loop reads keys level0_Orb through level25_Orb, and unset keys add 0.
			orbs += PlayerPrefs.GetInt ("level" + i + "_Orb");
			
		}
		
		// Add orbs from custom levels
		ArrayList maps = SpecialLevelMapData ();
		
		for (int i = 0; maps != null && i < maps.Count; i ++) {
			Hashtable currentLevel = (Hashtable)maps[i];
			// Concatenating with an empty string turns the Name entry into text before ".txt" is
			// stripped to form the key prefix.
			string mapName = string.Empty + currentLevel ["Name"];
			mapName = mapName.Replace(".txt", string.Empty);
			orbs += PlayerPrefs.GetInt (mapName + "_Orb");
		}
		
		// Each star is worth 10 points, so 12 stars and 150 orbs give 270.
		int score = stars * starPoints + orbs;
		
		if (GPGSUnityPlugin.IsSignedIn()) {
			GPGSUnityPlugin.SubmitScore (
				GPGSUnityPlugin.leaderboardId,
				score);
		}
	}
	
	public static ArrayList SpecialLevelMapData(){
		
		string specialLevelJSON = PlayerPrefs.GetString("specialLevelJSON");
		if(specialLevelJSON == null) return null;
		return (ArrayList)MiniJSON.JsonDecode(specialLevelJSON);
		
	}
}
