/*
 * Scrolls a list vertically by dragging over "MotW_bg". The object's height is startPosY plus
 * mouseY/40, while x and z follow the "RowPosition" object. mouseY is clamped between 0 and
 * mapCount*size*40-190, and the arrows are hidden at each end.
 */
using UnityEngine;

public class RowPosition : MonoBehaviour
{
	
	public float mouseY = 0.0f;
	public float oldMouseY = 0.0f;
	public float newMouseY = 0.0f;
	
	private GameObject tableRow;
	private GameObject ArrowUp;
	private GameObject ArrowDown;
	private Vector3 newPos;
	
	public float posX;
	public float posY;
	public float posZ;
	
	public float startPosX;
	public float startPosY;
	public float startPosZ;
	
	// Use this for initialization
	void Start ()
	{
		tableRow = GameObject.Find("RowPosition");
		ArrowUp = GameObject.Find("MOTWArrowUp");
		ArrowDown = GameObject.Find("MOTWArrowDown");
		
		startPosX = transform.position.x;
		startPosY = transform.position.y;
		startPosZ = transform.position.z;
	}
	
	// Update is called once per frame
	void Update ()
	{
		posX = tableRow.transform.position.x;
		// Example: mouseY 200 raises the row 5 units above its start. The position is set before
		// input is read, so a change in mouseY shows up on the next frame.
		posY = startPosY + mouseY/40f;
		posZ = tableRow.transform.position.z;
		
		newPos = new Vector3(posX, posY, posZ);
		transform.position = newPos;
		
		
		if (Input.GetMouseButtonDown(0))
		{
			 oldMouseY = Input.mousePosition.y;
		}
		
		
		if(Input.GetMouseButton(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
     		
     		if (Physics.Raycast (ray,out hit))
     		{
	     		if(hit.collider.gameObject.name == "MotW_bg")
	     		{
					// The drag adds to newMouseY, which is saved on release, so scrolling resumes
					// from where it stopped.
					mouseY = Input.mousePosition.y - oldMouseY + newMouseY;	
	     		}
     		}
		}
		
		if (Input.GetMouseButtonUp(0))
		{
			newMouseY = mouseY;
		}
		
		//scroll limit
		if(mouseY > (MOTWTable.mapCount)*(MOTWTable.size*40f)-190)
		{
			// Example: mapCount 10 and size 1 give a limit of 210. If the limit is negative, the
			// lower clamp runs second and leaves mouseY at 0.
			mouseY = (MOTWTable.mapCount)*(MOTWTable.size*40f)-190;
		}
		if(mouseY < 0)
		{
			mouseY = 0;
		}
		
		if(mouseY == 0)
		{
		    ArrowUp.renderer.enabled = false;
		}
		else
		{
			ArrowUp.renderer.enabled = true;
		}
		
		// An exact float comparison works here because the clamp assigns this same expression.
		if(mouseY == (MOTWTable.mapCount)*(MOTWTable.size*40f)-190)
		{
		    ArrowDown.renderer.enabled = false;
		}
		else
		{
			ArrowDown.renderer.enabled = true;
		}
	}
}
