/*
 * Moves a switched tile back and forth along its local x and z axes and keeps it still while an
 * EMP is active. Each axis uses its tileDist value both as speed in units per second and as leg
 * length, reversing when its accumulated distance reaches that value. A horizontal reversal plays
 * the sound. While switched off, a switch effect is spawned once.
 */
using UnityEngine;

public class MovingTile : InteractiveTile {
	
	public float tileDistHorizontal;

	public float tileDistVertical;

	public float totalDistHorizontal;
	
	public float totalDistVertical;
	
	private bool moveToRightFirst = true;
	
	private bool moveUpFirst = false;

	private bool EffectUsed = false;

	private float empDist = 100f;

	public GameObject ball;

	// Use this for initialization
	void Start () {
		
		// moveToRightFirst is true and never changed here, so the horizontal value is negated and
		// the first leg runs in negative x.
		if(moveToRightFirst){
			tileDistHorizontal *= -1;
		}

		if(moveUpFirst){
			tileDistVertical *= -1;
		}

	}
	
	// Update is called once per frame
	void Update () {
		
		// While an EMP is active, distance is measured only until the tile is within maxEmpDist,
		// which keeps it frozen until the EMP ends.
		if (ball && GameplayManager.empActive && empDist > GameplayManager.maxEmpDist) {
			empDist = Vector3.Distance (transform.position, ball.transform.position);
		} else if (!GameplayManager.empActive) {
			empDist = 100f;
		}

		if (!GameplayManager.empActive && empDist > GameplayManager.maxEmpDist) {

			FindClosestBall ();
		 
			if (interactionToggled) {

				totalDistHorizontal += tileDistHorizontal * Time.deltaTime;
				
				// With tileDistHorizontal at 2 after a flip, the total restarts at 2 times
				// deltaTime and grows by that each frame until it reaches 2, about one second and
				// two units later, then flips to -2.
				if (tileDistHorizontal > 0 && totalDistHorizontal >= tileDistHorizontal || tileDistHorizontal > 0 && totalDistHorizontal <= 0 || tileDistHorizontal < 0 && totalDistHorizontal <= tileDistHorizontal) {
					tileDistHorizontal *= -1;						
					totalDistHorizontal = tileDistHorizontal * Time.deltaTime;
					audio.Play ();						
				}

				totalDistVertical += tileDistVertical * Time.deltaTime;
				
				if (tileDistVertical > 0 && totalDistVertical >= tileDistVertical || tileDistVertical > 0 && totalDistVertical <= 0 || tileDistVertical < 0 && totalDistVertical <= tileDistVertical) {
					tileDistVertical *= -1;						
					totalDistVertical = tileDistVertical * Time.deltaTime;
				}
				
				// Translate uses the tile's own axes, so vertical here means local z.
				transform.Translate (new Vector3 (tileDistHorizontal * Time.deltaTime, 0.0f, tileDistVertical * Time.deltaTime));

			}

			if (!interactionToggled && !EffectUsed) {
			
				Object clone = Resources.Load ("Particles/SwitchEffect");
				
				if (clone != null) {
					
					GameObject thisClone = (GameObject)Instantiate (clone);
					thisClone.transform.position = new Vector3 (transform.position.x, transform.position.y + 0.3f, transform.position.z);
					
					EffectUsed = true;
					
				}
			}
		}
	}

	/// <summary>
	/// Tracks whichever of the two balls is nearer, which the EMP distance check uses.
	/// </summary>
	void FindClosestBall(){

		float distance1 = Vector3.Distance (transform.position, LoadLevel.balls.left.transform.position);
		float distance2 = Vector3.Distance (transform.position, LoadLevel.balls.right.transform.position);

		// On equal distances the left ball is chosen.
		ball = distance2 < distance1 ? LoadLevel.balls.right : LoadLevel.balls.left;

	}

	/// <summary>
	/// Hides the base method with the same body; a call through an InteractiveTile reference, as
	/// from TriggerTile, runs the base one, which flips the same field.
	/// </summary>
	public new void ToggleAction () {
		
		interactionToggled = !interactionToggled;
		
	}
}
