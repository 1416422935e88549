/*
 * Reports new players and play sessions to a remote JSON-RPC analytics endpoint using HTTP GET
 * requests. GetUniqueIdentifier creates and keeps a per-device id. SendNewUser registers that id
 * once, and ExtractNewUserJSON saves the returned id under the userId preference. SendNewSession
 * sends a report only after that userId exists and is not "0". The report holds the death cause,
 * both cores' state and positions, the level and the orb count. Both senders are coroutines that
 * share one static WWW field, so callers must run them with StartCoroutine.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class Analytics : MonoBehaviour {

	/// <summary>
	/// Holds the request of whichever coroutine started one most recently; each sender reads its
	/// response from here after yielding.
	/// </summary>
	private static WWW www;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// On the first call the preference is empty, so a GUID is made and its hyphens are stripped,
	/// leaving 32 hex characters, and the result is saved. Later calls return that same stored
	/// value.
	/// </summary>
	public static string GetUniqueIdentifier(){
		String uniqueIdentifier = PlayerPrefs.GetString("uniqueIdentifier");
		if(uniqueIdentifier == null || uniqueIdentifier == String.Empty){
			uniqueIdentifier = Guid.NewGuid().ToString();
			uniqueIdentifier = uniqueIdentifier.Replace("-", String.Empty);
			PlayerPrefs.SetString("uniqueIdentifier", uniqueIdentifier);
		}
		return uniqueIdentifier;
	}

	public static IEnumerator SendNewUser(){
		// A stored userId that is neither empty nor "0" means registration has already succeeded,
		// so no request is made.
		if( PlayerPrefs.GetString("userId") != null && 
			PlayerPrefs.GetString("userId") != String.Empty &&
			PlayerPrefs.GetString("userId") != "0"
			){
			//Don't send a new user create request as we already have a userId for this device
			yield break;
		}
		// The device model is URL-escaped because it can contain spaces; the identifier is only
		// hex digits.
		www = new WWW("http://analytics.example/analytics/dualsurvivor/?id=1&jsonrpc=2.0&method=newuser&params[device_id]="+GetUniqueIdentifier()+"&params[device_info]="+ Uri.EscapeDataString(SystemInfo.deviceModel));
		yield return www;
		yield return new WaitForSeconds(0.1f);
		// An empty response leaves userId unset, so the next SendNewUser call registers again.
		if(www != null && www.text != null && www.text != String.Empty)
		{
			ExtractNewUserJSON(www.text);
		}
	}
	
	public static IEnumerator SendNewSession(){
		String causeOfDeath = PlayerPrefs.GetString("lastDeath");
		
		if( PlayerPrefs.GetString("userId") != null && 
			PlayerPrefs.GetString("userId") != String.Empty &&
			PlayerPrefs.GetString("userId") != "0"
			){
			// Both balls come from LoadLevel, so this needs a loaded level with both of them
			// present.
			Ball leftBall = LoadLevel.balls.left.GetComponent<Ball> ();
			Ball rightBall = LoadLevel.balls.right.GetComponent<Ball> ();
			String currentLevel = PlayerPrefs.GetString("currentLevel");
			// For example, currentLevel "level12" becomes "12" for the level parameter.
			String currentLevelNumber = currentLevel.Replace("level", String.Empty);
			
			int deathType = 1;
			
			// Maps lastDeath to a numeric type, from finish 1 through fallingtile 8; any unknown
			// cause is also sent as 1.
			switch(causeOfDeath){
				case "finish":
					deathType = 1;
					break;
				case "fell":
					deathType = 2;
					break;
				case "shot":
					deathType = 3;
					break;
				case "blown":
					deathType = 4;
					break;
				case "dancer":
					deathType = 5;
					break;
				case "gate":
					deathType = 6;
					break;
				case "endboss":
					deathType = 7;
					break;
				case "fallingtile":
					deathType = 8;
					break;
				default:
					deathType = 1;
					break;
			}
			
			int leftAlive = leftBall.alive?1:0;
			int rightAlive = rightBall.alive?1:0;
			
			// Each position is sent as x,y,z joined by commas. The orb count comes from the key
			// new<currentLevel>_Orb, which Checkpoint also writes.
			www = new WWW("http://analytics.example/analytics/dualsurvivor/?id=1&jsonrpc=2.0&method=newsession&params[user_id]="+PlayerPrefs.GetString("userId")+"&params[death_type_id]="+deathType+"&params[left_core_alive]="+leftAlive+"&params[right_core_alive]="+rightAlive+"&params[level]="+currentLevelNumber+"&params[left_core_vector3]="+leftBall.transform.position.x+","+leftBall.transform.position.y+","+leftBall.transform.position.z+"&params[right_core_vector3]="+rightBall.transform.position.x+","+rightBall.transform.position.y+","+rightBall.transform.position.z+"&params[orbs]="+PlayerPrefs.GetInt("new"+currentLevel+"_Orb")+"&id=1");
			yield return www;
			yield return new WaitForSeconds(0.1f);
			if(www != null && www.text != null && www.text != String.Empty)
			{
				ExtractNewSessionJSON(www.text);
			}
		}
	}
	
	private static void ExtractNewUserJSON(string jsonString){
		Hashtable response = MiniJSON.JsonDecode(jsonString) as Hashtable;
		// A body that does not decode to an object, or has no result object, leaves the
		// preferences unchanged.
		Hashtable res = response != null ? (Hashtable)response["result"] : null;
		if(res != null)
		{
			PlayerPrefs.SetString("userId", res["id"].ToString());
		}
	}
	
	/// <summary>
	/// Decodes the reply and looks for a result object, but stores nothing from it.
	/// </summary>
	private static void ExtractNewSessionJSON(string jsonString){
		Hashtable response = MiniJSON.JsonDecode(jsonString) as Hashtable;
		Hashtable res = response != null ? (Hashtable)response["result"] : null;
		if(res != null)
		{
			// Success! 
		}
	}
}
