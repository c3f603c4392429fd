/*
 * Scrolls floor and wall sprites left every frame at GameManager.playerMoveSpeed once
 * StartScrollingBG is called. Pieces that leave the screen on the left are moved back to the
 * right. Recycled walls also get a random sprite and a higher sorting order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BGMove : MonoBehaviour
{
    //-------------------------- floor
    //-- 바닥 transform
    public Transform[] floorTransform;
    //-- 바닥 SpirteRenderer
    public SpriteRenderer floorSpriteRenderer;
    //-- 바닥 스프라이트 너비
    private float floorBounds;

    //-------------------------- wall
    //-- 벽 sprite
    public Sprite[] wallSprite;
    //-- 벽 transform
    public Transform[] wallTransform;
    //-- 벽 SpirteRenderer
    private SpriteRenderer[] wallSpriteRenderer;
    //-- 벽 재배치 기준 x
    public float wallMinX = -11f;
    public float wallMaxX = 16.5f;
    
    void Start()
    {
        //-- wall spriteRenderer 할당
        wallSpriteRenderer = new SpriteRenderer[wallTransform.Length];

        // Caches one renderer per wall, matched by index, so WallScrolling can swap sprites
        // without calling GetComponent every frame.
        for (int i = 0; i < wallTransform.Length; i++)
        {
            wallSpriteRenderer[i] = wallTransform[i].GetComponent<SpriteRenderer>();
        }

        //-- floor 너비 계산
        floorBounds = floorSpriteRenderer.bounds.size.x;
    }

    public void StartScrollingBG()
    {
        StartCoroutine(StartScrolling());
    }

    /// <summary>
    /// The loop never ends, so scrolling continues until the coroutine is stopped or the object is
    /// disabled.
    /// </summary>
    private IEnumerator StartScrolling()
    {
        while (true)
        {
            FloorScrolling();
            WallScrolling();

            yield return null;
        }
    }

    private void FloorScrolling()
    {
        for (int i = 0; i < floorTransform.Length; i++)
        {
            floorTransform[i].Translate(Vector2.left * GameManager.playerMoveSpeed * Time.deltaTime);

            // A piece is wrapped once its x reaches minus one width. Moving it right by two widths
            // fits two tiles placed end to end: with a width of 20, a tile at -20 jumps to +20.
            if (floorTransform[i].position.x <= (-floorBounds))
            {
                floorTransform[i].position += Vector3.right * 2f * floorBounds;
            }
        }
    }

    private void WallScrolling()
    {
        for (int i = 0; i < wallTransform.Length; i++)
        {
            wallTransform[i].Translate(Vector2.left * GameManager.playerMoveSpeed * Time.deltaTime);

            if (wallTransform[i].position.x <= wallMinX)
            {
                // The wall is moved a fixed 22 units, independent of wallMaxX and the sprite size.
                wallTransform[i].position += Vector3.right * 22f;
                wallSpriteRenderer[i].sprite = wallSprite[Random.Range(0, wallSprite.Length)];
                // Raising the order by the wall count puts each recycled wall above all the walls
                // that have not been recycled since.
                wallSpriteRenderer[i].sortingOrder += wallSpriteRenderer.Length;
            }
        }
    }
}
