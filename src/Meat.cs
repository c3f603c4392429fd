/*
 * Edible meat piece that takes a random sprite each time it is enabled. On request it flings
 * itself a short way along a random diagonal, clamped vertically to minY..maxY, then refreshes its
 * Edible sort order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Meat : MonoBehaviour
{
    public SpriteRenderer spriteR;
    public Sprite[] meatImage;
    private Edible edible;
    public float splitSpeed = 10;
    public float maxY = 1f;
    public float minY = -2.8f;
    
    void Awake()
    {
        edible = GetComponent<Edible>();
    }

    void OnEnable()
    {
        // Runs on every activation, so a pooled piece gets a new look on each reuse.
        spriteR.sprite = meatImage[Random.Range(0, meatImage.Length)];
    }

    public void StartCorSpiltMeat()
    {
        StartCoroutine(SplitMeat());
    }

    IEnumerator SplitMeat()
    {
        float timer = 0f;
        float dir = 1f;
        if (Random.Range(0f, 1f) > 0.5f)
        {
            dir = -1;
        }
        else
        {
            dir = 1f;
        }
        float v = splitSpeed * Random.Range(0.7f, 1.3f) * dir;
        // The same sign on both axes keeps the fling on the up-right or down-left diagonal.
        float h = splitSpeed * Random.Range(0.7f, 1.3f) * dir;
        float tempMoveTime = Random.Range(0.3f, 0.5f);

        while (timer < tempMoveTime)
        {
            // 4*(T² - t²) starts at 4T² and falls to zero at t = T. With T = 0.4 it begins at
            // 0.64, so the piece moves fastest at first and slows to a stop.
            float interpolation = -(timer*timer - tempMoveTime*tempMoveTime) * 4;
            transform.Translate( h * Time.deltaTime * interpolation, v * Time.deltaTime * interpolation, 0);
            timer += Time.deltaTime;
            if (transform.position.y > maxY || transform.position.y < minY)
            {
                transform.position = new Vector3(transform.position.x, Mathf.Clamp(transform.position.y,minY,maxY), transform.position.z);
            }
            yield return null;
        }
        // The sort order is set once, after the fling ends at its final y.
        edible.ChangeSortLayerOrder();
    }
}
