/*
 * Moves the player up while the left mouse button is held and down otherwise, clamped between minY
 * and maxY, once the game has started and until it is over. Trigger contacts either knock back an
 * enemy with hp above 1 or consume the object. Each consumption ends in Eat, which adds scaled
 * health, experience and gold and refreshes GameManager's UI. Three firing loops, each restarted
 * through its Start method, spawn projectile prefabs on timers and hold fire during puff, boost or
 * mother-maggot summon states.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour
{
    public float knockbackPower = 30.0f;
    public float upDownSpeed = 6.5f;
    public double sumOfGoldThisRound;

    public float maxY = 3.0f;
    public float minY = -2.4f;

    GameManager gameManager;

    public SpriteRenderer faceSR;
    public Sprite face_eat;
    public Sprite face_idle;
    private float eatMotionTime = 0.0f;
    /// <summary>
    /// Set while EatingMotion shows the eating face, so overlapping calls do not start a second
    /// sprite loop.
    /// </summary>
    private bool eattingState = false;

    public GameObject hedgehogProjectile;
    public GameObject scarabProjectile;
    public GameObject thirdEyeProjectile;

    public float hedgehogCoolTime = 3.5f;
    public float scarabCoolTime = 6.5f;

    // save coroutine
    private Coroutine hedgehogCor = null;
    private Coroutine scarabCor = null;
    private Coroutine thirdEyeCor = null;

    private void Awake()
    {
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    private void Update()
    {
        if (!GameManager.gameStart || gameManager.gameOver)
        {
            return;
        }

        if (Input.GetMouseButton(0))
        {
            transform.Translate(Vector3.up * upDownSpeed * Time.deltaTime);
        }
        else
        {
            transform.Translate(Vector3.down * upDownSpeed * Time.deltaTime);
        }

        // Clamping after the move pulls back any overshoot, so with the default maxY a y of 3.05
        // becomes 3.0.
        transform.position = new Vector3(transform.position.x, Mathf.Clamp(transform.position.y, minY, maxY), transform.position.z);
    }

    private IEnumerator EatingMotion()
    {
        // The reset runs before the guard. A second bite during an active motion zeroes the shared
        // timer that the running loop reads, which keeps the eating face up for another 0.3
        // seconds, while the new call itself ends at once.
        eatMotionTime = 0;
        if (eattingState == false)
        {
            eattingState = true;
            faceSR.sprite = face_eat;
            while (eatMotionTime < 0.3f)
            {
                eatMotionTime += 0.1f;
                yield return new WaitForSeconds(0.1f);
            }

            eattingState = false;
            faceSR.sprite = face_idle;
            eatMotionTime = 0;
        }
    }

    /// <summary>
    /// Stopping the stored coroutine first makes each call replace the running loop rather than add
    /// a second one, so the latest number wins. The new loop fires on its first pass without
    /// waiting.
    /// </summary>
    public void StartShootHedgehogProjectile(int number)
    {
        if(hedgehogCor != null)
        {
            StopCoroutine(hedgehogCor);
        }
        hedgehogCor = StartCoroutine(ShootHedgehogProjectile(number));
    }

    private IEnumerator ShootHedgehogProjectile(int number)
    {
        while(!gameManager.gameOver)
        {
            //퍼프 상태와 부스트 상태에서는 공격을 하지 않는다.
            if(!gameManager.puffState && !gameManager.boostState && !gameManager.motherMaggotSummonState)
            {
                SoundManager.Instance.PlayerShootSound();
                for (int i = 0; i < number; i++)
                {
                    Instantiate(hedgehogProjectile, transform.position, Quaternion.identity);
                }
            }
            
            yield return new WaitForSeconds(hedgehogCoolTime);
        }
    }

    public void StartShootScarabProjectile(int number)
    {
        if (scarabCor != null)
        {
            StopCoroutine(scarabCor);
        }
        scarabCor = StartCoroutine(ShootScarabProjectile(number));
    }

    private IEnumerator ShootScarabProjectile(int number)
    {
        while (!gameManager.gameOver)
        {
            //퍼프 상태와 부스트 상태에서는 공격을 하지 않는다.
            if (!gameManager.puffState && !gameManager.boostState && !gameManager.motherMaggotSummonState)
            {
                SoundManager.Instance.PlayerShootSound();
                for (int i = 0; i < number; i++)
                {
                    Instantiate(scarabProjectile, transform.position, Quaternion.identity);
                    // Shots in a volley are spaced 0.5 s apart and the sound plays once per
                    // volley, so with number 3 and the default 6.5 s cooldown a volley starts
                    // every 8 s.
                    yield return new WaitForSeconds(0.5f);
                }
            }

            yield return new WaitForSeconds(scarabCoolTime);
        }
    }

    public void StartShootThirdEyeProjectile(float coolTime)
    {
        if (thirdEyeCor != null)
        {
            StopCoroutine(thirdEyeCor);
        }
        thirdEyeCor = StartCoroutine(ShootThirdEyeProjectile(coolTime));
    }

    private IEnumerator ShootThirdEyeProjectile(float coolTime)
    {
        while (!gameManager.gameOver)
        {
            //퍼프 상태와 부스트 상태에서는 공격을 하지 않는다.
            if (!gameManager.puffState && !gameManager.boostState && !gameManager.motherMaggotSummonState)
            {
                SoundManager.Instance.PlayerShootSound();
                Instantiate(thirdEyeProjectile, transform.position, Quaternion.identity);
            }

            yield return new WaitForSeconds(coolTime);
        }
    }

    /// <summary>
    /// notEatable only suppresses the face animation; health, experience and gold are still
    /// granted.
    /// </summary>
    public void Eat(Edible edible)
    {
        if (!edible.notEatable)
        {
            StartCoroutine(EatingMotion());
        }

        // Both bonuses multiply: 10 health with increaseAdditionalHp 0.2 and
        // multipleIncreaseAdditionalHp 0.5 gives 10 × 1.2 × 1.5 = 18.
        gameManager.currentHealth += edible.recoverHealthAmount * (1.0f + gameManager.increaseAdditionalHp) * (1.0f + gameManager.multipleIncreaseAdditionalHp);
        gameManager.currentExp += edible.increaseExpAmount * (1.0f + gameManager.increaseAdditionalExp) * (1.0f + gameManager.multipleIncreaseAdditionalExp);
        DataManager.Instance.currentGold += edible.dropGold * (1.0f + gameManager.sumOfGetGoldAmount);
        sumOfGoldThisRound += edible.dropGold * (1.0f + gameManager.sumOfGetGoldAmount);
        
        // Raising maxHealth before the clamp below lets the health just gained fill the new,
        // higher cap.
        if (gameManager.activateVoodoo && edible.recoverHealthAmount > 0)
        {
            gameManager.maxHealth += gameManager.consumableEternityIncreaseHp;
        }

        if (gameManager.currentHealth >= gameManager.maxHealth)
        {
            gameManager.currentHealth = gameManager.maxHealth;
        }

        gameManager.SetHealthText();
        gameManager.SetGoldText();
        gameManager.SetExp();
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.CompareTag("Edible"))
        {
            // An enemy with hp above 1 is hit and knocked back rather than eaten, and it reflects
            // damage when set to. During boost or puff, at hp 1 or less, or with no Enemy
            // component, the contact goes to the eating branch instead; Tongue sets hp to 1 to
            // force this.
            if (coll.GetComponent<Enemy>() != null && coll.GetComponent<Enemy>().hp > 1 && !gameManager.boostState && !gameManager.puffState)
            {
                Enemy enemy = coll.GetComponent<Enemy>();
                enemy.ExcuteDamagedAndKnockback(knockbackPower, transform, false);

                if (enemy.reflectionDamagable)
                {
                    gameManager.TakeDamage(enemy.reflectionDamage);
                }
            }
            else
            {
                Edible edible = coll.GetComponent<Edible>();

                // Enemies not flagged eattenInstantly are pulled in by EattenAnimation. Anything
                // else tagged Edible is destroyed and eaten in the same frame, so Eat reads its
                // Edible component there.
                if (coll.GetComponent<Enemy>() != null && !coll.GetComponent<Enemy>().eattenInstantly)
                {
                    coll.GetComponent<Enemy>().shadow.SetActive(false);
                    // isEatten is set on every contact, so later triggers during the pull do not
                    // start a second animation.
                    if (!coll.GetComponent<Enemy>().isEatten)
                    {
                        StartCoroutine(EattenAnimation(coll.transform, edible));
                        coll.GetComponent<Enemy>().StopAllCoroutines();
                    }
                    coll.GetComponent<Enemy>().isEatten = true;
                }
                else
                {
                    Destroy(coll.gameObject);
                    Eat(edible);
                }
            }
        }

        if (coll.CompareTag("ObjectPoolEdible"))
        {
            Edible edible = coll.GetComponent<Edible>();
            Eat(edible);

            if (edible.coin)
            {
                SoundManager.Instance.PickGoldSound();
            }
            if (edible.meat)
            {
                SoundManager.Instance.EatMeatSound();
            }

            coll.gameObject.SetActive(false);
        }
    }

    private IEnumerator EattenAnimation(Transform enemy, Edible edible)
    {
        // When the game's moveSpeed differs from the base playerMoveSpeed, the animation and its
        // sound are skipped and Eat and Destroy run in the same frame.
        if (gameManager.moveSpeed == GameManager.playerMoveSpeed)
        {
            SoundManager.Instance.EatMeatSound();

            float timer = 0.0f;
            // With speed 4 the timer reaches 1 after about 0.25 s. Scale shrinks by 4 per second
            // over that span, and the Lerp moves from the enemy's starting point toward the
            // player's current position.
            float speed = 4f;
            Vector3 enemyPos = enemy.position;
            while (timer < 1.0f)
            {
                // The enemy may be destroyed during the pull. Unity's == treats a destroyed object
                // as null, so the loop keeps counting without touching it.
                if (enemy != null)
                {
                    enemy.transform.Rotate(Vector3.forward * 1800f * Time.deltaTime);
                    enemy.localScale -= Vector3.one * Time.deltaTime * speed;
                    enemy.position = Vector3.Lerp(enemyPos, transform.position, timer);
                }
                timer += Time.deltaTime * speed;
                yield return null;
            }
            yield return null;
        }


        //벌레를 점점 작아서 없앰
        Eat(edible);
        if (enemy != null)
        {
            Destroy(enemy.gameObject);
        }
    }
}
