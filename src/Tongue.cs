/*
 * Every coolTime seconds, aims at one Enemy found in the scene and stretches the sprite toward it
 * by growing localScale.x while turning to face it. Once the tip comes within 0.3 units, the enemy
 * is marked for instant eating. The tongue then retracts, holding the enemy at tonguePoint and
 * spinning it, until the enemy is destroyed. Any leftover length then shrinks away, and rotation
 * and scale reset for the next cycle.
 */
using UnityEngine;
using System.Collections;

public class Tongue : MonoBehaviour
{
    private float spriteLength;
    public Transform tonguePoint;
    public float increaseLengthSpeed = 5.0f;
    public float coolTime = 6.0f;
    private bool backward;

    private void Start()
    {
        // The width is measured at the initial scale, before that scale is zeroed. spriteLength
        // times localScale.x gives the current reach, so a 2-unit sprite at scale 1.5 reaches 3.
        spriteLength = GetComponent<SpriteRenderer>().bounds.size.x;
        transform.localScale = new Vector3(0.0f, 1.0f, 1.0f);
        StartCoroutine(ChaseEnemy());
    }

    private IEnumerator ChaseEnemy()
    {
        while(true)
        {
            yield return new WaitForSeconds(coolTime);

            // FindObjectOfType returns any active Enemy, not the nearest one; when there is none,
            // the inner loop is skipped.
            Enemy targetEnemy = FindObjectOfType<Enemy>();
            bool rotation = false;
            while (targetEnemy != null)
            {
                if (!backward)
                {
                    //점점 늘리며 벌레를 추적함.
                    Vector3 dir = targetEnemy.transform.position - transform.position;
                    float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
                    transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
                    transform.localScale += Vector3.right * increaseLengthSpeed * Time.deltaTime; //초당 증가하기 (길어지게 하기)
                }
                else
                {
                    if (!rotation)
                    {
                        StartCoroutine(RotationAnimation(targetEnemy.transform));

                        //회수할 때 벌레 그림자 숨기고 플레이어를 향하기
                        targetEnemy.shadow.SetActive(false);
                        rotation = true;
                    }

                    transform.localScale -= Vector3.right * increaseLengthSpeed * Time.deltaTime;
                    targetEnemy.transform.position = tonguePoint.position;
                }

                if (Vector3.Distance(targetEnemy.transform.position, transform.position) - spriteLength * transform.localScale.x < 0.3f && !backward)
                {
                    SoundManager.Instance.TongueSound();

                    targetEnemy.moveSpeed = GameManager.playerMoveSpeed;
                    // hp 1 and eattenInstantly send the enemy into Player's branch that destroys
                    // and eats it at once.
                    targetEnemy.hp = 1;
                    targetEnemy.eattenInstantly = true;
                    targetEnemy.StopAllCoroutines();

                    //벌레에 닿으면, 되돌아오기
                    backward = true;
                }
                yield return null;
            }

            while (transform.localScale.x > 0.0f)
            {
                transform.localScale -= Vector3.right * increaseLengthSpeed * Time.deltaTime;
                yield return null;
            }

            backward = false;
            transform.rotation = Quaternion.Euler(Vector3.zero);
            transform.localScale = new Vector3(0.0f, 1.0f, 1.0f);
        }
    }

    private IEnumerator RotationAnimation(Transform enemy)
    {
        float timer = 0.0f;
        // Spins for about one second at 900 degrees a second, and stops early if the enemy is
        // destroyed.
        while (timer < 1.0f)
        {
            if (enemy != null)
            {
                enemy.transform.Rotate(Vector3.forward * 900f * Time.deltaTime);
            }
            else
            {
                break;
            }
            timer += Time.deltaTime;
            yield return null;
        }
    }
}
