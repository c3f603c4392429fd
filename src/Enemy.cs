/*
 * Runs an enemy that either holds its ground or flees with an up-and-down wander, and that splits
 * into meat pieces once its last hit point is gone. Start randomizes speed by ±20%, scales damage
 * with run distance, counts armor into hp, picks a behavior in SetDirection, and starts one Shoot
 * coroutine per shoot position when any weapon exists. Each hit goes through
 * ExcuteDamagedAndKnockback, which strips one armor piece and knocks the enemy back while shooting
 * is paused, then calls SetDirection again. The object destroys itself 15 seconds after Start
 * unless ChangeMeat destroys it sooner.
 */
using System.Collections;
using UnityEngine;

public class Enemy : Edible
{
    [Header("STATE")]
    public float damage = 10;
    public float projectileShootDelay = 3f;
    public float reflectionDamage = 10; //내 총알 맞으면 나에게 데미지
    public int projectileNum;
    public int meatNumber = 2;
    public int hp = 1;
    /// <summary>
    /// Set by SetAbility: true when the weapon array has any entry. It gates both shooting and the
    /// standing behavior.
    /// </summary>
    private bool equippedWeapon;
    public bool reflectionDamagable;
    public bool smallMeat;
    public bool isGiant = false;
    public bool isRider = false;
    public float leftSpeed;

    public GameObject[] armor;
    public GameObject[] weapon;

    public Transform[] shootPos;

    /// <summary>
    /// Move speed captured in Awake, before Start's ±20% randomization. The fleeing branch of
    /// SetDirection restores this value.
    /// </summary>
    private float originalSpeed;

    public SpriteRenderer bodySpriteRenderer;
    public Sprite body_idle;
    public Sprite body_runaway;
    public Sprite body_damaged;
    Animator animator;
    GameManager gameManager;

    public GameObject body;
    SpriteRenderer bodySpriteR;

    public GameObject shadow;
    public Sprite[] meatSprites;
    /// <summary>
    /// Raised while a knockback plays. Each Shoot loop checks it and exits as soon as it is set.
    /// </summary>
    bool cantShoot = false;

    [HideInInspector]
    public bool isEatten = false;
    /// <summary>
    /// Keeps knockbacks from overlapping: a new hit is ignored while one is in progress, unless the
    /// caller allows continuous attacks.
    /// </summary>
    bool isAttacked = false;
    [HideInInspector]
    public bool eattenInstantly;

    protected override void Awake()
    {
        base.Awake();
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        animator = GetComponentInChildren<Animator>();

        if(isRider)
        {
            shadow.transform.localPosition = new Vector3(-0.12f, -0.84f, 0f);
        }

        originalSpeed = moveSpeed;
        bodySpriteR = body.GetComponent<SpriteRenderer>();
    }

    protected override void Start()
    {
        base.Start();

        // Example: a base speed of 5 becomes a value between 4 and 6. SetDirection may then
        // overwrite it.
        moveSpeed = Random.Range(moveSpeed * 0.8f, moveSpeed * 1.2f);
        // SetAbilityByDistance runs before shooting starts so projectiles receive scaled damage.
        // SetAbility must precede SetDirection and the weapon check, because it sets
        // equippedWeapon and hp.
        SetAbilityByDistance();
        SetAbility();
        SetDirection();

        if (equippedWeapon)
        {
            for (int i = 0; i < shootPos.Length; i++)
            {
                StartCoroutine(Shoot(i));
            }
            
        }

        Destroy(this.gameObject, 15f);
    }

    void SetAbilityByDistance()
    {
		// Damage grows linearly with distance, plus a gate-level bonus. Example: damage 10,
		// distance 100, rate 0.01 and gateLevel 2 give 10 × 2 + 2 × 100 × 0.01 × 0.3 = 20.6.
		damage = damage * (1 + (gameManager.distance * gameManager.enemyDamageRate)) + (DataManager.Instance.gateLevel * gameManager.distance * gameManager.enemyDamageRate * 0.3f);
		
        if(reflectionDamagable)
        {
			// Reflection damage is scaled the same way, but only for enemies flagged as
			// reflection-damagable.
			reflectionDamage = reflectionDamage * (1 + (gameManager.distance * gameManager.enemyDamageRate)) + (DataManager.Instance.gateLevel * gameManager.distance * gameManager.enemyDamageRate * 0.3f);
		}
    }

