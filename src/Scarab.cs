/*
 * Homing unit that picks an Enemy via FindObjectOfType, turns to face it and advances at moveSpeed
 * each frame. Within 0.15 units it deals 5 damage with knockback from its own transform and
 * destroys itself. When no enemy exists it searches again every 0.2 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Scarab : MonoBehaviour
{
    public float moveSpeed = 5f;

    void Start()
    {
        StartCoroutine(ChaseEnemy());
    }

    IEnumerator ChaseEnemy()
    {
        while (true)
        {
            Enemy targetEnemy = FindObjectOfType<Enemy>();

            while(targetEnemy != null)
            {
                Vector3 dir = targetEnemy.transform.position - this.transform.position;
                float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
                transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

                transform.Translate(Vector2.right * moveSpeed * Time.deltaTime, Space.Self);

                // At moveSpeed 5 and 60 fps a step is about 0.083 units. That is below the 0.15
                // radius, so the unit lands inside it rather than stepping over the target.
                if (Vector3.Distance(targetEnemy.transform.position, this.transform.position) < 0.15f)
                {
                    targetEnemy.ExcuteDamagedAndKnockback(5f, this.transform, true);
                    Destroy(this.gameObject);
                }
                yield return null;
            }
            yield return new WaitForSeconds(0.2f);
        }
    }
}
