/*
 * Wandering unit that drifts in random diagonal bursts inside the minX..maxX and minY..maxY box.
 * Every coolTime seconds it spawns a parasite at its position, showing a firing sprite for 0.3
 * seconds. Movement and shooting run as two independent endless coroutines, started after the sort
 * orders are set up. The sorting order of every child SpriteRenderer is its original order plus
 * the current y scaled by Edible.sortLayerRatio, and it is recomputed after each burst.
 */
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class Infestor : MonoBehaviour
{
    public SpriteRenderer infestorSpriteR;
    public Sprite[] infestorSprite;
    public GameObject parasite;

    [HideInInspector]
    public int[] originalSortLayer;
    [HideInInspector]
    public SpriteRenderer[] spriteRenderers;

    public float maxX;
    public float minX;
    public float maxY;
    public float minY;
    public float coolTime = 10f;
    public float moveSpeed = 2f;
    public float restTime = 3f;


    void Start()
    {
        InitSortLayerOrder();
        StartCoroutine(Movement());
        StartCoroutine(ShootParasite());
    }

    public void InitSortLayerOrder()
    {
        spriteRenderers = GetComponentsInChildren<SpriteRenderer>();

        // Original orders are kept so later updates add the y offset to them instead of
        // compounding on already shifted values.
        originalSortLayer = new int[spriteRenderers.Length];
        for (int i = 0; i < spriteRenderers.Length; i++)
        {
            originalSortLayer[i] = spriteRenderers[i].sortingOrder;
            // For example, with y = -1.5 and a ratio of 10 the offset is -15, so an original order
            // of 2 becomes -13.
            spriteRenderers[i].sortingOrder = (int)(this.transform.position.y * Edible.sortLayerRatio) + originalSortLayer[i];
        }
    }

    public void ChangeSortLayerOrder()
    {
        // Needs InitSortLayerOrder to have run first so both arrays exist and match in length.
        for (int i = 0; i < spriteRenderers.Length; i++)
        {
            spriteRenderers[i].sortingOrder = (int)(this.transform.position.y * Edible.sortLayerRatio) + originalSortLayer[i];
        }
    }

    IEnumerator ShootParasite()
    {
        while (true)
        {
            yield return new WaitForSeconds(coolTime);

            // Index 1 is the firing pose and index 0 the idle one, so the array needs at least two
            // sprites.
            infestorSpriteR.sprite = infestorSprite[1];
            Instantiate(parasite, this.transform.position, Quaternion.identity);
            SoundManager.Instance.PlayerShootSound();

            yield return new WaitForSeconds(0.3f);
            infestorSpriteR.sprite = infestorSprite[0];
        }
    }

    IEnumerator Movement()
    {
        while (true)
        {
            float timer = 0f;
            float dir = 1f;
            // One sign is drawn for both axes, so each burst heads up-right or down-left in local
            // space, never a mixed diagonal.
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
                // interpolation = t*(T - t), a parabola that is zero at both ends and peaks at
                // T/2. With T = 2 it reaches 1 at t = 1, so each burst eases in and out.
                float interpolation = -timer * timer + timer * tempMoveTime;
                transform.Translate(h * Time.deltaTime * interpolation, v * Time.deltaTime * interpolation, 0);
                timer += Time.deltaTime;
                // Any overshoot is clamped back into the box, which pins the unit to that edge for
                // the rest of the burst.
                if (transform.position.x > maxX || transform.position.x < minX || transform.position.y > maxY || transform.position.y < minY)
                {
                    transform.position = new Vector3(Mathf.Clamp(transform.position.x, minX, maxX), Mathf.Clamp(transform.position.y, minY, maxY), transform.position.z);
                }
                yield return null;
            }
            // The sort order is updated once per burst, after it stops, not every frame.
            ChangeSortLayerOrder();
            yield return new WaitForSeconds(tempRestTime);
        }
    }
}
