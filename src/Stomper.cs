/*
 * Empty component: Start and Update do nothing.
 */
using UnityEngine;

public class Stomper : MonoBehaviour {

    void Start()
    {
    }

	void Update () {
	
	}
}
