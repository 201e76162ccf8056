/*
 * Destroys any object tagged EnemyProjectile that enters this object's 2D trigger.
 */
using UnityEngine;

public class ProjectileCleaner : MonoBehaviour {
    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.CompareTag("EnemyProjectile"))
        {
            Destroy(coll.gameObject);
        }
    }
}
