/*
 * Tilts the object away from its starting rotation by the device's accelerometer, starting three
 * seconds after Start; each physics step eases the rotation 20 percent toward the target.
 */
using UnityEngine;
using System.Collections;

public class TiltRotation : MonoBehaviour {

	private Quaternion rotation;

	private float TiltSpeed = 0.5f;
	
	private float maxRotation = 10f; 
	
	private float rotationMultiplier = 2.5f; 
	
	private bool allowedToRotate;

	void Start () {

		rotation = transform.rotation;
		
		StartCoroutine(AllowRotate());
		
	}
	
	void Update () {

	}
	
	void FixedUpdate() {
		
		if(allowedToRotate){
		
			// With acceleration.x 0.4 and a 0.02 step, the tilt is 0.4 times 2.5 times 0.02 times
			// 0.5, or 0.01, added to the quaternion's x component.
			float horizontalTilt = Input.acceleration.x * rotationMultiplier;
			horizontalTilt *= Time.deltaTime;
			horizontalTilt *= TiltSpeed;
			horizontalTilt = Mathf.Clamp(horizontalTilt, -maxRotation, maxRotation);
			
			float verticalTilt = Input.acceleration.y * rotationMultiplier;
			verticalTilt *= Time.deltaTime;
			verticalTilt *= TiltSpeed;
			verticalTilt = Mathf.Clamp(verticalTilt, -maxRotation, maxRotation);
			
			Quaternion target = rotation;
			target.x += horizontalTilt * -1;
			target.y += verticalTilt * -1;
			
			transform.rotation = Quaternion.Lerp (transform.rotation, target, 0.2f);
		
		}
	}
	
	IEnumerator AllowRotate(){
	
		yield return new WaitForSeconds(3.0f);
		
		allowedToRotate = true;
	
	}
	
}
