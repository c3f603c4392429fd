/*
 * Runs a tank that fires a missile every projectileShootDelay seconds until the game ends, passing
 * each missile its distance-scaled damage, and explodes against the player. Damage scaling happens
 * in Start before the shooting coroutine begins, so even the first missile gets the scaled value.
 */
using System.Collections;
using UnityEngine;

public class Tank : Edible
{
    [Header("STATE")]
    public float damage = 10;
    public float projectileShootDelay = 3f;
    public float explosionDamage = 50;

    public Transform shootPos;
    GameManager gameManager;

    public GameObject missile;
    

    protected override void Awake()
    {
        base.Awake();
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    protected override void Start()
    {
        base.Start();

        moveSpeed = Random.Range(moveSpeed * 0.8f, moveSpeed * 1.2f);
        SetAbilityByDistance();
        StartCoroutine(Shoot());
    }

    void SetAbilityByDistance()
    {
		damage = damage * (1 + (gameManager.distance * gameManager.enemyDamageRate)) + (DataManager.Instance.gateLevel * gameManager.distance * gameManager.enemyDamageRate * 0.3f);
        // Explosion damage uses the same formula: 50 at distance 100, rate 0.01 and gate level 2
        // gives 100.6.
        explosionDamage = explosionDamage * (1 + (gameManager.distance * gameManager.enemyDamageRate)) + (DataManager.Instance.gateLevel * gameManager.distance * gameManager.enemyDamageRate * 0.3f);
    }

    IEnumerator Shoot()
    {
        while (!gameManager.gameOver)
        {
			// A new missile is instantiated for each shot. The first one fires immediately.
			GameObject cannon = Instantiate(missile, shootPos.transform.position, Quaternion.identity);
            cannon.GetComponent<TankMissile>().damage = damage;
			yield return new WaitForSeconds(projectileShootDelay);
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        // On player contact the tank plays effect 0 and deals explosion damage but stays alive.
        // Only EndLine removes it.
        if (coll.CompareTag("Player"))
        {
			gameManager.ActiveExplosionEffect(this.gameObject.transform.position, 0);
			gameManager.TakeDamage(explosionDamage);  
        }

		if (coll.CompareTag("EndLine"))
		{
			Destroy(this.gameObject); 
            
		}
    }
}
