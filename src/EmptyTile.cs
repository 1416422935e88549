using UnityEngine;

/// <summary>
/// Placeholder tile with no behaviour.
/// </summary>
public class EmptyTile : MonoBehaviour {

	// Use this for initialization
	void Start () {

	    
	}
	
	// Update is called once per frame
	void Update () {

		
	}

}
