/*
 * Plays this object's audio when a Player-tagged collider enters.
 */
using UnityEngine;

public class CheckpointExit : MonoBehaviour {
	
	void OnTriggerEnter (Collider col) {		
		if(col.tag == "Player"){
			audio.Play();
		}
   }
}
