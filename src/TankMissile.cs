/*
 * Flies a missile left at its own speed plus the player's. On hitting the player it applies the
 * damage Tank assigned and plays an explosion unless a puff, boost or summon state is active, then
 * removes itself. Reaching EndLine also removes it.
 */
using UnityEngine;

public class TankMissile : MonoBehaviour
{
    public float moveSpeed = 20f;
    [HideInInspector]
    public float damage;
    void Update()
    {
        transform.Translate(Vector3.left * (this.moveSpeed+GameManager.playerMoveSpeed) * Time.deltaTime);
    }
    
    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.CompareTag("Player"))
        {
            GameManager gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
            gameManager.TakeDamage(this.damage);
            if(!gameManager.puffState && !gameManager.boostState && !gameManager.motherMaggotSummonState)
            {
                gameManager.ActiveExplosionEffect(this.transform.position, 1);
            }
            Destroy(this.gameObject); 
        }
        if(coll.CompareTag("EndLine"))
        {
            Destroy(this.gameObject);
        }
    }


}
