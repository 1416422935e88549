/*
 * Lets the player drag the camera along z with the mouse, held within 56 to 78, and then coast
 * with decaying speed after release. Dragging moves the camera only when the main camera's x from
 * the previous frame is at or outside 0.1 to 19.9. StopDragging blocks input for 0.1 seconds and
 * then clears isDragging.
 */
using UnityEngine;
using System.Collections;

public class DragCamera : MonoBehaviour {

	private Vector3 hit_position = Vector3.zero;
	private Vector3 current_position = Vector3.zero;
	private Vector3 camera_position = Vector3.zero;
	private float CurPositionx ; 
	
	public bool isDragging = false;
	private bool transitionToZeroSpeed = false;
	private bool readyForDrag = true;
	
	private bool CameraMoving ;
	
	private float speed = 0.0f;
	// Use this for initialization
	void Start () {
	}
	
	
	// Update is called once per frame
	void Update () {
		
		// This check uses the x from the previous frame, because CurPositionx is updated after it.
		if (CurPositionx > .1 && CurPositionx < 19.9) 
		{
			CameraMoving = true  ; 
		}
		else 
		{	
			CameraMoving = false ; 
		}
		CurPositionx = Camera.main.transform.position.x ;
		if(readyForDrag){
			if (Input.GetMouseButtonDown(0)){
				hit_position = Input.mousePosition;
				camera_position = transform.position;
			}else if(Input.GetMouseButtonUp(0)){
				StartCoroutine(StopDragging());
			}
			
			// Drag camera when hold
			if(Input.GetMouseButton(0)){
				current_position = Input.mousePosition;
				dragCamera();
			}
		}
		
		// Slow down to 0 speed
		if(transitionToZeroSpeed){
			Vector3 pos = transform.position;
			pos.z += speed;
			if(pos.z < 56){
				pos.z = 56;
			}else if(pos.z > 78){
				pos.z = 78;
			}
			
			transform.position = pos;
			// Each frame removes a deltaTime fraction of speed; for example, 1.0 with a 0.02 s
			// frame becomes 0.98, and the camera stops once speed is below 0.1.
			speed -= (speed * Time.deltaTime);
			
			if(Mathf.Abs(speed) < 0.1f){
				speed = 0;
				transitionToZeroSpeed = false;
			}
		}
	}
	
	void dragCamera(){		
		
		if (!CameraMoving)
		{
		// ScreenToWorldPoint takes depth from z, so both points use the camera's y as their depth.
		current_position.z = hit_position.z = camera_position.y;
		
		Vector3 direction = (Camera.main.ScreenToWorldPoint(current_position) - Camera.main.ScreenToWorldPoint(hit_position));
		// Negated so that the camera moves opposite to the pointer and the scene follows the drag.
		direction *= -1; 

		Vector3 position = camera_position + direction;
		position.y = camera_position.y;
		position.x = CurPositionx;
		if(position.z < 56){
			position.z = 56;
		}else if(position.z > 78){
			position.z = 78;
		}
		
		if(hit_position.y != Input.mousePosition.y){
			isDragging = true;
		}
		
		// Stores this frame's z step so that coasting after release starts at the last drag
		// velocity.
		speed = position.z-transform.position.z;
		transform.position = position;
		}
	}
	
	IEnumerator StopDragging() {
		transitionToZeroSpeed = true;
		readyForDrag = false;
        yield return new WaitForSeconds(0.1f);
		isDragging = false;
		readyForDrag = true;
    }
}
