using UnityEngine;

public class RemoveCollider : MonoBehaviour {
	
	public float removeDelay = 2.0f; //delay to remove collider after instantiation
	
	// Use this for initialization
	void Start () {
		// Removes only the collider after removeDelay seconds; the object itself remains.
		Destroy(this.collider, removeDelay);
	}
	
	// Update is called once per frame
	void Update () {

	}
}
