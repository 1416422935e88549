/*
 * Drives a decorative object. After delayMovementTime it eases toward destination, and it spins at
 * fixed per-axis rates every frame. Every actionInterval seconds it spawns actionParticles. It can
 * also spawn particles and destroy itself on a collision, or after selfDestroyDelay.
 */
using UnityEngine;
using System.Collections;

public class BackgroundAnimation : MonoBehaviour {
	public bool destroyOnCollision;
	public GameObject collisionParticles;
	public float destroyDelay;
	public bool canSelfDestroy;
	public float selfDestroyDelay = 10;
	
	public Transform destination;
	public float moveSpeed = 10;
	public float delayMovementTime;
	private bool moveToDestination;
	private float journeyLength;

	public float rotationSpeedX;
	public float rotationSpeedY;
	public float rotationSpeedZ;
	
	public float actionInterval;
	public GameObject actionParticles;
	public bool actionIsOneShot;

	// Use this for initialization
	void Start () {
		StartCoroutine(StartMovingAfterDelay());
		StartCoroutine(Action());
		
		if(canSelfDestroy){
			Destroy(gameObject,selfDestroyDelay);
		}
	}
	
	// Update is called once per frame
	void LateUpdate () {
		if(moveToDestination && destination != null){
			journeyLength = Vector3.Distance(transform.position, destination.position);
			// The Lerp fraction is the step length divided by the remaining distance, so the
			// object moves about moveSpeed*deltaTime units each frame. For example, moveSpeed 10
			// with a 0.02 s frame and 5 units left gives t=0.04, which moves 0.2 units.
			float distCovered = (moveSpeed * Time.deltaTime)/journeyLength;
			transform.position = Vector3.Lerp(transform.position, destination.position, distCovered);
			
			// Movement stops once the object is within 0.1 units of the destination.
			if(journeyLength <= 0.1f){
				moveToDestination = false;
			}
		}
		
		// Rotation
		transform.Rotate(new Vector3(rotationSpeedX * Time.deltaTime, rotationSpeedY * Time.deltaTime, rotationSpeedZ * Time.deltaTime));
	}
	
	IEnumerator StartMovingAfterDelay() {
        yield return new WaitForSeconds(delayMovementTime);
		moveToDestination = true;
    }
	
	
	void OnCollisionEnter (Collision col)
	{
		// Touching a Death-tagged object neither spawns particles nor destroys this object.
		if (col.gameObject.tag == "Death") {		// Ignore collitions with death trigger
			return;
		}
		
		if(collisionParticles != null){
			Instantiate(collisionParticles, transform.position, transform.rotation);
		}
		
		if(destroyOnCollision){
			Destroy(gameObject,destroyDelay);		
		}
	}
	
	IEnumerator Action() {
        yield return new WaitForSeconds(actionInterval);
		if(actionParticles != null){
			Instantiate(actionParticles, transform.position, transform.rotation);
		}
		if(!actionIsOneShot){
			// Repeats by starting a new coroutine after each spawn, and keeps going until the
			// object is destroyed.
			StartCoroutine(Action());
		}
    }
}
