/*
 * The base class for collectible objects. When the player's collider enters the trigger, it plays
 * a sound, spawns a particle effect, hides the object and destroys its parent shortly after.
 * Subclasses override ToggleAction to record the pickup, then call this version.
 */
using UnityEngine;
using System.Collections;

public class Pickup : MonoBehaviour
{
	public enum PickupType
	{
		pickup_orb,
		pickup_star,
	}
	
	public PickupType pickupType = PickupType.pickup_orb;

	void Start ()
	{
	}

	void Update ()
	{
	}
	
	void OnTriggerEnter (Collider other)
	{
		// Only colliders tagged "Player" count, and the Ball component on them is passed on.
		if (other.tag == "Player")
		{
			ToggleAction(other.gameObject.GetComponent<Ball>());
		}
	}
	
	public virtual void ToggleAction(Ball ball)
	{
		
		this.audio.Play();
		
		Object effect = Resources.Load ("Particles/" + (pickupType == PickupType.pickup_orb ? "Orb" : "Orb") + "Effect");
		
		// If the resource fails to load, the effect is skipped and the pickup still completes.
		if (effect != null)
		{
			GameObject effectInstance = Instantiate(effect) as GameObject;
			effectInstance.transform.position = transform.position;
		}
		
		// Only the renderer is hidden at once, so the audio keeps playing during the 0.5 second
		// delay.
		renderer.enabled = false;
		
		StartCoroutine(DestroyWithDelay(0.5f));
	}

	IEnumerator DestroyWithDelay (float delay)
	{
		yield return new WaitForSeconds(delay);
		// The parent is destroyed, which takes this object with it.
		Destroy(transform.parent.gameObject);
	}
}
