using UnityEngine;

public class Handle : MonoBehaviour {
	Quaternion handleRotation;
	Vector3 lastPosition;
	Vector3 currentPosition;
	
	float angleMultiplier = 2f; // you can increase to rotate more, or decrease to rotate less
	float maxRotation = 90f;

	// Use this for initialization
	void Start () {
	// The stored rotation keeps its y, z and w parts, and each step overwrites only x.
	handleRotation = transform.rotation; // hold current rotation
	lastPosition = transform.position;
	currentPosition = transform.position;
	}
	
	void FixedUpdate () 
	{
	currentPosition = transform.position; // current position to find our distance from last position

	
	// Only horizontal travel along x is measured, so vertical or depth motion never swings the
	// handle.
	lastPosition.y = 0;
	lastPosition.z = 0;
	
	
	currentPosition.y = 0;
	currentPosition.z = 0;
		
	// the next condition is because of handle rotation, if we pull to one side, it will reverse if we pull it from different angle
	bool negative = currentPosition.x < lastPosition.x;
	
	// Distance is a magnitude and so never negative. The sign is taken from the negative flag
	// instead.
	float distance = (currentPosition - lastPosition).magnitude; // this is actually distance between last position and current position.
	
	//this is the main part, here we clamp our rotation angle, so that it doesnt spin too much
		
	float angle = Mathf.Clamp(distance*angleMultiplier, -maxRotation, maxRotation); 
	if(negative)
	{
	angle *= -1;
	}
    // The clamped angle goes straight into the quaternion's x component and is not converted from
    // degrees.
    handleRotation.x = angle;
	// Moving 20% of the way toward the target each physics step makes the swing ease in.
	transform.rotation = Quaternion.Lerp(transform.rotation, handleRotation, 0.2f);
	

	// Saving this after the rotation means the next step measures movement made since this one.
	lastPosition = transform.position; // Save the lastPosition after all the calculations are done.
	
	}
}
