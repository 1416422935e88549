/*
 * Removes itself on any collision and deals 1 damage, tagged "shot", when the thing hit is the
 * player's Ball.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
	void Start ()
	{
		
	}

	void Update ()
	{
		
	}

	void OnCollisionEnter (Collision collision)
	{
		// Destroy takes effect at the end of the frame, so the damage code below still runs.
		Destroy(this.gameObject);
		
		if (collision.gameObject.tag == "Player")
		{
			Ball hitBall = collision.gameObject.GetComponent<Ball>();
			hitBall.TakeDamage(1, "shot");
		}
	}
}
