/*
 * Runs the level-up card choice: it shows three random upgrade cards, applies the one picked and
 * tracks each card's level. ShuffleAndShowCard pauses time through SaveAndLoad, opens the panel
 * and picks three cards that are not yet at max level. SelectCardAndApplyAbility hides the other
 * two and calls ApplyCardAbility. After 1.5 s of real time, ReturnOriginalCardSetting closes the
 * panel and restores time, then reopens the choice while gameManager.tempChoiceCardNumber is above
 * zero. Syringe and rotten maggot run timed effects here that other code triggers or reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CardManager : MonoBehaviour
{
    public Text cardPanelTitleText;
    public GridLayoutGroup gridlayoutGroup;
    public GameObject[] cardDestroyedGameObject;
    public CardProperty[] cardProperty;
    public CardList[] cardList;
    public GameObject cardPanel;
    private GameObject[] tempCardArray;
    private Button[] cardButton;
    private GameManager gameManager;
    public Player player;
    [Header("Player Skill")]
    public GameObject carpace;
    public Sprite[] carpaceSprite;
    public GameObject[] unicorn;
    public GameObject hedgehog;
    public Sprite[] hedgehogSprite;
    public GameObject tongue;
    public GameObject syringe;
    public Sprite[] syringeSprite;
    public GameObject rottenMaggot;
    public Sprite[] rottenMaggotSprite;
    public GameObject magnetSprite;
    public Sprite[] magnetRealSprite;
    public GameObject magnet;
    public CircleCollider2D magnetCollider;
    public GameObject overseer;
    public GameObject infestor;
    public GameObject[] orbitingTeratoma;
    public GameObject[] orbitingSpine;
    public GameObject motherMaggot;
    private bool syringeActivate;
    private float syringeSpeedUpAmount;
    public float syringeDefenseUpAmount;
    private float originalSpeed;
    private bool isSyringeEffectActivate;
    private float rottenMaggotRemainTime;
    private bool rottenMaggotActivate;
    public bool rottenMaggotInvincibile;
    public RainOfFlesh rainOfFlesh;
    public Font arialFont;
    /// <summary>
    /// Holds the card numbers of the three cards shown, in slot order; slot i matches
    /// tempCardArray[i] and cardDestroyedGameObject[i].
    /// </summary>
    private int[] selectedCardNumber = new int[3];
    private void Awake()
    {
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }
    private void Start()
    {
        if (SaveAndLoad.languageNum == 1)
        {
            cardPanelTitleText.text = "돌연변이 선택!";
        }
        else if (SaveAndLoad.languageNum == 2)
        {
            cardPanelTitleText.text = "ALEGE EVOLUARE!";
        }
        else if (SaveAndLoad.languageNum == 3)
        {
            cardPanelTitleText.font = arialFont;
            cardPanelTitleText.text = "选择变异！";
        }
        else
        {
            cardPanelTitleText.text = "SELECT MUTATION!";
        }
        // Captured once here; SyringeActivate restores playerMoveSpeed to this value when its
        // boost ends.
        originalSpeed = GameManager.playerMoveSpeed;
        // cardList, cardButton and tempCardArray share indices, and SetCardText also pairs
        // cardList[i] with cardProperty[i].
        tempCardArray = new GameObject[cardList.Length];
        cardButton = new Button[cardList.Length];
        for (int i = 0; i < cardList.Length; i++)
        {
            cardButton[i] = cardList[i].cardGameObject.GetComponent<Button>();
        }
        SetCardText();
    }
    private void SetCardText()
    {
        int language = SaveAndLoad.languageNum;
        for (int i = 0; i < cardList.Length; i++)
        {
            string name;
            string explanation;
            if (language == 1)
            {
                name = cardProperty[i].korName;
                explanation = cardProperty[i].korExplanation;
            }
            else if (language == 2)
            {
                name = cardProperty[i].romName;
                explanation = cardProperty[i].romExplanation;
            }
            else if (language == 3)
            {
                cardList[i].cardTitleText.font = arialFont;
                cardList[i].cardExplanationText.font = arialFont;
                name = cardProperty[i].chsName;
                explanation = cardProperty[i].chsExplanation;
            }
            else
            {
                name = cardProperty[i].engName;
                explanation = cardProperty[i].engExplanation;
            }
            // Cards below index 17 show the level they will reach if picked, so currentCardLevel 0
            // shows Lv.1; the rest show only their name.
            if (i < 17)
            {
                cardList[i].cardTitleText.text = string.Empty + name + "\nLv." + (cardProperty[i].currentCardLevel + 1);
            }
            else
            {
                cardList[i].cardTitleText.text = string.Empty + name;
            }
            cardList[i].cardExplanationText.text = string.Empty + explanation;
        }
    }
    public void ShuffleAndShowCard()
    {
        // Returns before pausing time or opening the panel when the game is over.
        if (gameManager.gameOver)
        {
            return;
        }
        SoundManager.Instance.BarricadePassSound();
        SetCardText();
        SaveAndLoad.Instance.TimeScaleStopController();
        cardPanel.SetActive(true);
        for (int i = 0; i < cardList.Length; i++)
        {
            cardList[i].cardGameObject.SetActive(false);
        }
        // tempCardArray has cardList.Length slots, so every card is copied in before shuffling.
        for (int i = 0; i < tempCardArray.Length; i++)
        {
            tempCardArray[i] = cardList[i].cardGameObject;
        }
        // Reshuffles until the first three cards are all below max level, and, while further
        // choices are queued in tempChoiceCardNumber, until none of them is card 17.
        do
        {
            do
            {
                tempCardArray = ShuffleArray(tempCardArray);
            }
            while (IsCardMaxLevel(tempCardArray[0]) || IsCardMaxLevel(tempCardArray[1]) || IsCardMaxLevel(tempCardArray[2]));
        }
        while (gameManager.tempChoiceCardNumber > 0 && (CardNumberOf(tempCardArray[0]) == 17 || CardNumberOf(tempCardArray[1]) == 17 || CardNumberOf(tempCardArray[2]) == 17));
        // Shows the first three shuffled cards and moves them to the front of the grid: the
        // sibling moves run on cards 2, 1, 0 in turn, leaving them ordered 0, 1, 2 at the top.
        for (int i = 0; i < 3; i++)
        {
            selectedCardNumber[i] = CardNumberOf(tempCardArray[i]);
            tempCardArray[i].SetActive(true);
            tempCardArray[2 - i].transform.SetAsFirstSibling();
        }
        StartCoroutine(InstantlyInactiveButton());
    }
    private int CardNumberOf(GameObject card)
    {
        return card.GetComponent<CardInfo>().cardNumber;
    }
    private bool IsCardMaxLevel(GameObject card)
    {
        // Indexes cardProperty by the CardInfo number, not by the card's position in cardList.
        CardProperty property = cardProperty[CardNumberOf(card)];
        return property.currentCardLevel >= property.maxCardLevel;
    }
    /// <summary>
    /// Blocks the buttons for 0.3 s of real time, which runs whatever Time.timeScale is, so no card
    /// can be chosen in the moment the panel appears.
    /// </summary>
    private IEnumerator InstantlyInactiveButton()
    {
        for (int i = 0; i < cardButton.Length; i++)
        {
            cardButton[i].enabled = false;
        }
        yield return new WaitForSecondsRealtime(0.3f);
        for (int i = 0; i < cardButton.Length; i++)
        {
            cardButton[i].enabled = true;
        }
    }
    public void SelectCardAndApplyAbility(int num)
    {
        SoundManager.Instance.FlipCardSound();
        for (int i = 0; i < cardButton.Length; i++)
        {
            cardButton[i].enabled = false;
        }
        // Grid layout is turned off first so the chosen card keeps its slot when the other two are
        // hidden.
        gridlayoutGroup.enabled = false;
        // Each slot whose card number differs from num is swapped for the destroyed-card object at
        // the same slot index.
        for (int i = 0; i < selectedCardNumber.Length; i++)
        {
            if (selectedCardNumber[i] != num)
            {
                tempCardArray[i].SetActive(false);
                cardDestroyedGameObject[i].SetActive(true);
            }
        }
        ApplyCardAbility(num);
        StartCoroutine(ReturnOriginalCardSetting());
    }
    /// <summary>
    /// num is a card number. Each case reads currentCardLevel before the increment at the end, so
    /// the level is 0 on the first pick.
    /// </summary>
    public void ApplyCardAbility(int num)
    {
        switch (num)
        {
            case 0:
                carpace.GetComponent<SpriteRenderer>().sprite = carpaceSprite[cardProperty[num].currentCardLevel];
                carpace.SetActive(true);
                // The bonus grows as a power with each pick: with an increaseAmount of 0.9, the
                // first pick gives 0.9 and the second 0.81.
                gameManager.multipleDefencePoint = Mathf.Pow(cardProperty[num].increaseAmount, cardProperty[num].currentCardLevel + 1);
                break;
            case 1:
                gameManager.multipleDecreaseHpDownSpeed = Mathf.Pow(cardProperty[num].increaseAmount, cardProperty[num].currentCardLevel + 1);
                break;
            case 2:
                // Cards 2 to 4 are additive: each pick adds increaseAmount again.
                gameManager.multipleIncreaseAdditionalHp += cardProperty[num].increaseAmount;
                break;
            case 3:
                gameManager.multipleIncreaseAdditionalExp += cardProperty[num].increaseAmount;
                break;
            case 4:
                gameManager.multipleIncreaseGoldDropRate += cardProperty[num].increaseAmount;
                break;
            case 5:
                // Only one of the three unicorn objects is active, chosen by level; levels above 2
                // leave them as they are.
                if (cardProperty[num].currentCardLevel == 0)
                {
                    unicorn[0].SetActive(true);
                    unicorn[1].SetActive(false);
                    unicorn[2].SetActive(false);
                }
                else if (cardProperty[num].currentCardLevel == 1)
                {
                    unicorn[0].SetActive(false);
                    unicorn[1].SetActive(true);
                    unicorn[2].SetActive(false);
                }
                else if (cardProperty[num].currentCardLevel == 2)
                {
                    unicorn[0].SetActive(false);
                    unicorn[1].SetActive(false);
                    unicorn[2].SetActive(true);
                }
                break;
            case 6:
                hedgehog.SetActive(true);
                hedgehog.GetComponent<SpriteRenderer>().sprite = hedgehogSprite[cardProperty[num].currentCardLevel];
                // Shooting is started with the new level, which is 1 on the first pick.
                player.StartShootHedgehogProjectile(cardProperty[num].currentCardLevel + 1);
                break;
            case 7:
                tongue.SetActive(true);
                // The cooldown shrinks by a factor of 0.6 per level: 10 s, 6 s, then 3.6 s.
                tongue.GetComponent<Tongue>().coolTime = 10f * Mathf.Pow(0.6f, cardProperty[num].currentCardLevel);
                break;
            case 8:
                syringe.SetActive(true);
                syringe.GetComponent<SpriteRenderer>().sprite = syringeSprite[cardProperty[num].currentCardLevel];
                syringeActivate = true;
                // Levels 0, 1 and 2 give a speed boost of 5, 10 or 15 and a defence bonus of 0.4,
                // 0.6 or 0.8; SyringeActivate applies them.
                syringeSpeedUpAmount = (cardProperty[num].currentCardLevel + 1f) * 5f;
                syringeDefenseUpAmount = 0.4f + cardProperty[num].currentCardLevel * 0.2f;
                break;
            case 9:
                player.StartShootScarabProjectile(cardProperty[num].currentCardLevel + 1);
                break;
            case 10:
                rottenMaggot.GetComponent<SpriteRenderer>().sprite = rottenMaggotSprite[cardProperty[num].currentCardLevel];
                // Visible time is 1.5, 2.75 or 4 s by level. The coroutine starts only once, so
                // later picks only change this time and the sprite shown on the next cycle.
                rottenMaggotRemainTime = 1.5f + cardProperty[num].currentCardLevel * 1.25f;
                if (!rottenMaggotActivate)
                {
                    StartCoroutine(ActivateRottenMaggotCoroutine());
                    rottenMaggotActivate = true;
                }
                break;
            case 11:
                // The interval passed is 3.75, 2.25, then 1.35.
                player.StartShootThirdEyeProjectile(3.75f * Mathf.Pow(0.6f, cardProperty[num].currentCardLevel));
                break;
            case 12:
                magnetSprite.GetComponent<SpriteRenderer>().sprite = magnetRealSprite[cardProperty[num].currentCardLevel];
                magnet.SetActive(true);
                magnetSprite.SetActive(true);
                magnetCollider.radius = MagneticRadius(cardProperty[num].currentCardLevel);
                // A negative force on the PointEffector2D pulls bodies inside the collider's
                // radius toward the magnet.
                magnet.GetComponent<PointEffector2D>().forceMagnitude = -100f;
                break;
            case 13:
                overseer.SetActive(true);
                overseer.GetComponent<Overseer>().ChangeLaser(cardProperty[num].currentCardLevel);
                break;
            case 14:
                infestor.SetActive(true);
                // The cooldown is 8 s, 4.8 s, then 2.88 s.
                infestor.GetComponent<Infestor>().coolTime = 8f * Mathf.Pow(0.6f, cardProperty[num].currentCardLevel);
                break;
            case 15:
                // Levels 0, 1 and 2 place 1, 2 or 3 orbiting objects.
                SetOrbitPosition(cardProperty[num].currentCardLevel + 1, orbitingTeratoma);
                break;
            case 16:
                SetOrbitPosition(cardProperty[num].currentCardLevel + 1, orbitingSpine);
                break;
            case 17:
                // Card 17 is kept out of hands shown while further choices are queued.
                gameManager.MotherMaggotBoostStart();
                motherMaggot.SetActive(true);
                break;
            case 18:
                rainOfFlesh.RainOfFleshStart();
                break;
            case 19:
                gameManager.reviveNumber++;
                break;
            case 20:
                SoundManager.Instance.ChargeSound();
                // Refills puffs to the maximum and resets the recharge timer before refreshing the
                // count text.
                gameManager.currentPuffNumber = gameManager.maxPuffNumber;
                gameManager.currentPuffChargeTime = 0f;
                gameManager.SetPuffNumberText();
                break;
        }
        // The level is raised after the switch, so the next hand and the max-level check see the
        // new level.
        cardProperty[num].currentCardLevel++;
    }
    /// <summary>
    /// Level 0 gives 1.5, level 1 gives 2.4 and level 2 gives 3.2; any other level falls back to
    /// 1.5.
    /// </summary>
    private float MagneticRadius(int level)
    {
        if (level == 0)
        {
            return 1.5f;
        }
        if (level == 1)
        {
            return 2.4f;
        }
        if (level == 2)
        {
            return 3.2f;
        }
        return 1.5f;
    }
    private void SetOrbitPosition(int orbitNumber, GameObject[] orbitGB)
    {
        // All objects are hidden first so a smaller count leaves no extra ones active; counts
        // outside 1 to 3 leave all of them hidden.
        for (int i = 0; i < orbitGB.Length; i++)
        {
            orbitGB[i].SetActive(false);
        }
        if (orbitNumber == 1)
        {
            orbitGB[0].transform.localPosition = Vector3.right;
            orbitGB[0].SetActive(true);
        }
        else if (orbitNumber == 2)
        {
            orbitGB[0].transform.localPosition = Vector3.right;
            orbitGB[0].SetActive(true);
            orbitGB[1].transform.localPosition = Vector3.left;
            orbitGB[1].SetActive(true);
        }
        else if (orbitNumber == 3)
        {
            // Three orbiters sit at upper right, upper left and below.
            orbitGB[0].transform.localPosition = new Vector3(1f, 1f, 0f);
            orbitGB[0].SetActive(true);
            orbitGB[1].transform.localPosition = new Vector3(-1f, 1f, 0f);
            orbitGB[1].SetActive(true);
            orbitGB[2].transform.localPosition = new Vector3(0f, -1f, 0f);
            orbitGB[2].SetActive(true);
        }
    }
    public void ActivateSyringe()
    {
        if (syringeActivate)
        {
            StartCoroutine(SyringeActivate());
        }
    }
    private IEnumerator SyringeActivate()
    {
        // Runs only when no boost is already running, gameManager.moveSpeed equals the current
        // player speed, the game is on and none of the puff, boost or mother maggot states hold;
        // otherwise the call does nothing.
        if (!isSyringeEffectActivate && gameManager.moveSpeed == GameManager.playerMoveSpeed && !gameManager.gameOver && !gameManager.puffState && !gameManager.boostState && !gameManager.motherMaggotSummonState)
        {
            SoundManager.Instance.SyringeSound();
            isSyringeEffectActivate = true;
            gameManager.syringeDefencePoint = syringeDefenseUpAmount;
            float increaseSpeed = syringeSpeedUpAmount;
            float timer = 1f;
            GameManager.playerMoveSpeed += increaseSpeed;
            // timer drops at twice deltaTime, so the loop lasts about 0.5 s. Speed drops at twice
            // the boost per second, which takes back about the whole boost in that time.
            while (timer > 0f)
            {
                if (!gameManager.gameOver)
                {
                    GameManager.playerMoveSpeed -= Time.deltaTime * increaseSpeed * 2f;
                }
                timer -= Time.deltaTime * 2f;
                yield return null;
            }
            // Speed is reset to the value from Start only when no other speed state took over
            // during the boost; the defence bonus and busy flag are cleared either way.
            if (!gameManager.gameOver && !gameManager.puffState && !gameManager.boostState && !gameManager.motherMaggotSummonState)
            {
                GameManager.playerMoveSpeed = originalSpeed;
            }
            gameManager.syringeDefencePoint = 0f;
            isSyringeEffectActivate = false;
            Debug.Log("ActivateSyringe");
        }
    }
    private IEnumerator ActivateRottenMaggotCoroutine()
    {
        // Each cycle shows the maggot with rottenMaggotInvincibile set for rottenMaggotRemainTime,
        // then waits 12 s. While a puff, boost or mother maggot state holds, showing is skipped
        // but the 12 s wait still runs. The loop ends once the game is over.
        while (!gameManager.gameOver)
        {
            if (!gameManager.puffState && !gameManager.boostState && !gameManager.motherMaggotSummonState)
            {
                SoundManager.Instance.RottenMaggotSound();
                rottenMaggot.SetActive(true);
                rottenMaggotInvincibile = true;
                yield return new WaitForSeconds(rottenMaggotRemainTime);
                rottenMaggot.SetActive(false);
                rottenMaggotInvincibile = false;
            }
            yield return new WaitForSeconds(12f);
        }
    }
    private IEnumerator ReturnOriginalCardSetting()
    {
        // Uses a real-time wait so the delay holds whatever Time.timeScale is while the panel is
        // open.
        yield return new WaitForSecondsRealtime(1.5f);
        for (int i = 0; i < cardButton.Length; i++)
        {
            cardButton[i].enabled = true;
        }
        gridlayoutGroup.enabled = true;
        for (int i = 0; i < cardList.Length; i++)
        {
            cardList[i].cardGameObject.SetActive(false);
        }
        for (int i = 0; i < 3; i++)
        {
            cardDestroyedGameObject[i].SetActive(false);
        }
        cardPanel.SetActive(false);
        SaveAndLoad.Instance.TimeScaleRestoreController();
        // Shows the next hand while queued choices remain, then uses one up. The card 17 check in
        // ShuffleAndShowCard reads the count before this decrement.
        if (gameManager.tempChoiceCardNumber > 0)
        {
            ShuffleAndShowCard();
            gameManager.tempChoiceCardNumber--;
        }
    }
    public T[] ShuffleArray<T>(T[] array)
    {
        // Seeded from UnityEngine.Random with one of 1000 values, so the shuffle order follows
        // Unity's random state.
        System.Random random = new System.Random(UnityEngine.Random.Range(0, 1000));
        // Performs a Fisher–Yates swap in place: each position i takes a random element from i to
        // the end, and the same array is returned.
        for (int i = 0; i < array.Length - 1; i++)
        {
            int j = random.Next(i, array.Length);
            T temp = array[j];
            array[j] = array[i];
            array[i] = temp;
        }
        return array;
    }
    [System.Serializable]
    public class CardProperty
    {
        public string korName;
        public string engName;
        public string romName;
        public string chsName;
        public int currentCardLevel;
        public int maxCardLevel;
        [TextArea]
        public string korExplanation;
        [TextArea]
        public string engExplanation;
        [TextArea]
        public string romExplanation;
        [TextArea]
        public string chsExplanation;
        /// <summary>
        /// Cards 0 to 4 use this as a multiplier base or as an added amount.
        /// </summary>
        public float increaseAmount = -1f;
    }
    [System.Serializable]
    public class CardList
    {
        /// <summary>
        /// cardGameObject needs a Button for Start and a CardInfo for the card-number lookups.
        /// </summary>
        public GameObject cardGameObject;
        public Text cardTitleText;
        public Text cardExplanationText;
    }
}
