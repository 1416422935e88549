/*
 * Starts a map-of-the-week level when this object's own Play or Checkpoint collider is clicked. It
 * stores the launch settings in PlayerPrefs and then hands off to GameplayManager's loading
 * coroutine.
 */
using UnityEngine;

public class MOTWTableRow : MonoBehaviour 
{
	public string mapName;
	/// <summary>
	/// Set once a level starts, so any later click on this row is ignored.
	/// </summary>
	bool startLoading;
	public TextMesh orbTextMesh;
	public TextMesh starTextMesh;
	public GameObject checkpoint;
	
	// Use this for initialization
	void Start () 
	{		
		
	}
	
	// Update is called once per frame
	void Update () 
	{		
				
		//Click ok
		if(!startLoading)
		{
			if(Input.GetMouseButtonUp(0))
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				
				if (Physics.Raycast(ray, out hit, 10000000)) 
				{
					if(hit.collider.gameObject == this.gameObject)
					{						
						
						if(hit.collider.gameObject.name == "Play")
						{								
							// Clicks are accepted only when the pointer is between 50 and 400
							// pixels up the screen, with both limits excluded.
							if(Input.mousePosition.y < 400)
							{							
								if(Input.mousePosition.y > 50)
								{
									StartLevel(false);	
								}
								
							}	
						}
						if(hit.collider.gameObject.name == "Checkpoint")
						{								
							if(Input.mousePosition.y < 400)
							{							
								if(Input.mousePosition.y > 50)
								{
									StartLevel(true);
								}
								
							}	
						}
					}
				}
			}
		}
	}
	void StartLevel(bool checkpoint)
	{
		// An empty mapName starts nothing. The Checkpoint button gets a name only when a
		// checkpoint was saved.
		if(mapName.Length > 0)
		{		
			LoadingHUD.ShowLoadingHUD = true;
			startLoading = true;			
			PlayerPrefs.SetString("currentLevel" , mapName);
			PlayerPrefs.SetString("loadingType", "start");	
			PlayerPrefs.SetInt("attemptDeaths", 0);
			string checkpointString = checkpoint ? "True" : "False";
			PlayerPrefs.SetString("checkpoint" + mapName, checkpointString);
			// A checkpoint start carries over the orb count saved at the checkpoint, and a normal
			// start resets it to 0.
			PlayerPrefs.SetInt("new" + mapName + "_Orb", checkpoint ? PlayerPrefs.GetInt("oldCheckPoint" + mapName + "_Orb") : 0);
			
			if(checkpoint)
			{
				PlayerPrefs.SetString("tempCheckpointlevel" + mapName , "True");
			}			
			
			PlayerPrefs.Save();	
			StartCoroutine(GameplayManager.instance.LoadingProgress());		
			
		}
	}
}
