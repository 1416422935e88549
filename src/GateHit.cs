/*
 * Any Player-tagged object colliding with this one has its Ball take one point of damage from
 * "gate".
 */
using UnityEngine;

public class GateHit : MonoBehaviour {
	
	void OnCollisionEnter (Collision collision) {
		if (collision.gameObject.tag == "Player") {
			Ball b = collision.gameObject.GetComponent<Ball>();
			b.TakeDamage(1, "gate");
		}
	}
}
