/*
 * Gives pickups a leftward drift relative to the world scroll, depth sorting by height, and
 * removal at the EndLine, either destroyed or deactivated for pooling.
 */
using UnityEngine;

public class Edible : MonoBehaviour
{
    public bool notEatable;
    public bool isObjectPool;
    public bool coin;
    public bool meat;
    /// <summary>
    /// The negative ratio makes lower objects draw in front: at y = -2.5, a renderer gets 2500 plus
    /// its own order.
    /// </summary>
    public static float sortLayerRatio = -1000f;
    public float moveSpeed = 2f;
    public float recoverHealthAmount = 5f;
    public float increaseExpAmount = 1f;
    public double dropGold = 1d;
    [HideInInspector]
    public int[] originalSortLayer;
    [HideInInspector]
    public SpriteRenderer[] spriteRenderers;
    protected virtual void Awake()
    {
    }
    protected virtual void Start()
    {
        InitSortLayerOrder();
    }
    /// <summary>
    /// Saves each child renderer's own order. It must run before ChangeSortLayerOrder, which reuses
    /// those saved values after the object moves.
    /// </summary>
    public void InitSortLayerOrder()
    {
        spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
        originalSortLayer = new int[spriteRenderers.Length];
        for (int i = 0; i < spriteRenderers.Length; i++)
        {
            originalSortLayer[i] = spriteRenderers[i].sortingOrder;
            spriteRenderers[i].sortingOrder = (int)(transform.position.y * sortLayerRatio) + originalSortLayer[i];
        }
    }
    public void ChangeSortLayerOrder()
    {
        for (int i = 0; i < spriteRenderers.Length; i++)
        {
            spriteRenderers[i].sortingOrder = (int)(transform.position.y * sortLayerRatio) + originalSortLayer[i];
        }
    }
    private void Update()
    {
        // Moves left at playerMoveSpeed minus moveSpeed, so with 5 and 2 it drifts 3 units per
        // second.
        transform.Translate(Vector2.left * (GameManager.playerMoveSpeed - moveSpeed) * Time.deltaTime);
    }
    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.CompareTag("EndLine"))
        {
            if (!isObjectPool)
            {
                Destroy(gameObject);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}
