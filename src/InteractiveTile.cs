using UnityEngine;

/// <summary>
/// Base for tiles that switches can toggle.
/// </summary>
public class InteractiveTile : Tile {
	public bool interactionToggled = false;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Each call flips the state, so two triggers in a row cancel out.
	/// </summary>
	public void ToggleAction () {
		interactionToggled = !interactionToggled;
	}
}
