/*
 * A pickup that adds one to the "stars" count and bobs up and down while waiting to be collected.
 */
using UnityEngine;

public class StarPickup : Pickup
{
	private float currentMoveDist;
	private float moveDist = 0.4f;
	private float speed = 1.0f;
	private int moveDirection = 1;
	
	private void Start()
	{
		pickupType = PickupType.pickup_star;
	}
	
	private void Update()
	{
		//Bounce
		if(currentMoveDist >= moveDist)
		{
			currentMoveDist = 0.0f;
			moveDirection *= -1;
		}
		float distThisFrame = moveDist*Time.deltaTime*speed*moveDirection;
		currentMoveDist += Mathf.Abs(distThisFrame);
		transform.Translate(new Vector3(0.0f,distThisFrame,0.0f));
	}
	
	public override void ToggleAction(Ball ball)
	{
		// The star is counted before the base class plays the effect and schedules the destroy.
		PlayerPrefs.SetInt("stars", PlayerPrefs.GetInt("stars") + 1);
		base.ToggleAction(ball);
	}
}
