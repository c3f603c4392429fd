/*
 * Homing unit that picks an Enemy via FindObjectOfType, faces it and advances each frame. Within
 * 0.15 units it plays the hit sound, calls ChangeMeat on the target and destroys itself. When no
 * enemy exists it searches again every 0.2 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Parasite : MonoBehaviour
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

            // Unity's null check also turns false once the target is destroyed, which sends
            // control back to search for a new one.
            while (targetEnemy != null)
            {
                Vector3 dir = targetEnemy.transform.position - this.transform.position;
                float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
                transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

                transform.Translate(Vector2.right * moveSpeed * Time.deltaTime, Space.Self);

                if(Vector3.Distance(targetEnemy.transform.position,this.transform.position) < 0.15f)
                {
                    SoundManager.Instance.EnemyAttackedSound();
                    targetEnemy.ChangeMeat();
                    // Removal happens at the end of the frame, and this coroutine ends with the
                    // object.
                    Destroy(this.gameObject);
                }
                yield return null;
            }
            yield return new WaitForSeconds(0.2f);
        }
    }
}