    public void ChangeMeat()
    {
        // Splits the enemy into meatNumber pooled pieces, small or big according to smallMeat. A
        // meatNumber of 0 spawns nothing and just destroys the enemy.
        GameObject[] pieces = new GameObject[meatNumber];

        if (smallMeat)
        {
            for (int i = 0; i < pieces.Length; i++)
            {
                pieces[i] = ObjectPooler.current.GetPooledSmallMeat();
                pieces[i].SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < pieces.Length; i++)
            {
                pieces[i] = ObjectPooler.current.GetPooledBigMeat();
                pieces[i].SetActive(true);
            }
        }

        for (int i = 0; i < pieces.Length; i++)
        {
			// Each piece gets 67% of the enemy's experience and healing, so two pieces carry 134%
			// in total. For example, exp 30 becomes 20.1 per piece.
			pieces[i].GetComponent<Edible>().increaseExpAmount = this.increaseExpAmount * 0.67f;
			pieces[i].GetComponent<Edible>().recoverHealthAmount = this.recoverHealthAmount * 0.67f;
            pieces[i].transform.position = this.transform.position;
            pieces[i].transform.rotation = Quaternion.identity;
            pieces[i].SetActive(true);
            pieces[i].GetComponent<Meat>().StartCorSpiltMeat();
        }

        Destroy(this.gameObject);
    }

    void SetAbility()
    {
        // Any weapon entry makes the enemy armed, whether or not that object is active.
        if(weapon.Length <= 0)
        {
            equippedWeapon = false;            
        }
        else
        {
            equippedWeapon = true;
        }      
        
        // Each armor entry adds one hit point. Base hp 1 with two armor pieces gives 3, so the
        // third hit turns the enemy into meat.
        for(int i = 0; i < armor.Length; i++)
        {
            hp++;
        }
    }
    
    void SetDirection()
    {
        // Armed, armored or giant enemies stand still with the idle sprite. The exception is
        // riders that still have armor, which move at a negative speed drawn from leftSpeed ±20%.
        // Every other enemy flees with the runaway sprite, its original speed, an animation rate
        // tied to speed, and the vertical wander.
        if(equippedWeapon || hp > 1 || isGiant)
        {
            animator.speed = 1f;
            bodySpriteRenderer.sprite = body_idle;

            if(isRider)
            {
                if (hp > 1)
                {
                    this.moveSpeed = -Random.Range(leftSpeed * 0.8f, leftSpeed * 1.2f);
                }
                else
                {
                    this.moveSpeed = 0;
                }
            }
            else
            {
                this.moveSpeed = 0;
            }      
            
        }
        else
        {
            bodySpriteRenderer.sprite = body_runaway;
            moveSpeed = originalSpeed;            
            animator.enabled = true;
            animator.SetTrigger("Runaway");
            // Faster runners animate faster. Abs keeps the rate positive.
            animator.speed = Mathf.Abs(moveSpeed);
            StartCoroutine(MoveUpDown());
        }

    }    
    
    IEnumerator MoveUpDown()
    {
        while(true)
        {
            // Each leg picks a fresh speed and an up or down direction at even odds.
            float upDownSpeed = Random.Range(0.15f, 0.25f);
            Vector3 dir;

            if(Random.Range(0f, 1f) > 0.5f)
            {
                dir = Vector3.up;
            }
            else
            {
                dir = Vector3.down;
            }

            float timer = 0f;
            // The bound is redrawn every frame, so a leg ends somewhere between 1.2 and 1.6
            // seconds.
            while(timer < Random.Range(1.2f, 1.6f))
            {
                transform.Translate(dir * upDownSpeed * Time.deltaTime);

                // Clamping keeps the enemy inside the game manager's vertical band.
                if(this.transform.position.y > gameManager.maxY || this.transform.position.y < gameManager.minY)
                {
                    this.transform.position = new Vector3(transform.position.x, 
                        Mathf.Clamp(transform.position.y, gameManager.minY, gameManager.maxY), transform.position.z);
                }

                timer += Time.deltaTime;
                yield return null;
            }

            // Sorting order is refreshed only between legs, followed by a 0.6–1 second pause.
            ChangeSortLayerOrder();
            yield return new WaitForSeconds(Random.Range(0.6f, 1f));
        }
    }

    /// <summary>
    /// Effects and sound play on every call, even when the coroutine then ignores the hit.
    /// </summary>
    public void ExcuteDamagedAndKnockback(float knockbackAmount, Transform attackingTransform, bool canContinousAttack)
    {
        gameManager.ActiveBleedEffect(this.transform.position);
        SoundManager.Instance.EnemyAttackedSound();
        StartCoroutine(DamagedAndKnockback(knockbackAmount, attackingTransform, canContinousAttack));
    }

