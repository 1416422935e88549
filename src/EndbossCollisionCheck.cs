/*
 * Forwards trigger entries whose tag matches tagName to GameplayManager.instance: a "Player" tag
 * reports the endboss hitting that ball, and an "Endboss" tag reports a hit on the endboss.
 */
using UnityEngine;

public class EndbossCollisionCheck : MonoBehaviour 
{
	public string tagName = "Endboss";

	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}

	void OnTriggerEnter(Collider col) 
	{
        if (col.tag == tagName)
        {
			if(tagName == "Player")
			{
				GameplayManager.instance.EndbossHitPlayer(col.gameObject.GetComponent<Ball>());
			}
			else if (tagName == "Endboss")
			{
				GameplayManager.instance.HitEndboss();
			}
        }
    }
}
