/*
 * Represents one of the two player balls and handles its jump, shield and death. TakeDamage uses
 * up a shield if one is active; otherwise it calls PlayerDied. PlayerDied acts only while both
 * balls are alive. It then clears the power-up, updates the death counters in PlayerPrefs,
 * notifies GameplayManager and starts an analytics session report.
 */
using UnityEngine;

public class Ball : MonoBehaviour {
	private float jumpForce = 600;
	public bool isJumping;
	private int count;
	public bool alive = true;
	public string causeOfDeath;
	public GameObject handle;
	public bool shieldActivated;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void LateUpdate () {
		// A jump turns the collider off and applies the upward force two frames later. The
		// collider is turned back on only when vertical velocity is zero or falling.
		if(isJumping){
			collider.enabled = false;
			
			count++;
			if(count == 2){
				rigidbody.AddForce(0, jumpForce,	0);
				isJumping = false;
				count = 0;			
			}
		}else if(rigidbody.velocity.y <= 0){
			collider.enabled = true;
		}
	}

	void OnCollisionEnter(Collision col){
	}
	
	public void SetShieldActivated(){
		shieldActivated = true;
		transform.FindChild("Shield").gameObject.SetActiveRecursively(true);
	}
	
	public void SetShieldDeactivated(){
		AudioClip clip = Resources.Load("SoundEffects/Shield_off") as AudioClip;
		audio.clip = clip;
		audio.Play();
		shieldActivated = false;
		transform.FindChild("Shield").gameObject.SetActiveRecursively(false);
	}
	
	public void TakeDamage(int damage, string hitBy){
		if(shieldActivated){
			this.shieldActivated = false;
			LoadLevel.ShieldEffect2 = true;
			transform.FindChild("Shield").gameObject.SetActiveRecursively(false);
			
			Ball leftBall = LoadLevel.balls.left.GetComponent<Ball>();
			Ball rightBall = LoadLevel.balls.right.GetComponent<Ball>();
			//If all shields are deactivated, reset power up
			if(!rightBall.shieldActivated && !leftBall.shieldActivated){
				GameplayManager.powerupActivated = false;
				PlayerPrefs.SetString("activepowerup", string.Empty);
				PlayerPrefs.SetString("powerup", string.Empty);
			}
		}else{
			PlayerDied(hitBy);
		}
	}
	
	public void PlayerDied(string deathBy){		
		// Don't let player die twice
		if(this.alive && 
				LoadLevel.balls.left.GetComponent<Ball>().alive && 
				LoadLevel.balls.right.GetComponent<Ball>().alive){
		
			// A death is accepted only while both balls are alive, so after the first death
			// neither ball can die again in that run.
			this.alive = false;
			this.causeOfDeath = deathBy;
			gameObject.renderer.enabled = false;
			shieldActivated = false;
			transform.FindChild("Shield").gameObject.SetActiveRecursively(false);

			//If player dies, disable current power up
			GameplayManager.powerupActivated = false;
			PlayerPrefs.SetString("activepowerup", string.Empty);
			PlayerPrefs.SetString("powerup", string.Empty);

			AudioClip clip = Resources.Load("SoundEffects/10_turret_fire1") as AudioClip;
			audio.clip = clip;
			audio.Play();
			
			if(deathBy == "fell"){
				PlayerPrefs.SetInt ("FallDeath", PlayerPrefs.GetInt ("FallDeath") + 1);
			}

			if(deathBy == "blown"){
				PlayerPrefs.SetInt ("ExplodeDeath", PlayerPrefs.GetInt ("ExplodeDeath") + 1);
			}

			GameObject boom = Instantiate(Resources.Load("Particles/EndbossHit")) as GameObject;
			// The explosion effect is placed 0.4 above the ball and 0.1 lower in z.
			boom.transform.position = new Vector3(transform.position.x, transform.position.y+0.4f, transform.position.z-0.1f);
			
			//save to count, for specific death
			PlayerPrefs.SetInt(deathBy+"Deaths", PlayerPrefs.GetInt(deathBy+"Deaths")+1);
			
			// lastDeath is written before the coroutine starts because SendNewSession reads it on
			// its first step.
			GameplayManager.PlayerDied(this, deathBy);
			PlayerPrefs.SetString("lastDeath", deathBy);
			StartCoroutine(Analytics.SendNewSession());
		}
	}
	
	/// <summary>
	/// Picks the LoadLevel handle nearer to this ball, choosing left on a tie, and keeps it once
	/// set.
	/// </summary>
	private void FindClosestHandle(){
		if(!handle){
			float distA = Vector3.Distance(transform.position, LoadLevel.handles.left.transform.position);
			float distB = Vector3.Distance(transform.position, LoadLevel.handles.right.transform.position);
			
			handle = distB < distA ? LoadLevel.handles.right : LoadLevel.handles.left;
		}
	}
}
