/*
 * Deactivates each enemy projectile that enters its trigger, blocking it without destroying it.
 */
using UnityEngine;

public class Teratoma : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.CompareTag("EnemyProjectile"))
        {
            coll.gameObject.SetActive(false);
        }
    }
}
