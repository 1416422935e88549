/*
 * When a mouse release lands on this object, it opens the store rating page and stores ratedGame
 * as 1.
 */
using UnityEngine;

public class RateButton : MonoBehaviour {
		private const string rateURLAndroid = "market://details?id=com.renvivex.dualsurvivor";
	
		void Start () {
		}

		void Update () {
			//open rate page in store
			if(Input.GetMouseButtonUp(0))
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
     			RaycastHit hit;
		     		
		     		if (Physics.Raycast (ray,out hit, 10000000))
		     		{
			     		if (hit.collider.gameObject == gameObject)
			     		{
							Application.OpenURL(rateURLAndroid);
							PlayerPrefs.SetInt("ratedGame", 1);
							// Saving at once keeps the flag even if the app is closed while the
							// store is open.
							PlayerPrefs.Save();
			     		}
		     		}
			}
		}
	}
