using UnityEngine;

public class LoadingHUD : MonoBehaviour 
{
	/// <summary>
	/// Set by other scripts to show the indicator; this component only mirrors it into its renderer
	/// each frame.
	/// </summary>
	public static bool ShowLoadingHUD;

	// Use this for initialization
	void Start () 
	{
		ShowLoadingHUD = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!ShowLoadingHUD)
		{
			renderer.enabled = false;
		}
		else
		{
			renderer.enabled = true;
		}
	}		
}
