/*
 * Scrolls this object vertically from startPosY by mouseY divided by 40, where arrow clicks step
 * mouseY and dragging on the drag screen moves it with the pointer. mouseY is kept between 0 and
 * 770, and each arrow is hidden at its own end. newMouseY keeps the value from the last release,
 * so the next drag continues from there.
 */
using UnityEngine;

public class AchievementPosition : MonoBehaviour {
	
	public float mouseY;
	public float oldMouseY;
	public float newMouseY;
	
	GameObject tableRow;
	GameObject ArrowUp;
	GameObject ArrowDown;
	
	Vector3 newPos;
	
	float maxDistance = 770f;
	
	public float posX;
	public float startPosX;
	public float posY;
	public float startPosY;
	public float posZ;
	public float startPosZ;
	
	void Start () {
		
		ArrowUp = GameObject.Find ("AchievementArrowUp");
		ArrowDown = GameObject.Find ("AchievementArrowDown");
		
		
	}
	
	void Update () {

		posX = this.transform.position.x;
		// At the 770 limit this is startPosY plus 19.25.
		posY = startPosY + (mouseY/40f);
		posZ = this.transform.position.z;
		
		newPos = new Vector3 (posX, posY, posZ);
		
		this.transform.position = newPos;

	
		if (Input.GetMouseButtonDown (0)) {
			
			oldMouseY = Input.mousePosition.y;
			
			Ray AchievementRay = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit AchievementScreenHit;
			
			if (Physics.Raycast (AchievementRay, out AchievementScreenHit)) {

				if (AchievementScreenHit.collider.gameObject.name == "AchievementArrowUp") {

				// One click moves the list 164.25 / 40, about 4.1 units.
				mouseY = mouseY - 164.25f;

				}

				if (AchievementScreenHit.collider.gameObject.name == "AchievementArrowDown"){

				mouseY = mouseY + 164.25f;

				}
			}
		}

		if (Input.GetMouseButton (0)) {

			Ray AchievementRay = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit AchievementScreenHit;

			if (Physics.Raycast (AchievementRay, out AchievementScreenHit)){

				if (AchievementScreenHit.collider.gameObject.name == "AchievementDragScreen") {

					// Pointer travel since the press is added to the value saved at the last
					// release.
					mouseY = Input.mousePosition.y - oldMouseY + newMouseY;

				}
			}
		}

		
		if (Input.GetMouseButtonUp (0)) {
			
			newMouseY = mouseY;
			
		}
		
		
		if (mouseY > maxDistance) {
			
			mouseY = maxDistance;
		}
		
		if (mouseY < 0f) {
			
			mouseY = 0f;
		}
		
		// Exact comparison works because the clamps assign the bounds exactly.
		if (mouseY == 0f)
			ArrowUp.renderer.enabled = false;
		else
			ArrowUp.renderer.enabled = true;
		
		if (mouseY == maxDistance)
			ArrowDown.renderer.enabled = false;
		else
			ArrowDown.renderer.enabled = true;
	}
}
