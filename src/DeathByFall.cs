using UnityEngine;

public class DeathByFall : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Only Player contact counts as a fall; FallingTile and anything else cause nothing.
	/// </summary>
	void OnCollisionEnter(Collision other){
		if(other.gameObject.tag == "Player"){
			ToggleAction(other.gameObject.GetComponent<Ball> ());
		}else if(other.gameObject.tag == "FallingTile"){
		}
	}
	
	void ToggleAction(Ball ball){
		// Death
		ball.PlayerDied("fell");

	}
}
