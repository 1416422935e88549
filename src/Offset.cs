/*
 * Scrolls this object's main texture vertically, driven by clicks on two arrow objects or by
 * dragging over an object named "DragScreen". The static mouseY is kept within -925 to 0 and
 * mapped to a texture offset of -mouseY/1000, which is 0.925 to 0. The static fields are shared by
 * every instance.
 */
using UnityEngine;

public class Offset : MonoBehaviour {
	
	//arrow prefabs
	public GameObject ArrowUp;
	public GameObject ArrowDown;
	
	//mouse position variables
	static public float mouseY = -925.0f;
	/// <summary>
	/// oldMouseY holds the pointer height at press, and newMouseY holds mouseY at the last release,
	/// so each drag continues from where the previous one stopped.
	/// </summary>
	static public float oldMouseY = -925.0f;
	static public float newMouseY = -925.0f;
	
	private float xPos;
	private float zPos;
	
	static private float offset = 0.925f;
	
	
	void Update () {
			if (Input.GetMouseButtonDown(0))
			{
				 oldMouseY = Input.mousePosition.y;
				 
				Ray rayUp = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hitUp;
				
		     
		     		if (Physics.Raycast (rayUp,out hitUp))
		     		{
//						if click on arrow up
			     		if(hitUp.collider.gameObject.name == "ArrowUp")
			     		{
				     		// One arrow step is 61.6, which shifts the offset by 0.0616.
				     		mouseY = mouseY-61.6f;
			     		}
		     
//						if click on arrow down
			     		if(hitUp.collider.gameObject.name == "ArrowDown")
			     		{
				     		mouseY = mouseY+61.6f;
			     		}
		     		}
				
				
			}
		
			if(Input.GetMouseButton(0))
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
		     		
		     		if (Physics.Raycast (ray,out hit))
		     		{
			     		if(hit.collider.gameObject.name == "DragScreen")
			     		{
							// Example: with newMouseY at -300, a press at 500 and a drag to 560
							// give -240.
							mouseY = Input.mousePosition.y - oldMouseY + newMouseY;	
			     		}
		     		}
			}
		
			if (Input.GetMouseButtonUp(0))
			{
				newMouseY = mouseY;
			}
		
//			offset changing
			if(mouseY < 0.0f && mouseY > -925.0f)
			{
				// The open range leaves out the end values, which the clamps below set exactly.
				// Example: mouseY -462 gives an offset of 0.462.
				offset = -mouseY/1000.0f;
			}
		
			if(mouseY >0.0f)
			{
				mouseY = 0.0f;
				offset = 0.0f;
			}
			if(mouseY < -925.0f)
			{
				mouseY = -925.0f;
				offset = 0.925f;
			}
		
//			arrows
			if(mouseY>-1)
			{
			    // ArrowDown is hidden at the 0 end and ArrowUp at the -925 end, because neither
			    // can move further.
			    ArrowDown.renderer.enabled = false;
			}
			else
			{
				ArrowDown.renderer.enabled = true;
			}
		
			if(mouseY < -924)
			{
			    ArrowUp.renderer.enabled = false;
			}
			else
			{
				ArrowUp.renderer.enabled = true;
			}
		
		
		renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,offset));
	}
}
