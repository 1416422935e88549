/*
 * This stretches the object's line renderer forward to whatever a ray from it hits, or to 5000
 * units when nothing is hit.
 */
using UnityEngine;

public class LaserPointer : MonoBehaviour {
	
	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {
		
		LineRenderer lineRenderer = gameObject.GetComponent<LineRenderer>();
		lineRenderer.useWorldSpace = false;

		lineRenderer.SetVertexCount(2);

		RaycastHit hit;
		Physics.Raycast(transform.position, transform.forward, out hit);
		
		if (hit.collider) {
			// Since the renderer uses local space, the end point lies along local z at the hit
			// distance.
			lineRenderer.SetPosition(1, new Vector3(0,0,hit.distance));
		}
		else {
			lineRenderer.SetPosition(1, new Vector3(0,0,5000));
		}
	}
}
