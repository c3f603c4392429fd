/*
 * Runs one round of a side-scrolling run: distance travel, health drain that grows with distance,
 * experience and level-up cards, boost states, consumable items, revives, and the result screen
 * that saves gate progress. Awake caches references and applies shop upgrades, and Start fills
 * health and the UI. ClickGameStartButton applies consumables, and ActivateStartTrigger later sets
 * gameStart and launches the coroutines for drain, drain growth, distance and puff charging. Those
 * coroutines share playerMoveSpeed, invincibleState, gameOver and the three boost flags; each
 * boost restores moveSpeed and clears invincibility when it ends, then shows one deferred level-up
 * card. The round ends on zero health with no revives, or on give up; ShowResult then pauses time
 * and RestartGame saves and reloads scene 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Camera local position captured when a shake begins and put back when it ends.
    /// </summary>
    Vector3 originalPos;

    /// <summary>
    /// Counted down with unscaled delta time, so a shake still ends while Time.timeScale is zero.
    /// </summary>
    public float shakeDuration = 0.2f;
    //흔들림의 강도. 클 수록 멀리 흔들린다.
    public float shakeAmount = 0.7f;
    /// <summary>
    /// Multiplies the countdown speed: 2 would make a 0.2 s shake last about 0.1 s.
    /// </summary>
    public float decreaseFactor = 1.0f;

    /// <summary>
    /// Indexed by gate level from 0 to gateMaxLevel - 1, so it must hold at least gateMaxLevel
    /// entries.
    /// </summary>
    public float[] nextGateDistance;
    public int gateMaxLevel = 5;

    public static float playerMoveSpeed = 0; //static 이여서 플레이어 스크립트에서 사용가능
    /// <summary>
    /// Every boost ends by writing this value back into playerMoveSpeed.
    /// </summary>
    public float moveSpeed = 8f; //게임 배속 값으로도 사용
    public float puffTime = 5f;
    /// <summary>
    /// Base of the experience curve in CalculateNeedExp; the first level needs exactly this much.
    /// </summary>
    public float initExp = 10;
    public float maxSpeed = 15;
    /// <summary>
    /// Health lost per 0.1 s drain tick at distance 0, before the distance growth in
    /// HealthDownAmountIncrease.
    /// </summary>
    public float basicHealthDecreaseAmount = 1f;
    /// <summary>
    /// Cap on stored puff charges; ApplyConsumableItem raises it when consumable slot 3 is used.
    /// </summary>
    public int maxPuffNumber = 1;
    /// <summary>
    /// Seconds of scaled time needed to build one puff charge in ChargingPuff.
    /// </summary>
    public float puffChargeTime = 20f;
    public float basicMaxHealth = 300f;
    public float basicDefensePoint = 10f;
    public float boosterSpeed = 50f;

    public static bool gameStart = false; //게임 시작 여부
    /// <summary>
    /// Grows by playerMoveSpeed * 0.2 every 0.2 s, so a speed of 8 adds 1.6 per tick, 8 per second.
    /// </summary>
    public float distance = 0;
    /// <summary>
    /// Level-ups earned while a boost runs; each boost end shows at most one of them.
    /// </summary>
    public int tempChoiceCardNumber = 0;

    /// <summary>
    /// While true, HealthDown skips draining and TakeDamage returns at once.
    /// </summary>
    public bool invincibleState = false;
    public bool puffState = false;
    public bool boostState = false;
    public bool motherMaggotSummonState = false;

    /// <summary>
    /// Number of level-ups this round; drives the experience needed for the next one.
    /// </summary>
    int level = 0;
    [HideInInspector]
    public float currentExp = 0;

    public float healthDecreaseAmountIncreaseSpeed = 0.005f;

    /// <summary>
    /// Recomputed every 0.1 s by HealthDownAmountIncrease; stays 0 until that coroutine starts.
    /// </summary>
    private float currentHealthDecreaseAmount = 0;

    public int getBoxNumber = 0;

    [Header("EnemyAbilityChangeByDistance")]
    public float enemyDamageRate = 0.005f;
    public float enemyShootDelayRate = 0.001f;

    public float maxY = 1f;
    public float minY = -2.8f;

    /// <summary>
    /// Every looping coroutine checks this and stops; give up sets it without the death animation.
    /// </summary>
    public bool gameOver = false;

    public Image healthBar;
    public Text healthText;

    public Image expBar;

    public Text goldText;
    public Text distanceText;
    public Animator gameStartAnim;
    public EasyTween shopTween;

    private Spawner spawner;
    private CardManager cardManager;

    public GameObject player;
    public GameObject resultPanel;

    public GameObject puff;
    public GameObject boosterEffect;

    public Image puffGuageImage;
    public Text puffNumberText;

    public ShopManager shopManager;

    public GameObject[] consumableItemImage;
    public bool[] consumableItemActivate;

    public GameObject settingPanel;
    public GameObject giveUpButtonGB;

    public Image bgmImage;
    public Image sfxImage;
    public Sprite[] musicOnOFFSprite;

    public GameObject quitPanel;

    public GameObject[] explosionEffect;

    public BoxcardManager boxcardManager;
    public GameObject foundBoxPanel;

    public Text result_currentDistance;
    public Text result_bestRecordText;
    public Text result_nextLevelDistance;
    public Text result_equippedmentUnlockText;
    public Text result_GoldText;

    public ParticleSystem reviveEffect;

    public Animator hatAnimator;
    public GameObject shadowSprite;
    public GameObject bodySprite;
    SpriteRenderer bodySpriteR;
    public GameObject deadSprite;

    public GameObject levelFlag;
    /// <summary>
    /// Copy of the saved gate level used only for flag spawning, so the saved level itself only
    /// changes in SetResultText.
    /// </summary>
    private int tempGateLevel = 0;

    public ParticleSystem bleedEffect;

    public GameObject playerSkills;

    /// <summary>
    /// Static, so it keeps its value across the scene reload in RestartGame and the title panel
    /// shows only on the first Start.
    /// </summary>
    private static bool notFirstGameConnect = false;
    public GameObject gameTitlePanel;
    public Text gameTitleText;

    /// <summary>
    /// Also makes ClickGameStartButton ignore a second press until ActivateStartTrigger clears it.
    /// </summary>
    bool cantOpenSetting = false; //게임시작하고 나타나는 2.1갸의 애니매이션 사이에 세팅을 못 열도록 Hide

    public GameObject reviewPanel;
    public Text reviewExplanationText;
    public Text yesReviewText;
    public Text noReviewText;

    public GameObject unlockPanel;
    public Text unlockText;
    /// <summary>
    /// Static: set in SetResultText when a gate is passed, kept across the reload, and cleared by
    /// OpenUnlockPanel in the next round's Start.
    /// </summary>
    public static bool unlockPanelOpen;

    public GameObject adsErrorPanel;
    public Text adsErrorText;

    public GameObject confettiParticle;

    public GameObject playerSkillSet;
    public GameObject consumableItemTextSet;
    public Text[] consumableItemText;

    public bool alreadyShowAds;

    [HideInInspector]
    public int currentPuffNumber = 0;
    [HideInInspector]
    public float currentPuffChargeTime = 0;

    [HideInInspector]
    public float currentHealth = 0;
    [Header("UpgradableAbility")]
    public float maxHealth = 0;
    public float decreaseHpDownSpeed = 0;
    public float defensePoint = 0;
    /// <summary>
    /// Collects start-boost distance from consumable slot 0 (in ApplyConsumableItem) and the
    /// upgrade (in CheckStartBoostOn); the button runs before the trigger, so both are summed in
    /// time.
    /// </summary>
    float sumOfStartBoostDistance = 0;

    public float increaseAdditionalHp = 0;
    public float increaseAdditionalExp = 0;
    public float startFurtherDistance = 0;

    [HideInInspector]
    public float sumOfGetGoldAmount = 0;
    public float increaseGetGoldAmount = 0;

    public float increasePuffScale = 0;
    public float increasePuffTime = 0;

    public float consumableStartFurtherDistance = 0;
    public float consumableIncreaseGetGoldAmount = 0;


    [HideInInspector]
    public bool activateVoodoo = false;
    public float consumableEternityIncreaseHp = 0;

    public int consumableMaxPuffIncrease = 0;

    /// <summary>
    /// Revives left; consumable slot 4 adds one, and Revive uses one each time health reaches zero.
    /// </summary>
    public int reviveNumber = 0;
    /// <summary>
    /// Fraction of maxHealth restored on revive: 0.5 with maxHealth 300 gives 150.
    /// </summary>
    public float consumableBonusLifeRecoverAmout = 0;

    [Header("CardAbility")]
    public float multipleDefencePoint = 0;
    public float multipleDecreaseHpDownSpeed = 0;
    public float multipleIncreaseAdditionalHp = 0;
    public float multipleIncreaseAdditionalExp = 0;
    public float multipleIncreaseGoldDropRate = 0;
    /// <summary>
    /// Fraction of post-defense damage removed: 0.2 keeps 80 percent.
    /// </summary>
    public float syringeDefencePoint = 0;
    /// <summary>
    /// Guards so a hit during a running shake or red flash does not start a second one.
    /// </summary>
    private bool isShaking = false;
    private bool isColorChanged = false;

    /// <summary>
    /// bodySpriteR must be cached before any damage flash; gameStart and playerMoveSpeed are static
    /// and would otherwise keep their values after a scene reload.
    /// </summary>
    void Awake()
    {
        bodySpriteR = bodySprite.GetComponent<SpriteRenderer>();
        gameStart = false;
        playerMoveSpeed = moveSpeed;
        spawner = GameObject.Find("Spawner").GetComponent<Spawner>();
        cardManager = GameObject.Find("CardManager").GetComponent<CardManager>();

        // The three shop calls are made in this order before Start reads maxHealth.
        shopManager.SetHatPossess();
        shopManager.IncreaseUpgradeAbilityByHatSetBonus();
        shopManager.UpgradeAbilityApply();
    }

    void Start()
    {
        if (notFirstGameConnect == false)
        {
            gameTitlePanel.SetActive(true);
            notFirstGameConnect = true;
        }

        tempGateLevel = DataManager.Instance.gateLevel;

        getBoxNumber = 0;
        // Fills health to the upgraded maximum each time the scene loads.
        currentHealth = maxHealth;
        OpenUnlockPanel();
        OpenReviewPanel();

        SetHealthText();
        SetGoldText();
        SetDistanceText();
        SetExp();

        SetConsumableItemText();
    }

    void Update()
    {
        // Input is ignored while cards are shown, before the first tutorial is done, and during
        // the start animation.
        if (cardManager.cardPanel.activeSelf) return;
        if (DataManager.Instance.tutorial[0] == false) return;
        if (cantOpenSetting) return;

        // Before the round escape offers quitting; during it escape pauses time and opens settings
        // with the give-up button, but not over an open settings or result panel.
        if (Input.GetKeyDown("escape") && gameStart == false)
        {
            SoundManager.Instance.ClickSound();
            quitPanel.SetActive(true);
        }
        else if (Input.GetKeyDown("escape") && gameStart == true && settingPanel.activeSelf == false && resultPanel.activeSelf == false)
        {
            SaveAndLoad.Instance.TimeScaleStopController();
            SoundManager.Instance.ClickSound();
            settingPanel.SetActive(true);
            giveUpButtonGB.SetActive(true); //시작하면 포기 버튼
        }
    }



    public void CloseTitlePanel()
    {
        SoundManager.Instance.ClickSound();
        gameTitleText.enabled = false;
        StartCoroutine(CloseTitileCor());
    }

    /// <summary>
    /// Fades the title from white to clear; timer grows at twice delta time, so the fade lasts
    /// about 0.5 s of scaled time before the panel is disabled.
    /// </summary>
    IEnumerator CloseTitileCor()
    {
        //titlePanel SetActive False는 흐림 애니매이션이 종료 된 후.
        Image titlePanel = gameTitlePanel.GetComponent<Image>();

        float timer = 0;

        while (timer < 1)
        {
            titlePanel.color = Color.Lerp(Color.white, Color.clear, timer);
            timer += Time.deltaTime*2;

            yield return null;
        }

        gameTitlePanel.SetActive(false);
    }


    public void YesQuitGame()
    {
        SaveAndLoad.Instance.ExitGame();
    }

    public void CloseQuitPanel()
    {
        // Time is only restored when a round has started, since nothing paused it before.
        if (gameStart)
            SaveAndLoad.Instance.TimeScaleRestoreController();
        SoundManager.Instance.ClickSound();
        quitPanel.SetActive(false);
    }

    /// <summary>
    /// Each frame the camera jumps to a random point within shakeAmount of its start, then returns
    /// there exactly when the timer runs out.
    /// </summary>
    IEnumerator ShakeCamera()
    {
        if (isShaking == false)
        {
            isShaking = true;

            float tempShakeDuration = shakeDuration;

            originalPos = Camera.main.transform.localPosition;

            while (tempShakeDuration > 0)
            {
                Camera.main.transform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
                tempShakeDuration -= Time.unscaledDeltaTime * decreaseFactor;

                yield return null;
            }

            Camera.main.transform.localPosition = originalPos;
            isShaking = false;
        }
    }

    /// <summary>
    /// Fades the body from red to white; lerpVal grows at 5 per second, so about 0.2 s, then forces
    /// pure white.
    /// </summary>
    IEnumerator DamagedColorAnimation()
    {
        if (isColorChanged == false)
        {
            isColorChanged = true;

            float lerpVal = 0;

            while (lerpVal <= 1)
            {
                bodySpriteR.color = Color.Lerp(Color.red, Color.white, lerpVal);

                lerpVal += Time.deltaTime * 5;
                yield return null;
            }
            bodySpriteR.color = Color.white;
            isColorChanged = false;
        }
    }


    public void ActiveExplosionEffect(Vector3 spawnPos, int explosionNum) //0 - normal 1 - rare 2 - alien
    {
        SoundManager.Instance.ExplosionSound();
        // Each explosion is a new instance removed after 2 s.
        GameObject go = Instantiate(explosionEffect[explosionNum], spawnPos, Quaternion.identity);
        Destroy(go, 2f);
    }

    /// <summary>
    /// One shared particle system is moved and replayed, so a new bleed restarts the previous one.
    /// </summary>
    public void ActiveBleedEffect(Vector3 spawnPos)
    {
        bleedEffect.transform.position = spawnPos;
        bleedEffect.Play();
    }

    /// <summary>
    /// Consumables are applied here, before ActivateStartTrigger, so the start boost distance
    /// already includes consumable slot 0.
    /// </summary>
    public void ClickGameStartButton()
    {
        if (cantOpenSetting) return;
        consumableItemTextSet.SetActive(false);
        SoundManager.Instance.StartSound();
        SoundManager.Instance.FadeOutAndPlayMusic(false);
        cantOpenSetting = true;

        shopTween.OpenCloseObjectAnimation();

        ApplyConsumableItem();
    }

    public void GameStartAnimationActivate()
    {
        gameStartAnim.SetTrigger("GameStart");
    }

    /// <summary>
    /// Starts the round: coroutines for drain growth, drain, distance and puff charging, then the
    /// spawner, the start boost and the consumable animation.
    /// </summary>
    public void ActivateStartTrigger()
    {
        cantOpenSetting = false;
        gameStart = true;

        StartCoroutine(HealthDownAmountIncrease());
        StartCoroutine(HealthDown());
        StartCoroutine(IncreaseDistance());
        StartCoroutine(ChargingPuff());
        spawner.StartSpawnObject();

        CheckStartBoostOn();
        StartCoroutine(TriggerAnimationConsumableItemInStart());
    }

    /// <summary>
    /// Pauses time while the slot 0 item animation plays; the realtime wait still counts down
    /// during the pause, then time is restored.
    /// </summary>
    IEnumerator TriggerAnimationConsumableItemInStart()
    {
        if (consumableItemActivate[0])
        {
            SaveAndLoad.Instance.TimeScaleStopController();
        }

        if (consumableItemActivate[0])
        {
            SoundManager.Instance.ItemUseSound();
            consumableItemImage[0].GetComponent<Animator>().SetTrigger("use");
        }
        yield return new WaitForSecondsRealtime(1.0f);
        consumableItemImage[0].SetActive(false);

        if (consumableItemActivate[0])
        {
            SaveAndLoad.Instance.TimeScaleRestoreController();
        }
    }

    /// <summary>
    /// A start boost runs only if the summed distance is above 0.1.
    /// </summary>
    void CheckStartBoostOn()
    {
        if(DataManager.Instance.upgradeLevel[5] > 0)
        {
            sumOfStartBoostDistance += startFurtherDistance;
        }

        if (sumOfStartBoostDistance > 0.1f)
        {
            StartCoroutine(StartBoostState(sumOfStartBoostDistance));
        }
    }

    /// <summary>
    /// Boost speed is destDistance * 0.3 clamped to boosterSpeed..100: 200 gives 60, 100 gives 30
    /// and is raised to 50.
    /// </summary>
    IEnumerator StartBoostState(float destDistance)
    {
        puff.transform.localScale = new Vector3(1.0f + increasePuffScale, 1.0f + increasePuffScale, 1.0f + increasePuffScale);
        puff.SetActive(true);
        playerSkillSet.SetActive(false);
        boosterEffect.SetActive(true);
        boostState = true;
        playerMoveSpeed = Mathf.Clamp(destDistance * 0.3f, boosterSpeed, 100);
        invincibleState = true;

        yield return new WaitForSeconds(0.05f);

        SoundManager.Instance.BoosterSound(1);

        // Waits on distance, which IncreaseDistance keeps growing at the boosted speed.
        while (distance < destDistance)
        {
            yield return new WaitForSeconds(0.05f);
        }

        puff.SetActive(false);
        playerSkillSet.SetActive(true);
        boosterEffect.SetActive(false);
        boostState = false;
        playerMoveSpeed = moveSpeed;
        invincibleState = false;

        StartCoroutine(CheckRemainTempChoiceCardNumber());
    }

    public void ClickPuffButton()
    {
        // A puff needs a charge, no other boost, a running round and the puff tutorial not active.
        if (currentPuffNumber <= 0 || puffState || motherMaggotSummonState || boostState || !gameStart || gameOver || TutorialManager.puffTutorial) return;

        SoundManager.Instance.BoosterSound(0);

        StartCoroutine(ActivePuffState());
    }

    /// <summary>
    /// Holds boosterSpeed for puffTime * (1 + increasePuffTime) - 0.5 s, then ramps down over 0.5
    /// s: 5 s and 0.2 give 5.5 s plus 0.5 s, 6 s in all.
    /// </summary>
    IEnumerator ActivePuffState()
    {
        // The charge is spent when the puff starts.
        currentPuffNumber--;
        puffNumberText.text = "" + currentPuffNumber.ToString("0");
        puff.transform.localScale = new Vector3(1.0f + increasePuffScale, 1.0f + increasePuffScale, 1.0f + increasePuffScale);
        puff.SetActive(true);
        playerSkillSet.SetActive(false);
        boosterEffect.SetActive(true);
        playerMoveSpeed = boosterSpeed;
        invincibleState = true;
        puffState = true;

        yield return new WaitForSeconds(puffTime * (1.0f + increasePuffTime) - 0.5f);

        float timer = 0;

        while (timer < 1)
        {
            playerMoveSpeed = Mathf.Lerp(boosterSpeed, moveSpeed, timer);

            timer += Time.deltaTime*2;
            yield return null;
        }

        puff.SetActive(false);
        playerSkillSet.SetActive(true);
        boosterEffect.SetActive(false);
        playerMoveSpeed = moveSpeed;
        invincibleState = false;
        puffState = false;

        StartCoroutine(CheckRemainTempChoiceCardNumber());
    }

    public void MotherMaggotBoostStart()
    {
        // The sound is delayed 0.02 s through Invoke; the boost holds a fixed speed of 30 until
        // MotherMaggotBoostEnd.
        Invoke("PlayMotherMaggotSound", 0.02f);
        motherMaggotSummonState = true;
        boosterEffect.SetActive(true);
        playerMoveSpeed = 30f;
        invincibleState = true;
    }

    void PlayMotherMaggotSound()
    {
        SoundManager.Instance.MotherMaggotSound();
    }

    public void MotherMaggotBoostEnd()
    {
        motherMaggotSummonState = false;
        boosterEffect.SetActive(false);
        playerMoveSpeed = moveSpeed;
        invincibleState = false;

        StartCoroutine(CheckRemainTempChoiceCardNumber());
    }

    /// <summary>
    /// Runs for the whole round on scaled time; it only charges while below the cap and not over,
    /// and resets the partial charge each time a charge completes.
    /// </summary>
    IEnumerator ChargingPuff()
    {
        while (true)
        {
            if (currentPuffNumber < maxPuffNumber && !gameOver)
            {
                currentPuffChargeTime += Time.deltaTime;
                puffGuageImage.fillAmount = currentPuffChargeTime / puffChargeTime;

                if (currentPuffChargeTime >= puffChargeTime)
                {
                    currentPuffNumber++;
                    currentPuffChargeTime = 0;

                    SetPuffNumberText();
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// Also called from outside this loop to refresh the count and gauge after they change.
    /// </summary>
    public void SetPuffNumberText()
    {
        puffNumberText.text = "" + currentPuffNumber.ToString("0");
        puffGuageImage.fillAmount = currentPuffChargeTime / puffChargeTime;
    }

    /// <summary>
    /// After a 1 s delay, removes drain * (1 - decreaseHpDownSpeed) * multipleDecreaseHpDownSpeed
    /// every 0.1 s: 1, 0.2 and 1 give 0.8 per tick, 8 per second.
    /// </summary>
    IEnumerator HealthDown()
    {
        yield return new WaitForSeconds(1.0f);
        while (true)
        {
            if (gameOver) break;

            if (invincibleState == false)
            {
                currentHealth -= currentHealthDecreaseAmount * (1 - decreaseHpDownSpeed) * multipleDecreaseHpDownSpeed;

                // Health below zero from TakeDamage is also caught here on the next non-invincible
                // tick.
                if (currentHealth <= 0)
                {
                    SoundManager.Instance.PlayerDeathSound();
                    if (reviveNumber > 0)
                    {
                        // This loop exits and Revive starts a new HealthDown after healing.
                        StartCoroutine(Revive());
                        break;
                    }
                    else
                    {
                        currentHealth = 0;
                        gameOver = true;

                        SetHealthText();
                        GameOver();

                        break;
                    }
                }
                SetHealthText();
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Drain is base + distance * rate * 1.00006^distance: at distance 1000 with base 1 and rate
    /// 0.005 it is about 1 + 5 * 1.062, about 6.3.
    /// </summary>
    IEnumerator HealthDownAmountIncrease()
    {
        while (true)
        {
            if (gameOver) break;

            currentHealthDecreaseAmount = basicHealthDecreaseAmount + (distance) * healthDecreaseAmountIncreaseSpeed * Mathf.Pow(1.00006f, distance);

            yield return new WaitForSeconds(0.1f);
        }
    }

    IEnumerator IncreaseDistance()
    {
        while(true)
        {
            if (gameOver) break;

            distance += playerMoveSpeed * 0.2f;
            SetDistanceText();

            // The flag appears 15 m before each gate. The counter starts from the saved gate
            // level, so only gates not yet reached get flags, and at most one flag spawns per
            // tick. None come once the last gate is passed.
            if (tempGateLevel < gateMaxLevel && distance >= nextGateDistance[tempGateLevel] - 15f)
            {
                Instantiate(levelFlag, new Vector3(11f, -1.4f, 0), Quaternion.identity);
                tempGateLevel++;
            }

            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Pauses time, shows the dead pose for 0.5 s and the item animation for 1 s of real time, then
    /// heals and restores time.
    /// </summary>
    IEnumerator Revive()
    {
        currentHealth = 0;
        SetHealthText();

        SaveAndLoad.Instance.TimeScaleStopController();
        DeadMotion();

        yield return new WaitForSecondsRealtime(0.5f);

        if (consumableItemActivate[4])
        {
            SoundManager.Instance.ItemUseSound();
            consumableItemImage[4].GetComponent<Animator>().SetTrigger("use");
        }
        yield return new WaitForSecondsRealtime(1.0f);
        consumableItemImage[4].SetActive(false);

        reviveNumber--;
        // Health restarts at a fraction of maxHealth, not at full.
        currentHealth = maxHealth * consumableBonusLifeRecoverAmout;
        SetHealthText();
        reviveEffect.Play();
        SoundManager.Instance.RebornClipSound();

        // The player stays invincible for 1.8 s of scaled time after the revive.
        invincibleState = true;
        SaveAndLoad.Instance.TimeScaleRestoreController();
        ReviveMotion();
        StartCoroutine(HealthDown());

        yield return new WaitForSeconds(1.8f);
        invincibleState = false;
    }


    /// <summary>
    /// The hat is moved under the player first, because disabling the body would also hide its
    /// children.
    /// </summary>
    private void DeadMotion()
    {
        hatAnimator.transform.SetParent(player.transform);
        bodySprite.SetActive(false);
        shadowSprite.SetActive(false);
        hatAnimator.SetBool("dead", true);
        deadSprite.SetActive(true);
        playerSkills.SetActive(false);
    }

    private void ReviveMotion()
    {
        hatAnimator.transform.SetParent(bodySprite.transform);
        bodySprite.SetActive(true);
        shadowSprite.SetActive(true);
        hatAnimator.SetBool("dead", false);
        deadSprite.SetActive(false);
        playerSkills.SetActive(true);
    }

    /// <summary>
    /// ShowResult runs 1.8 s later through Invoke, after the zoom and death pose.
    /// </summary>
    void GameOver()
    {
        Debug.Log("GameOver");

        StartCoroutine(ZoomInPlayerWhenDead());
        playerMoveSpeed = 0;
        DeadMotion();
        Invoke("ShowResult",1.8f);
    }

    /// <summary>
    /// Moves the camera toward a point 1 unit right of the player, 10 units back, in about 0.67 s;
    /// the 0.2 power makes most of the move happen early, while the zoom shrinks by 1.5 per second.
    /// </summary>
    IEnumerator ZoomInPlayerWhenDead()
    {
        Vector3 cameraStartPos = Camera.main.transform.position;
        Vector3 playerPos = player.transform.position - new Vector3(0, 0, 10) + new Vector3(1,0,0);

        float lerpVal = 0;
        while (lerpVal <= 1)
        {
            lerpVal += Time.deltaTime*1.5f;
            Camera.main.orthographicSize -= Time.deltaTime * 1.5f;
            Camera.main.transform.position = Vector3.Lerp(cameraStartPos, playerPos, Mathf.Pow(lerpVal, 0.2f));
            yield return null;
        }
    }

    /// <summary>
    /// Pauses time; during the first tutorial the found box opens at once, otherwise a found box is
    /// offered before the result panel.
    /// </summary>
    void ShowResult()
    {
        SetResultText();

        SaveAndLoad.Instance.TimeScaleStopController();
        if (DataManager.Instance.tutorial[0] == false)
        {
            boxcardManager.ShowBox(getBoxNumber,true);
            return;
        }

        if (getBoxNumber > 0)
        {
            foundBoxPanel.SetActive(true);
        }
        else
        {
            // The result sound differs when this round unlocked a gate.
            if (result_equippedmentUnlockText.enabled)
            {
                SoundManager.Instance.ResultSound(1);
            }
            else
            {
                SoundManager.Instance.ResultSound(0);
            }
            resultPanel.SetActive(true);

            if (unlockPanelOpen)
                confettiParticle.SetActive(true);
        }
    }

    public void YesSeeAdsAndOpenBox()
    {
        SoundManager.Instance.ClickSound();
        foundBoxPanel.SetActive(false);
        boxcardManager.ShowBox(getBoxNumber,true);
    }

    public void NoOpenBoxAndShowResultPanel()
    {
        SoundManager.Instance.ClickSound();
        foundBoxPanel.SetActive(false);
        if (result_equippedmentUnlockText.enabled)
        {
            SoundManager.Instance.ResultSound(1);
        }
        else
        {
            SoundManager.Instance.ResultSound(0);
        }
        resultPanel.SetActive(true);
    }

    /// <summary>
    /// Updates the best distance and saved gate level, sets the next gate or all-unlocked text in
    /// the chosen language, then shows the round's gold.
    /// </summary>
    void SetResultText()
    {
        result_currentDistance.text = "" + distance.ToString("0") + "m";

        if(distance > DataManager.Instance.farthestDistance)
        {
            DataManager.Instance.farthestDistance = distance;
            result_bestRecordText.enabled = true;
        }

        // A while loop is used so that one long run can pass several gates at once, raising the
        // saved level once per gate, up to gateMaxLevel.
        while (DataManager.Instance.gateLevel < gateMaxLevel && distance >= nextGateDistance[DataManager.Instance.gateLevel])
        {
            DataManager.Instance.gateLevel++;
            result_equippedmentUnlockText.enabled = true;
            unlockPanelOpen = true;
        }

        if (DataManager.Instance.gateLevel < gateMaxLevel)
        {
            result_nextLevelDistance.text = "" + nextGateDistance[DataManager.Instance.gateLevel].ToString("0") + "m";
        }
        else
        {
            if (SaveAndLoad.languageNum == 1)
            {
                result_nextLevelDistance.text = "모든 아이템을 열었습니다!";
            }
            else if (SaveAndLoad.languageNum == 2)
            {
                result_nextLevelDistance.text = "Deblocați toate lucrurile!";
            }
            else if (SaveAndLoad.languageNum == 3)
            {
                result_nextLevelDistance.text = "解锁所有的东西！";
            }
            else
            {
                result_nextLevelDistance.text = "Unlock All Stuff!";
            }
        }

        // When adbreakerON is set, the round's gold is added to saved gold here and the shown
        // amount doubled: 120 adds 120 and shows 240.
        if (DataManager.Instance.adbreakerON)
        {
            DataManager.Instance.currentGold += player.GetComponent<Player>().sumOfGoldThisRound; //최초 얻은 골드 반영
            SetGoldText(); //상점 텍스트
            player.GetComponent<Player>().sumOfGoldThisRound *= 2; //획득골드 2배
        }
        result_GoldText.text = "" + player.GetComponent<Player>().sumOfGoldThisRound.ToString("0");
    }

    public void X2GoldButtonClick() //X2Gold버튼
    {
        SoundManager.Instance.ClickSound();
        AdsManager.Instance.ShowRewardAds(2);
    }

    /// <summary>
    /// Time must be restored before loading because Time.timeScale is global and would stay stopped
    /// in the reloaded scene.
    /// </summary>
    public void RestartGame()
    {
        SoundManager.Instance.ClickSound();
        if (DataManager.Instance.tutorial[0] == false)
        {
            DataManager.Instance.tutorial[0] = true;
        }
        DataManager.Instance.playNumber++;
        // The full-screen ad is only shown from the second play count on.
        if (DataManager.Instance.playNumber > 1)
            AdsManager.Instance.ShowFullBanner();

        SaveAndLoad.Instance.TimeScaleRestoreController();
        SaveAndLoad.Instance.SaveData();
        SoundManager.Instance.FadeOutAndPlayMusic(true);
        SceneManager.LoadScene(0);
    }

    public void TakeDamage(float damage)
    {
        if (cardManager.rottenMaggotInvincibile || invincibleState)
            return;

        if (!gameOver)
        {
            SoundManager.Instance.EnemyAttackedSound();
            StartCoroutine(ShakeCamera());
            StartCoroutine(DamagedColorAnimation());
        }

        ActiveBleedEffect(player.transform.position);
        // Damage is (damage - defense) * (1 - syringe) * multiplier with a floor of 1: 30, 10, 0.2
        // and 1 give 16; a hit of 5 gives 1.
        currentHealth -= Mathf.Max((damage - defensePoint)*(1-syringeDefencePoint)*multipleDefencePoint, 1f); //방어력만큼 뺀다.
        SetHealthText();

        cardManager.ActivateSyringe();
    }

    /// <summary>
    /// Clamps a negative currentHealth to 0 in the field itself; after game over the text and bar
    /// always show empty.
    /// </summary>
    public void SetHealthText()
    {
        if (currentHealth <= 0)
        {
            currentHealth = 0;

        }
        if (!gameOver)
        {
            healthText.text = "" + currentHealth.ToString("0") + "/" + maxHealth.ToString("0");
            healthBar.fillAmount = currentHealth / maxHealth;
        }
        else
        {
            healthText.text = "0/" + maxHealth.ToString("0");
            healthBar.fillAmount = 0;
        }
    }

    public void SetGoldText()
    {
        goldText.text = "" + Mathf.Floor((float)DataManager.Instance.currentGold).ToString("0");
    }

    public void SetDistanceText()
    {
        distanceText.text = "" + distance.ToString("0") + "m";
    }

    /// <summary>
    /// Handles at most one level per call and carries the rest: with initExp 10, 13 exp becomes
    /// level 1 with 3 left, next need 20.9, bar about 0.14.
    /// </summary>
    public void SetExp()
    {
        if (currentExp >= CalculateNeedExp())
        {
            currentExp -= CalculateNeedExp();
            level++;

            // A level-up during a boost is deferred so cards do not appear mid-boost.
            if (puffState == true || boostState == true || motherMaggotSummonState == true)
            {
                tempChoiceCardNumber++;
            }
            else
            {
                cardManager.ShuffleAndShowCard();
            }
        }
        expBar.fillAmount = currentExp / CalculateNeedExp();
    }

    /// <summary>
    /// Waits 0.5 s after a boost ends and shows only one deferred card.
    /// </summary>
    IEnumerator CheckRemainTempChoiceCardNumber()
    {
        yield return new WaitForSeconds(0.5f);
        if (tempChoiceCardNumber > 0)
        {
            cardManager.ShuffleAndShowCard();
            tempChoiceCardNumber--;
        }
    }

      /// <summary>
      /// Need is (level + 1) * initExp * 1.045^level: level 2 with initExp 10 needs about 32.8.
      /// </summary>
      float CalculateNeedExp()
    {
        return (level + 1) * initExp * (Mathf.Pow(1.045f, level));
    }

    public void ApplyHatCardAbility()
    {
        // A negative hat number means no hat is worn.
        if (DataManager.Instance.wearHatNumber < 0) return;


        if(DataManager.Instance.wearHatNumber == 37 || DataManager.Instance.wearHatNumber ==74)
        {
            // These two hat numbers apply three random abilities from 0 to 16 (the upper bound is
            // exclusive), which may repeat; other hats apply their listed abilities.
            for (int i = 0; i < 3; i++)
            {
                int num = Random.Range(0,17);
                cardManager.ApplyCardAbility(num);
            }
        }
        else
        {
            for (int i = 0; i < shopManager.normalHatPro[DataManager.Instance.wearHatNumber].cardAbilityNum.Length; i++)
            {
                cardManager.ApplyCardAbility(shopManager.normalHatPro[DataManager.Instance.wearHatNumber].cardAbilityNum[i]);
            }
        }

    }

    /// <summary>
    /// Each of the five slots with stock spends one saved item, marks its image active and applies
    /// its effect for this round.
    /// </summary>
    void ApplyConsumableItem()
    {
        if (DataManager.Instance.consumableItem[0] > 0)
        {
            DataManager.Instance.consumableItem[0]--;
            consumableItemActivate[0] = true;
            consumableItemImage[0].SetActive(true);
            sumOfStartBoostDistance += consumableStartFurtherDistance;
        }
        if (DataManager.Instance.consumableItem[1] > 0)
        {
            DataManager.Instance.consumableItem[1]--;
            consumableItemActivate[1] = true;
            consumableItemImage[1].SetActive(true);
            sumOfGetGoldAmount = consumableIncreaseGetGoldAmount + increaseGetGoldAmount;
        }
        else
        {
            sumOfGetGoldAmount = increaseGetGoldAmount;
        }
        if (DataManager.Instance.consumableItem[2] > 0)
        {
            DataManager.Instance.consumableItem[2]--;
            consumableItemActivate[2] = true;
            consumableItemImage[2].SetActive(true);
            activateVoodoo = true;
        }
        if (DataManager.Instance.consumableItem[3] > 0)
        {
            DataManager.Instance.consumableItem[3]--;
            consumableItemActivate[3] = true;
            consumableItemImage[3].SetActive(true);
            maxPuffNumber += consumableMaxPuffIncrease;
        }
        if (DataManager.Instance.consumableItem[4] > 0)
        {
            DataManager.Instance.consumableItem[4]--;
            consumableItemActivate[4] = true;
            consumableItemImage[4].SetActive(true);
            reviveNumber++;
        }
    }

    public void SetConsumableItemText()
    {
        // consumableItemText must not be longer than the saved consumableItem array.
        for(int i=0; i<consumableItemText.Length; i++)
        {
            consumableItemText[i].text = "" +DataManager.Instance.consumableItem[i];
        }
    }

    public void ClickSettingButton()
    {
        // Before the round settings open without pausing or a give-up button; during it they pause
        // time.
        if(DataManager.Instance.tutorial[0] == false || cantOpenSetting) return;


        SoundManager.Instance.ClickSound();
        settingPanel.SetActive(true);
        if (gameStart == false)
            giveUpButtonGB.SetActive(false);
        else
        {
            giveUpButtonGB.SetActive(true);
            SaveAndLoad.Instance.TimeScaleStopController();
        }

        SetSoundButton();
    }

    public void ClickResumeButton()
    {
        SoundManager.Instance.ClickSound();
        settingPanel.SetActive(false);
        if (gameStart)
            SaveAndLoad.Instance.TimeScaleRestoreController();
    }

    /// <summary>
    /// Give up sets gameOver so the coroutines stop, then goes straight to ShowResult without the
    /// death animation; ShowResult pauses time again.
    /// </summary>
    public void ClickGiveUpButton()
    {
        SoundManager.Instance.ClickSound();
        settingPanel.SetActive(false);
        gameOver = true;
        SaveAndLoad.Instance.TimeScaleRestoreController();
        ShowResult();
    }

    /// <summary>
    /// Sprite 1 shows a sound as on and sprite 0 as off.
    /// </summary>
    void SetSoundButton()
    {
        if (DataManager.Instance.bgmOff == false)
        {
            bgmImage.sprite = musicOnOFFSprite[1];
        }
        else
        {
            bgmImage.sprite = musicOnOFFSprite[0];
        }

        if (DataManager.Instance.sfxOff == false)
        {
            sfxImage.sprite = musicOnOFFSprite[1];
        }
        else
        {
            sfxImage.sprite = musicOnOFFSprite[0];
        }
    }


    /// <summary>
    /// Flips the saved on or off flag, sets the source volume to 0 or its scale, and swaps the
    /// icon.
    /// </summary>
    public void ChangeSoundState(bool bgm) //true -> bgm changed, false -> sfx changed
    {
        SoundManager.Instance.ClickSound();

        if (bgm)
        {
            if (DataManager.Instance.bgmOff == false)
            {
                DataManager.Instance.bgmOff = true;
                SoundManager.Instance.BGMSource.volume = 0;
                bgmImage.sprite = musicOnOFFSprite[0];
            }
            else
            {
                DataManager.Instance.bgmOff = false;
                SoundManager.Instance.BGMSource.volume = SoundManager.bgmVolumeScale;
                bgmImage.sprite = musicOnOFFSprite[1];
            }
        }
        else if (bgm == false)
        {
            if (DataManager.Instance.sfxOff == false)
            {
                DataManager.Instance.sfxOff = true;
                SoundManager.Instance.SFXSource.volume = 0;
                sfxImage.sprite = musicOnOFFSprite[0];
            }
            else
            {
                DataManager.Instance.sfxOff = false;
                SoundManager.Instance.SFXSource.volume = SoundManager.sfxVolumeScale;
                sfxImage.sprite = musicOnOFFSprite[1];
            }
        }
    }

    public void PostRank()
    {
        SoundManager.Instance.ClickSound();
    }

    void OpenUnlockPanel()
    {
        // The flag stays set until a Start where the second tutorial is done.
        if (unlockPanelOpen && DataManager.Instance.tutorial[1])
        {
            SetUnlockText();
            unlockPanelOpen = false;
            unlockPanel.SetActive(true);
        }
    }

    void SetUnlockText()
    {
        if (SaveAndLoad.languageNum == 1)
        {
            unlockText.text = "새로운 아이템이 언락됨!";
        }
        else if (SaveAndLoad.languageNum == 2)
        {
            unlockText.text = "Echipament deblocat!";

        }
        else if (SaveAndLoad.languageNum == 3)
        {
            unlockText.font = shopManager.arialFont;
            unlockText.text = "解锁新装备!";
        }
        else
        {
            unlockText.text = "New Item unlocked!";
        }
    }

    public void CloseUnlockPanel()
    {
        SoundManager.Instance.ClickSound();
        unlockPanel.SetActive(false);
    }

    public void OpenAdsErrorPanel()
    {
        SetAdsErrorText();
        adsErrorPanel.SetActive(true);
    }

    public void CloseAdsErrorPanel()
    {
        SoundManager.Instance.ClickSound();
        adsErrorPanel.SetActive(false);
    }

    void SetAdsErrorText()
    {
        if (SaveAndLoad.languageNum == 1)
        {
            adsErrorText.text = "하루에 광고가 최대 20번 송출됩니다.\n각 광고는 24시간 이후 다시 정상 재생 됩니다.";
        }
        else
        {
            adsErrorText.text = "Ads are available 20 times per day.\nAds will refresh every 24 hours.";
        }
    }

    void OpenReviewPanel()
    {
        // Shown once: the saved flag is set as it opens, so it never returns.
        if (DataManager.Instance.reviewPanelOpen == false && DataManager.Instance.playNumber >= 8 && DataManager.Instance.sumOfPlayTime >= 600)
        {
            SetReviewText();
            DataManager.Instance.reviewPanelOpen = true;
            reviewPanel.SetActive(true);
        }
    }

    void SetReviewText()
    {
        if (SaveAndLoad.languageNum == 1)
        {
            reviewExplanationText.text = "리뷰 남겨줄래?";
            yesReviewText.text = "응!";
            noReviewText.text = "아니오";
        }
        else if (SaveAndLoad.languageNum == 2)
        {
            reviewExplanationText.text = "Ne evalua!";
            yesReviewText.text = "Da!";
            noReviewText.text = "Nu";

        }
        else if (SaveAndLoad.languageNum == 3)
        {
            reviewExplanationText.font = shopManager.arialFont;
            yesReviewText.font = shopManager.arialFont;
            noReviewText.font = shopManager.arialFont;

            reviewExplanationText.text = "给我们评分!";
            yesReviewText.text = "是!";
            noReviewText.text = "没有"; 
        }
        else
        {
            reviewExplanationText.text = "Rate us!";
            yesReviewText.text = "Yes!";
            noReviewText.text = "Nope";
        }
    }

    /// <summary>
    /// Opens the store page through Application.OpenURL before closing the panel.
    /// </summary>
    public void YesReview()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.samplegames.LabEscape");
        SoundManager.Instance.ClickSound();
        reviewPanel.SetActive(false);
    }

    public void NoReview()
    {
        SoundManager.Instance.ClickSound();
        reviewPanel.SetActive(false);
    }

}
