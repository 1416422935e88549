using UnityEngine;

/// <summary>
/// Bomb that spins visually and disappears on its first collision.
/// </summary>
public class DancerProjectile : MonoBehaviour {
    void Update() //This is for extra effect. If the projectile makes one turn it will rotate 450 degrees insted of 360 degrees, so it is skewed
    {
        transform.Rotate(Vector3.forward * Time.deltaTime * 450);
    }

    void OnCollisionEnter(Collision collision) //It deletes itself on collision, and hurts a player ball if its colliding with one
    {
        // Destroy only takes effect at the end of the frame, so the damage below still runs.
        Destroy(gameObject);

        if (collision.gameObject.tag == "Player")
        {
            Ball ball = collision.gameObject.GetComponent<Ball>();
            ball.TakeDamage(1, "dancer");
        }
    }
}
