/*
 * Holds a rocket until it reaches a set x position, shakes it in place for a while, then dashes it
 * forward. It deals distance-scaled explosion damage when it touches the player. Start scales the
 * damage first and then launches the single wait-and-dash coroutine.
 */
using System.Collections;
using UnityEngine;

public class Rocket : Edible
{
    GameManager gameManager;
    public float explosionDamage = 30;
	public float waitXPos = 5;
	public float waitTime = 2;
	public float shakeSpeed = 30f;
	public float shakeAmount = 0.1f;
	public float dashSpeed = 10f;
    
    protected override void Awake()
    {
        base.Awake();
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    protected override void Start()
    {
        base.Start();
        
        SetAbilityByDistance();
		StartCoroutine(WaitAndDash());
    }
	
	IEnumerator WaitAndDash()
	{
		float timer = 0;
		// Waits until the rocket's x is at or below waitXPos.
		while(transform.position.x > waitXPos)
		{
			yield return null;
		}
		
		// In boost state the shake and launch sound are skipped, and the dash starts at once.
		if(!gameManager.boostState)
		{
			while(waitTime > timer)
			{
				// The timer only advances while time is running, so a pause does not shorten the
				// shake. Each frame's sideways step oscillates by up to shakeAmount.
				if(Time.timeScale != 0)
				{
					moveSpeed = GameManager.playerMoveSpeed;
					
					this.transform.Translate(Vector3.right * Mathf.Sin(Time.time * shakeSpeed) * shakeAmount);
					timer += Time.deltaTime;
				}
				yield return null;
			}
    	
			SoundManager.Instance.RocketStartSound();
		}
        moveSpeed = -dashSpeed;        
	}

    void SetAbilityByDistance()
    {
        explosionDamage = explosionDamage * (1 + (gameManager.distance * gameManager.enemyDamageRate)) + (DataManager.Instance.gateLevel * gameManager.distance * gameManager.enemyDamageRate * 0.3f);
    }

    
    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.CompareTag("Player"))
        {          
            // The explosion effect is skipped during puff, boost or summon states, but the damage
            // is applied in every case.
            if(!gameManager.puffState && !gameManager.boostState && !gameManager.motherMaggotSummonState)
            {   
                gameManager.ActiveExplosionEffect(this.gameObject.transform.position, 1);
            }
            gameManager.TakeDamage(explosionDamage);
        }              
    }
}
