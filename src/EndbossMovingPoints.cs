/*
 * Once the countdown has ended, moves its object along z at the gameplay speed each frame, in
 * LateUpdate.
 */
using UnityEngine;

public class EndbossMovingPoints : MonoBehaviour {

    void Start()
    {

    }
	
	void LateUpdate () 
    {
        if (GameplayManager.instance.countdownEnded == true)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + GameplayManager.speed * Time.deltaTime);

        }
	}
}
