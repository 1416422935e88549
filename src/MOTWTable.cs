/*
 * Builds the map-of-the-week table. Start loads a row prefab and launches a coroutine that polls
 * StartSpecialMap for map data. Once data arrives, PopulateTable creates one row per entry, fills
 * its text from the map file name and saved progress, and stacks the rows downward. The map count
 * and the new-maps info flag are published through static fields.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MOTWTable : MonoBehaviour 
{	
	public static float size = 2;
	private GameObject tableRow;
	private Vector3 newPos;
	public static int mapCount;
	public static bool MOTWInfo;
	public static bool InfoPlayed;
	List<GameObject> rows = new List<GameObject>();
	
	ArrayList mapData;
	
	float startY = -1.2f;
	
	void Start()
	{	
		MOTWInfo = false;
		InfoPlayed = false;
		
		// InfoPlayed was just reset, so the flag depends only on whether CurrentMenuCount exceeds
		// PreviousMenuCount; Menu shows the same difference as its new-maps badge.
		if(PlayerPrefs.GetInt("CurrentMenuCount") > PlayerPrefs.GetInt("PreviousMenuCount") && !InfoPlayed)
			MOTWInfo = true;
			
		tableRow = Resources.Load("MapOfTheWeek/MOTWTableRow") as GameObject;		
		StartCoroutine(ProcessMapData());			
	}		
	
	IEnumerator ProcessMapData()
	{
		yield return new WaitForSeconds(2);
		mapData = StartSpecialMap.instance.SpecialMapData();
		int counter = 0;
		// Polls every 2 seconds until the list is non-empty. On the sixth retry, about 14 seconds
		// in, it tries the offline data once; if that is empty too, polling carries on with online
		// data.
		while(mapData == null || mapData.Count == 0)
		{			
			yield return new WaitForSeconds(2);
			mapData = StartSpecialMap.instance.SpecialMapData();
			
			counter++;
			if(counter == 6) //Show cached data as a fallback
			{
				mapData = StartSpecialMap.instance.OfflineSpecialMapData();
			}
		}
		mapCount = mapData.Count;		
		PopulateTable();
	}		
	
	void PopulateTable()
	{	
		for(int i =0; i < mapData.Count; i++)
		{			
			GameObject row = Instantiate(tableRow) as GameObject;	
			TextMesh creatorText = row.transform.FindChild("Creator").gameObject.GetComponent<TextMesh>();
			TextMesh weekText = row.transform.FindChild("Week").gameObject.GetComponent<TextMesh>();
			TextMesh nameText = row.transform.FindChild("MapName").gameObject.GetComponent<TextMesh>();	
			TextMesh difficultyText = row.transform.FindChild("Difficulty").gameObject.GetComponent<TextMesh>();		
			TextMesh orbText = row.transform.FindChild("Orbs").gameObject.GetComponent<TextMesh>();		
			TextMesh starText = row.transform.FindChild("Stars").gameObject.GetComponent<TextMesh>();		
			
			MOTWTableRow playRow = row.transform.FindChild("Play").gameObject.GetComponent<MOTWTableRow>();		
			MOTWTableRow checkpointRow = row.transform.FindChild("Checkpoint").gameObject.GetComponent<MOTWTableRow>();		
			
			Hashtable hash= (Hashtable) mapData[i];						
			// Name is split on underscores into week, map name, creator and difficulty, so
			// A_B_C_D.txt shows A, B, C and D. Any missing part leaves the prefab's text
			// unchanged.
			string fileName = "" + hash["Name"];
			string[] array = fileName.Split('_');
			
			string mapName = "" + hash["Name"];
			mapName = mapName.Replace(".txt","");	
			playRow.mapName = mapName;																					
					
			int orbCount = PlayerPrefs.GetInt(mapName + "_Orb");
			orbText.text = orbCount + "/50";
			// Stars come from the saved orb count: 45 orbs shows 45/50 and 2/3, and a count from
			// 30 to 39 gives 1/3.
			if(orbCount >= 50)				
				starText.text = 3 + "/3";
			else if(orbCount >= 40)			
				starText.text = 2 + "/3";
			else if(orbCount >= 30)			
				starText.text = 1 + "/3";	
			else 
				starText.text = 0 + "/3";	
			
			
			
			if(array.Length > 0)			
				weekText.text = array[0].ToUpper();				
			if(array.Length > 1)			
				nameText.text = array[1].ToUpper();				
			if(array.Length > 2)			
				creatorText.text = array[2].ToUpper();				
			if(array.Length > 3)			
				difficultyText.text = array[3].Replace(".txt","").ToUpper();
				
			
			// The checkpoint button is kept only when a checkpoint is saved for this map.
			// MOTWTableRow.StartLevel rewrites this key on every start, so a plain Play start
			// removes the button on the next build.
			if( PlayerPrefs.GetString("checkpoint" + mapName) == "True")
			{				
				checkpointRow.mapName = mapName;						
			}
			else
			{								
				Destroy(checkpointRow.gameObject);		
			}
			
			// newPos keeps x and z at 0. With size 2, row 2 lands at y = -1.2 - 4 = -5.2.
			newPos.y = startY - (i * size);
			row.transform.position = newPos;
			rows.Add(row);
		}			
	}
}
