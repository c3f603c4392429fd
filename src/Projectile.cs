/*
 * Flies an enemy projectile along its local x axis while it drifts left in world space at the
 * shared player move speed. Guided projectiles aim once at Player when enabled. It deactivates
 * after 10 s, on EndLine, or after damaging the player, so a reused object aims again when
 * re-enabled.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    private Vector3 targetPos;

    public float moveSpeed = 10.0f;
    [HideInInspector]
    public float damage = 0.0f;
    public bool guided = true;

    public bool explosionProjectile = false;

    private void OnEnable()
    {
        // OnDisable cancels this timer, so an early deactivation leaves no stale call to disable
        // the object after it is reused.
        Invoke("DeactiveGameObject", 10);

        if (guided)
        {
            if (GameObject.Find("Player") == null)
            {
                return;
            }

            targetPos = GameObject.Find("Player").transform.position;

            Vector3 dir = targetPos - transform.position;
            // A direction of (-1, 1) gives 135 degrees, which points local x up and to the left.
            float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }
    }

    private void OnDisable()
    {
        CancelInvoke();
    }

    private void Update()
    {
        transform.Translate(new Vector3(moveSpeed * Time.deltaTime, 0, 0), Space.Self);
        transform.Translate(Vector2.left * GameManager.playerMoveSpeed * Time.deltaTime, Space.World);
    }

    private void DeactiveGameObject()
    {
        gameObject.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.CompareTag("Player"))
        {
            GameManager gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();

            gameManager.TakeDamage(damage);

            gameObject.SetActive(false);

            if (explosionProjectile)
            {
                gameManager.ActiveExplosionEffect(GameObject.Find("Player").transform.position, 2);
            }
        }

        if (coll.CompareTag("EndLine"))
        {
            gameObject.SetActive(false);
        }
        
    }
}
