/*
 * Slides a pair of gate doors open when the tile is switched. On the first frame
 * interactionToggled is true, it spawns the switch effect once, plays its sound and latches Open.
 * Door targets are recomputed each frame from the Tile transform, so the doors follow a moving
 * tile as each eases toward its target.
 */
using UnityEngine;

public class GateTile : InteractiveTile {

	public float CurPositionx;

	public float CurPositiony;

	public float CurPositionz;

	public Transform Tile;

	private Vector3 newLeftPosition;

	private Vector3 newRightPosition;

	public Transform LeftDoor;

	public Transform RightDoor;

	/// <summary>
	/// Nothing here sets Open back to false, so the gate stays open.
	/// </summary>
	public bool Open = false;

	private bool EffectUsed;

	public float smooth = 20f;

	void Awake () {
		newLeftPosition = LeftDoor.transform.position;
		newRightPosition = RightDoor.transform.position;
	}

	void Update(){
	
		if(interactionToggled && Open == false) {
			
			if(!EffectUsed) {
				
				Object clone = Resources.Load("Particles/GateSwitchEffect");
				
				if(clone != null) {
					GameObject thisClone = (GameObject)Instantiate(clone);
					thisClone.transform.position = new Vector3(transform.position.x + 3, transform.position.y + 0.5f, transform.position.z - 0.5f);
					
					EffectUsed = true;
				}
			}
			
			audio.Play();
			Open = true;
			
		}

		CurPositionx = Tile.transform.position.x;
		
		CurPositiony = Tile.transform.position.y;
		
		CurPositionz = Tile.transform.position.z;

		// Closed, both doors aim at the same point 1.5 along x; open, the left door moves to 0.75
		// and the right to 2.22.
		Vector3 newleftPos = new Vector3(CurPositionx + 1.5f, CurPositiony + 0.225f, CurPositionz);

		Vector3 newleftPosRev = new Vector3(CurPositionx + 0.75f, CurPositiony + 0.225f, CurPositionz);

		Vector3 newrightPos = new Vector3(CurPositionx + 1.5f, CurPositiony + 0.225f, CurPositionz);

		Vector3 newrightPosRev = new Vector3(CurPositionx + 2.22f, CurPositiony + 0.225f, CurPositionz);

		if(Open) {
			newLeftPosition = newleftPosRev;
			newRightPosition = newrightPosRev;
		}

		if(!Open) {
			newLeftPosition = newleftPos;
			newRightPosition = newrightPos;
		}

		// At 60 frames per second with smooth 20, each frame covers a third of the remaining gap;
		// at 0.05 seconds per frame or slower, the door snaps to its target.
		LeftDoor.transform.position = Vector3.Lerp(LeftDoor.transform.position, newLeftPosition, Time.deltaTime * smooth);

		RightDoor.transform.position = Vector3.Lerp(RightDoor.transform.position, newRightPosition, Time.deltaTime * smooth);

	}
}
