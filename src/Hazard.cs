/*
 * Moves an obstacle left at the player's speed plus its own, optionally bouncing between the
 * vertical limits, and damages the player once on contact before destroying itself. Start records
 * each child sprite's sorting order, scales damage with distance and randomizes speed by ±20%.
 * Every later re-sort builds on the recorded orders.
 */
using System.Collections;
using UnityEngine;

public class Hazard : MonoBehaviour {
    [HideInInspector]
    public int[] originalSortLayer;
    [HideInInspector]
    public SpriteRenderer[] spriteRenderers;

    public bool upDownMovement;
    public float leftMoveSpeed = 2;
    public float damage = 5;
    public float upDownSpeed = 5;

    private GameManager gameManager;

    void Awake()
    {
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    void Start () {
        InitSortLayerOrder();
        SetAbilityByDistance();
        leftMoveSpeed = Random.Range(leftMoveSpeed*0.8f, leftMoveSpeed*1.2f);

        if (upDownMovement)
		{
			StartCoroutine(MoveUpDown());
		}
	}
    
	public void InitSortLayerOrder()
	{
		// Original orders are stored so that each re-sort adds the y-based offset to the base
		// instead of stacking. With a ratio of 10, y −2.57 truncates to −25, so a base of 3
		// becomes −22.
		spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
		originalSortLayer = new int[spriteRenderers.Length];

		for(int k = 0; k < spriteRenderers.Length; k++)
		{
			originalSortLayer[k] = spriteRenderers[k].sortingOrder;
			spriteRenderers[k].sortingOrder = ((int)(this.transform.position.y * Edible.sortLayerRatio)) + originalSortLayer[k];
		}

	}

	/// <summary>
	/// InitSortLayerOrder must have filled both arrays before this runs.
	/// </summary>
	public void ChangeSortLayerOrder()
	{
		for (int k = 0; k < spriteRenderers.Length; k++)
		{
			spriteRenderers[k].sortingOrder = ((int)(this.transform.position.y * Edible.sortLayerRatio)) + originalSortLayer[k];
		}
	}
    
    void SetAbilityByDistance()
    {
		// Uses the same scaling as enemy damage: base 5 at distance 100, rate 0.01 and gate level
		// 2 gives 5 × 2 + 0.6 = 10.6.
		damage = damage * (1 + (gameManager.distance * gameManager.enemyDamageRate)) + (DataManager.Instance.gateLevel * gameManager.distance * gameManager.enemyDamageRate * 0.3f);
    }
    
    void Update () {

        transform.Translate(Vector2.left * (GameManager.playerMoveSpeed+leftMoveSpeed) * Time.deltaTime);
		
	}
    IEnumerator MoveUpDown()
    {
        bool upDir;
        // Starts up or down at even odds, then travels each way until it passes maxY or minY
        // before reversing, re-sorting every frame.
        if(0.5f > Random.Range(0f, 1f))
        {
            upDir = true;
        }
        else
        {
            upDir = false;
        }
        
        while(true)
        {
            if (upDir)
            {
                while (gameManager.maxY > this.transform.position.y)
                {
                    transform.Translate(Vector3.up * Time.deltaTime * upDownSpeed);
                    ChangeSortLayerOrder();
                    yield return null;
                }
            }
            else
            {
                while (gameManager.minY < this.transform.position.y)
                {
                    transform.Translate(Vector3.down * Time.deltaTime * upDownSpeed);
                    ChangeSortLayerOrder();
                    yield return null;
                }
            }

            ChangeSortLayerOrder();
            upDir = !upDir;
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.CompareTag("EndLine"))
        {
            Destroy(this.gameObject); 
        }

        if (coll.CompareTag("Player"))
        {
            // Player contact applies the scaled damage and destroys the hazard, so it can hit at
            // most once.
            GameManager gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
            gameManager.TakeDamage(damage);
            Destroy(this.gameObject);            
        }
    }

}
