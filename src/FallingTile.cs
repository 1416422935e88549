/*
 * When a collider tagged Player enters the trigger, the tile plays its sound, waits mDelay
 * seconds, then shrinks and drops under physics.
 */
using UnityEngine;
using System.Collections;

public class FallingTile : InteractiveTile {

	public float mDelay;

	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter(Collider other){
		  
		if(other.tag=="Player"){

			StartCoroutine(ToggleFall());

		}
	}

	IEnumerator ToggleFall() {
		audio.Play();
		yield return new WaitForSeconds(mDelay);
		transform.localScale = new Vector3(0.8f,1,0.8f);
		// Turning kinematic off hands the tile to physics, and the small downward force starts the
		// fall.
		rigidbody.isKinematic = false;
		rigidbody.AddForce(0,-1,0);
		Destroy(transform.GetChild(0).gameObject.collider);
	}

	      
}
