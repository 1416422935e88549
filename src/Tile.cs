using UnityEngine;

/// <summary>
/// Base type of the platform tiles.
/// </summary>
public class Tile : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
