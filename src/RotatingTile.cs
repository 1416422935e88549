/*
 * Swings a switched tile back and forth about its y axis, pausing waitingTime seconds after each
 * swing and playing its sound when a pause ends. Any x and z rotation keeps turning the same way.
 * A switch effect spawns once on the first switched frame.
 */
using UnityEngine;

public class RotatingTile : InteractiveTile {
	public float rotationX;
	public float rotationY;
	public float rotationZ;
	public float totalRotationY;
	
	private float speed = 0.4f;
	private bool waiting = false;
	private float waited = 0;
	public float waitingTime = 2.0f;

	private bool EffectUsed = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (interactionToggled) {

			if(!EffectUsed) {
				
				Object clone = Resources.Load("Particles/SwitchEffect");
				
				if(clone != null) {
					
					GameObject thisClone = (GameObject)Instantiate(clone);
					thisClone.transform.position = new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z);
					
					EffectUsed = true;
					
				}
			}

			if (waiting) {
				
				
				waited += Time.deltaTime;
				if (waited >= waitingTime) {
					audio.Play();
					waiting= false;
					waited = 0;
				}
			} 
			
			else {
				
				totalRotationY += rotationY * Time.deltaTime * speed;

				// With rotationY 90 and speed 0.4, the total grows by 36 per second and reaches 90
				// after 2.5 seconds; that frame turns at half speed, reverses direction, resets
				// the total and starts the pause.
				if (rotationY > 0 && totalRotationY >= rotationY || rotationY > 0 && totalRotationY <= 0 || rotationY < 0 && totalRotationY <= rotationY) {
					transform.Rotate(new Vector3(rotationX * Time.deltaTime * speed, rotationY * Time.deltaTime * (speed/2), rotationZ * Time.deltaTime * speed));
					rotationY *= -1;						
					totalRotationY = 0f;
					waiting = true;
				} else {
					transform.Rotate(new Vector3(rotationX * Time.deltaTime * speed, rotationY * Time.deltaTime * speed, rotationZ * Time.deltaTime * speed));
				}
				
			}
		}
	}
}
