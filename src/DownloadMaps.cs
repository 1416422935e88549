/*
 * Downloads level files at start and writes them into the project's Resources folder. The reply is
 * a JSON array of objects with Name, Timestamp and Map fields. Each entry is written unless a
 * local file already exists whose write time is at or after the entry's timestamp.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;
public class DownloadMaps : MonoBehaviour {
	
	private WWW www;
	// Use this for initialization
	void Start () {
		StartCoroutine(DownloadNewMaps());
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	IEnumerator DownloadNewMaps(){
		www = new WWW("http://levels.example/dualsurvivor/levels.php?timestamp=");
		yield return www;
		yield return new WaitForSeconds(0.1f);
		if(www != null && www.text != null && www.text != String.Empty)
		{
			ExtractJSON(www.text);
		}
	}

	private void ExtractJSON(string jsonString){
		var maps = MiniJSON.JsonDecode(jsonString) as System.Collections.ArrayList; 
		if (maps == null) {
			return;
		}
		foreach (System.Collections.Hashtable map in maps) {
			string baseDir = Path.GetFullPath(Application.dataPath + "/Resources");
			if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString())) {
				baseDir += Path.DirectorySeparatorChar;
			}
			string path = Path.GetFullPath(Application.dataPath + "/Resources/"+map["Name"]);
			// Both paths are fully resolved, and any Name whose path falls outside Resources, such
			// as one using .., is skipped.
			if (!path.StartsWith(baseDir, StringComparison.Ordinal)) {
				continue;
			}

			if(File.Exists(path)){
				System.DateTime time = File.GetLastWriteTimeUtc(path);
				String timestampNET = ""+map["Timestamp"];
				// long.Parse throws on a missing or non-numeric Timestamp, which ends processing
				// of the remaining entries.
				long timestampLong = long.Parse(timestampNET);
				if (ToUnixTime(time) >= timestampLong){ // If file already exists and is either newer or the same age, don't dowload again
					continue;
				}
			}
			String stringMap = (string)map["Map"];
			// FileMode.Create replaces any existing file of that name.
			FileStream stream = new FileStream(path, FileMode.Create);
			StreamWriter writer = new StreamWriter(stream);
			writer.Write(stringMap);
			writer.Close();
		}
	}
	
	private long ToUnixTime (DateTime date) {
      DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
      // Returns whole seconds since the Unix epoch, rounded, so that they can be compared with the
      // server timestamps; one minute after the epoch gives 60.
      return Convert.ToInt64((date - epoch).TotalSeconds);
    }
}
