using UnityEngine;

/// <summary>
/// Sends an obstacle far out of play if it touches something in its first second of life, or at any
/// time if it is tagged Ant.
/// </summary>
public class ObstacleCollision : MonoBehaviour
{
    // lifetime of obstacle object. 1 second causes too many bugs, which is an odd number.
    private float obstacleLifetime; 

    void OnTriggerEnter(Collider other)
    {
        if (obstacleLifetime < 1 || tag.Equals("Ant"))
        {
            // Moving the object 500 units back, rather than destroying it, takes it out of play.
            transform.Translate(Vector3.back * 500, Space.World);
        }
    }

    void Update()
    {
        obstacleLifetime += Time.deltaTime; // update app obstacle lifetime
    }
}
