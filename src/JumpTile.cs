/*
 * Launches the ball once. The first Player entry sets the ball's isJumping, plays the sound and
 * spawns the JumpBall prefab, which Update then keeps 0.7 below that ball every frame. The next
 * Update spawns tile particles above the tile.
 */
using UnityEngine;

public class JumpTile : Tile {

	/// <summary>
	/// Latches after the first Player entry, so the tile works only once.
	/// </summary>
	private bool used = false;
	private bool UseEffect = false;
	private bool UseJumpEffect = false;
	private Vector3 EffectPos = new Vector3 (0, 0, 0);
	private Collider JumpingBall;
	public GameObject JumpBall;
	private GameObject JumpBallparticleEffect;

	// Update is called once per frame
	void Update () {
	
		// Recomputed each frame so the particles spawn at the tile's current position.
		EffectPos = new Vector3 (transform.position.x - 0.4f, transform.position.y + 1, transform.position.z);
		
		if(UseEffect){
			Object MyEffect = Resources.Load ("Particles/JumpTileParticles");
			GameObject effectobject = (GameObject)Instantiate (MyEffect);
			effectobject.transform.position = EffectPos;
			UseEffect = false;
		}

		if(UseJumpEffect) {

			JumpBallparticleEffect.transform.position = new Vector3(JumpingBall.transform.position.x, JumpingBall.transform.position.y - 0.7f,JumpingBall.transform.position.z);
			
		}

	}

	void OnTriggerEnter (Collider other) {
		
		if(!used) {
			if(other.gameObject.tag == "Player") {				
                UseJumpEffect = true;
				JumpBallparticleEffect = (GameObject)Instantiate(JumpBall);
                JumpingBall = other;
				UseEffect = true;

				audio.Play();
				
				used = true;
				
				Ball b = other.gameObject.GetComponent<Ball>();
				
				if(!b.isJumping){
					b.isJumping = true;
				}
			}		
		}
	}
}
