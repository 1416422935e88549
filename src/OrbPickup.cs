/*
 * Counts an orb for the current level and a running total when the player touches it, at most once
 * per instance, and spins it every frame.
 */
using UnityEngine;

public class OrbPickup : Pickup
{
	private bool PickedUp;
	
	private void Start()
	{
		pickupType = PickupType.pickup_orb;
	}
	
	private void Update()
	{
		transform.Rotate (1, 1, 1);
	}
	
	public override void ToggleAction(Ball ball)
	{
		// PickedUp stops later triggers from counting the same orb again while the parent object
		// waits to be destroyed.
		if(!PickedUp)
		{
			PlayerPrefs.SetInt("new" + PlayerPrefs.GetString("currentLevel") + "_Orb",	PlayerPrefs.GetInt("new" + PlayerPrefs.GetString("currentLevel") + "_Orb") + 1);	
			PlayerPrefs.SetInt("totalOrbs",  PlayerPrefs.GetInt("totalOrbs") + 1);
			base.ToggleAction(ball);
			PickedUp = true;	
		}
	}
}
