/*
 * Drives a bomb enemy that spins its two planes and moves along its local z axis while its height
 * is below 0.5. Each frame it targets whichever of the two level balls is nearer. It explodes once
 * that ball has stayed within shooting range for the suspense delay. When an EMP wave reaches it
 * (distance to the ball under GameplayManager.maxEmpDist), it stops acting, counts once toward
 * PowerdownCounter, backs away along z and destroys its planes and shield. Update drives
 * everything, and Fire resets the delay after each explosion.
 */
using UnityEngine;

public class BombEnemy : MonoBehaviour
{
	public GameObject ball;
	/// <summary>
	/// Starts far above any EMP range so the bomb counts as unaffected until measured. It is only
	/// remeasured while it stays above maxEmpDist, so once the wave has reached the bomb the value
	/// stays fixed.
	/// </summary>
	private float empDist = 100.0F;

	// Bomb enemy settings
	private bool fired = false;
	private float shootingRange = 4;	// distance from bomb to activate
	private float dyingRange = 1.2f;	// distance from bomb within which the explosion hurts
	private int fireCount = 0;
	private bool singleShot = true;		// bomb fires 1 time only
	private float fireSuspense = 1.25f;	// shoot after x seconds
	private float currentSuspense = 0;	// grows with time

	public Transform Plane1;
	public Transform Plane2;
	public GameObject bombPlane1;
	public GameObject bombPlane2;
	public GameObject bombShield;

	private bool AchievementCounter = true;

	void Awake() 
	{
	}

	void Update() 
	{
        // check if bomb got hit by EMP-Wave
        if (GameplayManager.empActive && empDist > GameplayManager.maxEmpDist)
        {
            // Measured against the ball chosen by the previous frame's FindClosestBall, or the
            // inspector value on the very first frame.
            empDist = Vector3.Distance(transform.position, ball.transform.position);
        }

		if(empDist > GameplayManager.maxEmpDist)
		{
			Plane1.transform.Rotate (Vector3.forward * 150 * Time.deltaTime);
			Plane2.transform.Rotate (Vector3.back * 150 * Time.deltaTime);

			if (transform.position.y < 0.5f)
			{
				transform.Translate(new Vector3(0, 0, .50f * Time.deltaTime));
			}
			
			FindClosestBall();
			if(ball)
			{
				// && binds tighter than ||. With singleShot the bomb fires only while fireCount is
				// still 0; without it, it fires whenever fired is false.
				if(!fired && InShootingRange() && (fireCount == 0 && singleShot || !singleShot))
					{
						// The delay only grows on frames where the conditions hold and is reset
						// only in Fire. For example, 1.0 s in range, then leaving, then 0.25 s
						// back in range still fires.
						currentSuspense += Time.deltaTime;
						if (currentSuspense >= fireSuspense)
						{
							Fire();
						}
					} 
				else if (!singleShot)
					{
						// Re-arms a multi-shot bomb once the ball is out of range after a shot.
						fired = false;
					}
			}
		}
		
		// Strictly less, so a distance exactly equal to maxEmpDist runs neither branch.
		if(empDist < GameplayManager.maxEmpDist)
		{
			if (transform.position.y >-1.5f)
			{
				// Guards the counter so each bomb adds to PowerdownCounter only once, although
				// this block runs every frame until the height drops to -1.5.
				if(AchievementCounter)
				{
					GameplayManager.PowerdownCounter++;
					AchievementCounter = false;
				}
				
				transform.Translate(new Vector3(0, 0, .50f * -Time.deltaTime));
				Destroy(bombPlane1);
				Destroy(bombPlane2);
				Destroy(bombShield);
			}
		}
	}

	void FindClosestBall() 
	{
		float distBallLeft = Vector3.Distance(transform.position, LoadLevel.balls.left.transform.position);
		float distBallRight = Vector3.Distance(transform.position, LoadLevel.balls.right.transform.position);
		// A tie in distance selects the left ball.
		ball = (distBallRight < distBallLeft) ? LoadLevel.balls.right : LoadLevel.balls.left;
	}

	bool InShootingRange() 
	{
		float dist = Vector3.Distance(transform.position, ball.transform.position);
		return (dist < shootingRange);
	}

	bool InDyingRange() 
	{
		float dist = Vector3.Distance(transform.position, ball.transform.position);
		return (dist < dyingRange);
	}

	void Fire() 
	{
		// Plays the sound, spawns the explosion at the bomb and hides the bomb. Damage is applied
		// only within dyingRange (1.2), which is much tighter than the 4-unit trigger range.
		audio.Play ();
		GameObject NewExplosion = Instantiate(Resources.Load("Particles/EndbossHit")) as GameObject;
		NewExplosion.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		gameObject.renderer.enabled = false;
		// Requires at least three children, since GetChild(2) is the third child.
		transform.GetChild(2).gameObject.SetActiveRecursively(false);
		if (InDyingRange())
        {
            Ball playerCtrl = ball.GetComponent<Ball>();
            playerCtrl.TakeDamage(1, "blown");
		}
		fired = true;
		currentSuspense = 0;
		fireCount++;
		CameraShake.AllowShake = true;
	}
}
