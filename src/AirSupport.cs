/*
 * Moves a support carrier leftward across the screen, faster than the scrolling world, and drops a
 * short burst of enemies from spawnPos while it travels. Each dropped enemy falls straight down
 * for a random moment with its collider off. It then gets its sort order refreshed for its new
 * height and becomes collidable again. The carrier removes itself on touching the EndLine trigger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AirSupport : MonoBehaviour
{
    public GameObject[] spawnEnemy;
    public Transform spawnPos;
    private GameManager gameManager;
    public float leftMoveSpeed = 2f;
    private void Awake()
    {
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }
    private void Start()
    {
        if (!gameManager.puffState && !gameManager.boostState && !gameManager.motherMaggotSummonState)
        {
            SoundManager.Instance.AirSupportSound();
        }
        StartCoroutine(SpawnEnemy());
    }
    private void Update()
    {
        // The carrier's speed adds leftMoveSpeed to the world scroll speed, so with
        // playerMoveSpeed 5 and leftMoveSpeed 2 it travels 7 units per second.
        transform.Translate(Vector2.left * (GameManager.playerMoveSpeed + leftMoveSpeed) * Time.deltaTime);
    }
    private IEnumerator SpawnEnemy()
    {
        for (int i = 0; i < Random.Range(3, 5); i++)
        {
            if (!gameManager.puffState && !gameManager.boostState && !gameManager.motherMaggotSummonState)
            {
                GameObject enemyGB = Instantiate(spawnEnemy[Random.Range(0, spawnEnemy.Length)], spawnPos.position, Quaternion.identity);
                StartCoroutine(MoveDownEnemy(enemyGB.transform));
                yield return new WaitForSeconds(0.3f);
            }
        }
    }
    private IEnumerator MoveDownEnemy(Transform enemyTransform)
    {
        enemyTransform.GetComponent<Collider2D>().enabled = false;
        float downTime = Random.Range(0.15f, 0.45f);
        float timer = 0f;
        // The enemy falls at 8 units per second until downTime runs out or it reaches
        // gameManager.minY, whichever comes first.
        while (timer < downTime && gameManager.minY < enemyTransform.position.y)
        {
            enemyTransform.Translate(Vector3.down * 8f * Time.deltaTime);
            timer += Time.deltaTime;
            yield return null;
        }
        enemyTransform.GetComponent<Enemy>().ChangeSortLayerOrder();
        enemyTransform.GetComponent<Collider2D>().enabled = true;
    }
    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.CompareTag("EndLine"))
        {
            Destroy(gameObject);
        }
    }
}