    IEnumerator DamagedAndKnockback(float knockbackAmount, Transform attackingTransform, bool canContinousAttack)
    {
        if(!this.isAttacked || canContinousAttack)
        {
            isAttacked = true;

            // With hp above 1, the hit removes the first still-active armor piece and one hp. At
            // hp 1 the enemy turns into meat instead.
            if (hp > 1)
            {
                StartCoroutine(DamagedColorAnimation());
                cantShoot = true; //shoot중지
                for (int i = 0; i < armor.Length; i++)
                {
                    if (armor[i].activeSelf)
                    {
                        armor[i].SetActive(false);
                        break;
                    }
                }
                this.hp--;

                // A rider that loses its last armor piece gets the dismounted shadow offset and
                // the idle animation.
                if (isRider && hp <= 1)
                {
                    shadow.transform.localPosition = new Vector3(-0.03f, -0.51f, 0f);
                    animator.SetTrigger("Idle");
                }

                this.bodySpriteRenderer.sprite = body_damaged;
                this.moveSpeed = knockbackAmount;
                this.animator.speed = 0f;

                // The push is vertical and away from the attacker. movementY is applied per
                // second, so over 0.5 s the enemy moves about half that offset, clamped to the
                // band.
                float movementY = (this.transform.position - attackingTransform.position).y;
                float timer = 0f;

                while (timer <= 0.5f)
                {
                    transform.Translate(Vector3.up * movementY * Time.deltaTime);

                    if (this.transform.position.y > gameManager.maxY || this.transform.position.y < gameManager.minY)
                    {
                        this.transform.position = new Vector3(transform.position.x,
                            Mathf.Clamp(transform.position.y, gameManager.minY, gameManager.maxY), transform.position.z);
                    }


                    // moveSpeed starts at knockbackAmount and falls by twice that per second, so
                    // it reaches about zero at 0.5 s. With knockback 4: 4 − 4 × 0.5 × 2 = 0.
                    moveSpeed -= knockbackAmount * Time.deltaTime * 2f;
                    timer += Time.deltaTime;
                    yield return null;
                }


                ChangeSortLayerOrder();
                this.animator.speed = Mathf.Abs(moveSpeed);
                // SetDirection re-picks the behavior from the reduced hp, so an unarmed, non-giant
                // enemy that has lost its last armor starts fleeing.
                SetDirection();
                cantShoot = false; //shoot 활성화
            }
            else
            {
                ChangeMeat();
            }

            isAttacked = false;
        }
    }

	IEnumerator DamagedColorAnimation()
	{
		float lerpVal = 0;
		// lerpVal rises by 5 per second, fading the body from red back to white in about 0.2
		// seconds.
		while(lerpVal <= 1)
		{
			this.bodySpriteR.color = Color.Lerp(Color.red, Color.white, lerpVal);
			lerpVal += Time.deltaTime * 5;
			yield return null;
		}
		this.bodySpriteR.color = Color.white;
	}

    IEnumerator Shoot(int shootPosNum)
    {
        // The first shot comes after 30–50% of the delay, which staggers enemies and shoot
        // positions.
        yield return new WaitForSeconds(Random.Range(projectileShootDelay * 0.3f, projectileShootDelay * 0.5f));

        // projectileNum selects the pattern: 0 fires single guided pool-0 shots, 1 fires single
        // guided pool-1 shots, and 2 fires a fan of three unguided pool-0 shots. Any other value
        // fires nothing.
        if(projectileNum == 0)
        {
            while (!gameManager.gameOver && !cantShoot)
            {
                var bullet = ObjectPooler.current.GetPooledProjectile0();

                if (bullet != null)
                {
                    bullet.GetComponent<Projectile>().guided = true;
                    bullet.transform.position = shootPos[shootPosNum].transform.position;
                    bullet.transform.rotation = Quaternion.identity;
                    bullet.GetComponent<Projectile>().damage = damage;
                    bullet.SetActive(true);
                }

                // The sound plays even when the pool returned no bullet.
                SoundManager.Instance.PistolSound();
                yield return new WaitForSeconds(Random.Range(projectileShootDelay * 0.6f, projectileShootDelay * 1.4f));
            }
        }
        else if(projectileNum == 1)
        {
            while (!gameManager.gameOver && !cantShoot)
            {
                var bullet = ObjectPooler.current.GetPooledProjectile1();

                if (bullet != null)
                {
                    bullet.GetComponent<Projectile>().guided = true;
                    bullet.transform.position = shootPos[shootPosNum].transform.position;
                    bullet.transform.rotation = Quaternion.identity;
                    bullet.GetComponent<Projectile>().damage = damage;
                    bullet.SetActive(true);
                }

                SoundManager.Instance.LauncherSound();
                yield return new WaitForSeconds(Random.Range(projectileShootDelay * 0.6f, projectileShootDelay * 1.4f));
            }
        }

        else if (projectileNum == 2)
        {
            while (!gameManager.gameOver && !cantShoot)
            {
                for(int i=0; i<3; i++)
                {
                    var bullet = ObjectPooler.current.GetPooledProjectile0();

                    if (bullet != null)
                    {
                        bullet.GetComponent<Projectile>().guided = false;
                        bullet.transform.position = shootPos[shootPosNum].transform.position;
                        // The fan covers 160°, 180° and 200°, spreading 20° to either side of
                        // 180°.
                        bullet.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 160f + 20f * i));
                        bullet.GetComponent<Projectile>().damage = damage;
                        bullet.SetActive(true);
                    }
                }

                
                SoundManager.Instance.PistolSound();
                // Fan volleys use the fixed delay, while single shots vary between 60% and 140% of
                // it.
                yield return new WaitForSeconds(projectileShootDelay);
            }
        }
    }
}
