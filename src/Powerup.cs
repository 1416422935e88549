/*
 * A trigger that records its powerupType string in PlayerPrefs when the player touches it. It then
 * plays a sound, spawns an effect, hides its first child and destroys itself one second later.
 */
using UnityEngine;
using System.Collections;

public class Powerup : MonoBehaviour
{
	public string powerupType;
	
	void Start ()
	{
	
	}

	void Update ()
	{
		
	}
	
	void OnTriggerEnter (Collider other)
	{
		if (other.tag == "Player")
		{
			ToggleAction(other.gameObject.GetComponent<Ball>());
		}
	}

	void ToggleAction(Ball ball)
	{
		// The single "powerup" key is overwritten, so only the last one collected is kept.
		PlayerPrefs.SetString("powerup", powerupType);
		audio.Play();
		
		Object effect = Resources.Load ("Particles/PowerupEffect");
		
		if (effect != null)
		{
			GameObject effectInstance = Instantiate(effect) as GameObject;
			effectInstance.transform.position = transform.position;
		}
		
		// Deactivating child 0 hides the visible part while this object's audio keeps playing
		// until the delayed Destroy.
		transform.GetChild(0).gameObject.SetActiveRecursively(false);
		
		StartCoroutine(DestroyWithDelay(1.0f));
	}
	
	IEnumerator DestroyWithDelay (float delay)
	{
		yield return new WaitForSeconds(delay);
		Destroy(this.gameObject);
	}
}
