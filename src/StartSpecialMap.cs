/*
 * Downloads the special maps list as JSON when the scene starts and writes each entry's Map text
 * to a file named by its Name under the persistent data folder. It then saves the JSON and the
 * entry count to PlayerPrefs. SpecialMapData re-parses the downloaded text and
 * OfflineSpecialMapData the saved copy, both reached through the static instance set in Awake.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO; 
using System.Collections.Generic;

public class StartSpecialMap : MonoBehaviour {
	
	public static StartSpecialMap instance;

	WWW www;

	// Use this for initialization
	void Start () {

		StartCoroutine(DownloadNewMaps());

	}
	
	void Awake () {
		instance = this;
	}

	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator DownloadNewMaps(){

		// Load Special PHP
		www = new WWW("http://www.gamestudio.example/dualsurvivor/levels.php?type=special");

		yield return www;

		yield return new WaitForSeconds(.1f);

		// An empty or missing response ends here and leaves the saved list unchanged.
		if( www != null && www.text != null && www.text != string.Empty ){
			ExtractJSON(www.text);
		}
		else{
			yield break;
		}

		
	}

	void ExtractJSON(string jsonString){

		ArrayList levels = MiniJSON.JsonDecode(jsonString) as ArrayList;
		if(levels == null){
			return;
		}
		
		foreach(Hashtable item in levels) {

			// Map file download to device
			string filePath = Application.persistentDataPath + "/" + item["Name"];

			// Names that resolve outside the folder, such as "../x", are skipped.
			if(!IsInsideFolder(Application.persistentDataPath, filePath)){
				continue;
			}
			
			if(File.Exists(filePath)){

			}

			string fileWriteString = (string)item["Map"];
			
			// FileMode.Create overwrites any existing file with the same name.
			FileStream writeFS = new FileStream(filePath, FileMode.Create);
			StreamWriter writeSW = new StreamWriter(writeFS);
			writeSW.Write(fileWriteString);
			writeSW.Close();
		}
		
		PlayerPrefs.SetString("specialLevelJSON", jsonString);

		PlayerPrefs.SetInt("CurrentMenuCount", levels.Count);

		StartCoroutine(Analytics.SendNewUser());

	}

	private static bool IsInsideFolder(string baseFolder, string path){
		string fullBase = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "/" : baseFolder);
		// The trailing separator stops a sibling folder such as "data2" from passing as inside
		// "data".
		fullBase = fullBase.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
		string fullPath = Path.GetFullPath(path);
		return fullPath.StartsWith(fullBase, StringComparison.Ordinal);
	}

	private long ToUnixTime(DateTime date){
		var epoch = new DateTime(1970,1,1,0,0,0, DateTimeKind.Utc);
		// Whole seconds since 1970 UTC, rounded by Convert.ToInt64.
		return Convert.ToInt64((date - epoch).TotalSeconds);
	}

	public ArrayList SpecialMapData(){

		if( www == null ){
			return null;
		}

		return (ArrayList)MiniJSON.JsonDecode(www.text);

	}

	public ArrayList OfflineSpecialMapData(){

		string jsonString = PlayerPrefs.GetString("specialLevelJSON");

		if( jsonString == null ){
			return null;
		}

		return (ArrayList)MiniJSON.JsonDecode( jsonString );

	}
}
