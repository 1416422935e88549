/*
 * Runs the credits screen. A click on BackButton loads the Intro scene. A click that hits nothing
 * fades this overlay and its Fade child to transparent and starts scrolling creditsRoll.
 */
using UnityEngine;
using System.Collections;

public class Credits : MonoBehaviour {
	
	private float fadeSpeed = 0.05f;
	private bool startFading = false;
	
	private Color fadeColor;
	
	private float moveSpeed = 0.0f;
	public GameObject creditsRoll;

	// Use this for initialization
	void Start () {
		fadeColor = renderer.material.color;
		fadeColor.a = 1.0f;
	}
	
	// Update is called once per frame
	void Update () {
		// catch mouse click
		if (Input.GetMouseButtonUp(0)){
			
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, 10000000f)){
				if(hit.collider.name == "BackButton"){ 					
					LoadingHUD.ShowLoadingHUD = true;
					Application.LoadLevelAsync("Intro");
				}
			}else if(fadeColor.a > 0){
				// Start fade if something is clicked elsewhere
				startFading = true;
				StartCoroutine(RollCredits());
			}
		}
		
		if(startFading){
			if(fadeColor.a > 0){
				// Alpha drops by 0.05 per frame rather than per second, so a full fade takes about
				// 20 frames.
				fadeColor.a = fadeColor.a - fadeSpeed;
			}else{
				startFading = false;
			}
			renderer.material.color = fadeColor;
			transform.FindChild("Fade").renderer.material.color = fadeColor;
		}

		if(creditsRoll != null && moveSpeed > 0){
			// Move credits
			Vector3 newPos = creditsRoll.transform.position;
			newPos.z -= moveSpeed * Time.deltaTime;
			creditsRoll.transform.position = newPos;
		}
	}

	IEnumerator RollCredits() {
        yield return new WaitForSeconds(1);
        // Scrolls toward negative z at 2.5 units per second for 28 seconds, which is about 70
        // units.
        moveSpeed = 2.5f;
        yield return new WaitForSeconds(28);
        moveSpeed = 0.0f;
    }
}
