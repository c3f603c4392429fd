/*
 * Wandering unit with the same bounded burst movement and y-based sort ordering as Infestor. It
 * also fires a laser child on a cycle: hidden for coolTime seconds, then a sound, a sprite change
 * and 0.5 seconds of visible laser. ChangeLaser swaps the laser sprite and collider height for
 * levels 0 to 2. Movement and firing run as independent endless coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Overseer : MonoBehaviour
{
    public SpriteRenderer overseerSpriteR;
    public Sprite[] overseerSprite;
    public GameObject laser;

    public Sprite[] laserSprite;
    public BoxCollider2D laserBoxcollider;

    [HideInInspector]
    public int[] originalSortLayer;
    [HideInInspector]
    public SpriteRenderer[] spriteRenderers;


    /// <summary>
    /// World-space bounds that each movement step is clamped to.
    /// </summary>
    public float maxX;
    public float minX;
    public float maxY;
    public float minY;
    public float coolTime = 10f;
    public float moveSpeed = 2f;
    public float restTime = 3f;


    void Start()
    {
        StartCoroutine(Movement());
        StartCoroutine(ShootLaser());
        // This runs after the coroutines start. That order works because Movement yields before
        // its first ChangeSortLayerOrder call, by which time these arrays exist.
        InitSortLayerOrder();
    }

    public void InitSortLayerOrder()
    {
        spriteRenderers = GetComponentsInChildren<SpriteRenderer>();

        originalSortLayer = new int[spriteRenderers.Length];
        for (int i = 0; i < spriteRenderers.Length; i++)
        {
            originalSortLayer[i] = spriteRenderers[i].sortingOrder;
            spriteRenderers[i].sortingOrder = (int)(this.transform.position.y * Edible.sortLayerRatio) + originalSortLayer[i];
        }
    }

    public void ChangeSortLayerOrder()
    {
        for(int i=0; i<spriteRenderers.Length; i++)
        {
            spriteRenderers[i].sortingOrder = (int)(this.transform.position.y * Edible.sortLayerRatio) + originalSortLayer[i];
        }
    }

    /// <summary>
    /// Length stays 12.34 while the height grows: 0.27, 0.6, then 1.1. Any other level leaves the
    /// laser unchanged.
    /// </summary>
    public void ChangeLaser(int level)
    {
        if (level == 0)
        {
            laser.GetComponent<SpriteRenderer>().sprite = laserSprite[0];
            laserBoxcollider.size = new Vector2(12.34f,0.27f);
        }
        else if (level == 1)
        {
            laser.GetComponent<SpriteRenderer>().sprite = laserSprite[1];
            laserBoxcollider.size = new Vector2(12.34f, 0.6f);
        }
        else if (level == 2)
        {
            laser.GetComponent<SpriteRenderer>().sprite = laserSprite[2];
            laserBoxcollider.size = new Vector2(12.34f, 1.1f);
        }
    }

    IEnumerator ShootLaser()
    {
        while(true)
        {
            overseerSpriteR.sprite = overseerSprite[0];
            // The laser is hidden at the top of every cycle, so it is only active during the
            // 0.5-second window at the end of each loop.
            laser.SetActive(false);
            yield return new WaitForSeconds(coolTime);

            SoundManager.Instance.LaserSound();
            overseerSpriteR.sprite = overseerSprite[1];
            laser.SetActive(true);
            yield return new WaitForSeconds(0.5f);
        }
    }

    IEnumerator Movement()
    {
        while(true)
        {
            float timer = 0f;
            float dir = 1f;
            // One sign for both axes keeps each burst on the up-right or down-left diagonal in
            // local space.
            if (Random.Range(0f, 1f) > 0.5f)
            {
                dir = -1;
            }
            else
            {
                dir = 1f;
            }
            float v = moveSpeed * Random.Range(0.7f, 1.3f) * dir;
            float h = moveSpeed * Random.Range(0.7f, 1.3f) * dir;
            float tempRestTime = Random.Range(restTime * 0.5f, restTime * 1.5f);
            float tempMoveTime = Random.Range(1.5f, 2.5f);

            while (timer < tempMoveTime)
            {
                // t*(T - t) eases each burst in and out. With T = 2.5 it peaks at 1.5625 when t =
                // 1.25.
                float interpolation = -timer * timer + timer * tempMoveTime;
                transform.Translate(h * Time.deltaTime * interpolation, v * Time.deltaTime * interpolation, 0);
                timer += Time.deltaTime;
                // Overshoot is clamped back, pinning the unit to that edge for the rest of the
                // burst.
                if (transform.position.x > maxX || transform.position.x < minX || transform.position.y > maxY || transform.position.y < minY)
                {
                    transform.position = new Vector3(Mathf.Clamp(transform.position.x, minX, maxX), Mathf.Clamp(transform.position.y, minY, maxY), transform.position.z);
                }
                yield return null;
            }
            // The sort order is refreshed once per burst, at its resting position.
            ChangeSortLayerOrder();
            yield return new WaitForSeconds(tempRestTime);
        }
        
    }
}
