/*
 * Runs the box-opening flow. ShowBox shows the box panel, and ShuffleCard then hides it and deals
 * hidden cards, each holding gold, a consumable item or a hat. Each click flips one card, reveals
 * it and pays its reward. CloseBoxcardPanel acts only once four cards are paid: it applies hat
 * bonuses, saves, and then opens the next queued box or shows the result panel. The fields
 * selectedCardNumber, repeatNum and openBoxByResult carry state between these calls. Gold amounts
 * scale with DataManager.Instance.gateLevel, and players who have not finished the first tutorial
 * always get a fixed deal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BoxcardManager : MonoBehaviour
{
    public GameObject showBoxPanel;
    public GameObject boxcardPanel;

    public GameManager gameManager;
    public ShopManager shopManager;
    public TutorialManager tutorialManager;

    /// <summary>
    /// Card entries are addressed by the same index that is passed to ClickVeiledBoxcard. The
    /// tutorial deal fills indices 0 to 3.
    /// </summary>
    public BoxcardList[] boxcardList;
    [System.Serializable]
    public class BoxcardList
    {
        public GameObject boxCard;
        public Image cardBGImage;
        public Image cardItemImage;
        public GameObject nameTextGB;
        public Text nameText;
        public GameObject goldTextGB;
        public Text goldText;
        public Button cardButton;

        /// <summary>
        /// 0 -> Gold, 1 -> consumableItem, 2 -> Hat
        /// </summary>
        public int selectedNumber;

        /// <summary>
        /// 카드에 나오는 골드 개수
        /// </summary>
        public double rewardGold;
        /// <summary>
        /// 카드에 나오는 소비 아이템 오브젝트 번호
        /// </summary>
        public int consumableItemNumber;
        /// <summary>
        /// 카드에 나오는 모자 번호
        /// </summary>
        public int hatNumber;
    }

    /// <summary>
    /// Index 0 is the face-down background set by InitCardSetting. Indices 1, 2 and 3 are the
    /// revealed backgrounds for gold, consumable and hat.
    /// </summary>
    public Sprite[] cardBG;
    // 0 -> Gold 1, 1 -> Gold 2, 2 -> Gold 3
    public Sprite[] goldSprite;
    /// <summary>
    /// The four name arrays use the same item numbers as this sprite array. SaveAndLoad.languageNum
    /// picks the array: 1 for Kor, 2 for Rom, 3 for Chs with shopManager.arialFont, and any other
    /// value for Eng.
    /// </summary>
    public Sprite[] consumableItemSprite;
    public string[] consumableItemKorName;
    public string[] consumableItemEngName;
    public string[] consumableItemRomName;
    public string[] consumableItemChsName;

    //-- 1 ~ 4
    private int selectedCardNumber;

    /// <summary>
    /// Each entry is an exclusive upper bound for one tier of normal hat numbers, starting at 0.
    /// goldHatValueBoundary does the same for hat numbers starting at 38. Both arrays are used to
    /// draw hats and to price duplicate hats.
    /// </summary>
    public int[] hatValueBoundary;
    public int[] goldHatValueBoundary;
    public float gateLevelIncreaseFactor = 1.3f;
    //-- 카드뒤집기 회전 속도
    public float rotationSpeed = 4f;

    /// <summary>
    /// Kept from ShowBox so that chained boxes inherit it and the last close knows whether to show
    /// the result panel.
    /// </summary>
    private bool openBoxByResult;
    //-- some variable of open Box
    public float goldProbability = 0.35f;
    public float consumableItemProbability = 0.35f;
    public float hatProbability = 0.3f;
    /// <summary>
    /// This counts the boxes still to open, including the current one.
    /// </summary>
    private int repeatNum = 1;
    /// <summary>
    /// Each gold roll is a float between this value and twice it, before any multipliers.
    /// </summary>
    public float minimumRewardGold = 25f;

    /// <summary>
    /// Only records the request and shows the box panel. Cards are dealt later, in ShuffleCard.
    /// </summary>
    public void ShowBox(int repeatNumber, bool isResult)
    {
        SoundManager.Instance.BoxOpenSound();
        openBoxByResult = isResult;
        repeatNum = repeatNumber;

        showBoxPanel.SetActive(true);
    }

    #region InitCardSetting
    private void InitCardSetting()
    {
        // Resetting the flip counter makes CloseBoxcardPanel wait for a new set of four paid
        // cards.
        selectedCardNumber = 0;
        for (int i = 0; i < boxcardList.Length; i++)
        {
            boxcardList[i].boxCard.transform.rotation = Quaternion.Euler(Vector3.zero);
            boxcardList[i].cardButton.enabled = true;
            boxcardList[i].cardItemImage.gameObject.SetActive(false);
            boxcardList[i].goldTextGB.SetActive(false);
            boxcardList[i].nameTextGB.SetActive(false);
            // Every card starts face down and clickable, with its item, name and gold hidden.
            boxcardList[i].cardBGImage.sprite = cardBG[0];
        }
    }

    /// <summary>
    /// Deals the same layout every time: card 0 is hat 0, card 1 is consumable item 1, and cards 2
    /// and 3 are random gold. The hat name is filled in only when the card is revealed.
    /// </summary>
    private void CardBoxTutorial()
    {
        boxcardList[0].selectedNumber = 2;
        boxcardList[0].cardItemImage.sprite = shopManager.normalHatPro[0].hatSprite;
        boxcardList[0].hatNumber = 0;

        boxcardList[1].selectedNumber = 1;
        boxcardList[1].cardItemImage.sprite = consumableItemSprite[1];
        boxcardList[1].consumableItemNumber = 1;
        if (SaveAndLoad.languageNum == 1)
        {
            boxcardList[1].nameText.text = consumableItemKorName[1];
        }
        else if (SaveAndLoad.languageNum == 2)
        {
            boxcardList[1].nameText.text = consumableItemRomName[1];
        }
        else if (SaveAndLoad.languageNum == 3)
        {
            boxcardList[1].nameText.font = shopManager.arialFont;
            boxcardList[1].nameText.text = consumableItemChsName[1];
        }
        else
        {
            boxcardList[1].nameText.text = consumableItemEngName[1];
        }

        for (int i = 2; i < 4; i++)
        {
            boxcardList[i].selectedNumber = 0;
            // The integer overload of Random.Range excludes its upper bound, so the index runs
            // from 0 to Length-1. The index also selects the multiplier: 1.3, 2, or 2.7 for index
            // 2 and above.
            int getGoldNumber = Random.Range(0, goldSprite.Length);
            boxcardList[i].cardItemImage.sprite = goldSprite[getGoldNumber];
            double reward;
            if (getGoldNumber == 0)
            {
                // Worked example: at gate level 0 with a roll of 30, the reward is 30 × 1.3 × (0.3
                // + 1) = 50.7, which is displayed as "51".
                reward = Random.Range(minimumRewardGold, minimumRewardGold * 2) * 1.3d * (ReturnGateLevelIncreaseFactor(DataManager.Instance.gateLevel) + 1);
            }
            else if (getGoldNumber == 1)
            {
                reward = Random.Range(minimumRewardGold, minimumRewardGold * 2) * 2d * (ReturnGateLevelIncreaseFactor(DataManager.Instance.gateLevel) + 1);
            }
            else
            {
                reward = Random.Range(minimumRewardGold, minimumRewardGold * 2) * 2.7d * (ReturnGateLevelIncreaseFactor(DataManager.Instance.gateLevel) + 1);
            }
            boxcardList[i].goldText.text = "" + reward.ToString("0");
            boxcardList[i].rewardGold = reward;
        }
    }

    /// <summary>
    /// Looks up the gate-level scale factor. Level 8 and above, and any negative level, return 35.
    /// Callers add 1, so level 0 scales gold by 1.3 and level 8 by 36.
    /// </summary>
    private float ReturnGateLevelIncreaseFactor(int level)
    {
        if(level == 0)
        {
            return 0.3f;
        }
        else if (level == 1)
        {
            return 1.8f;
        }
        else if (level == 2)
        {
            return 3.7f;
        }
        else if (level == 3)
        {
            return 6f;
        }
        else if (level == 4)
        {
            return 10f;
        }
        else if (level == 5)
        {
            return 14f;
        }
        else if (level == 6)
        {
            return 20f;
        }
        else if (level == 7)
        {
            return 27f;
        }
        else if (level == 8)
        {
            return 35f;
        }
        else
        {
            return 35f;
        }
    }
    #endregion

    // --------------------------------------------------
    public void ShuffleCard()
    {
        // Hides the box panel, shows the card panel and resets the cards before dealing.
        showBoxPanel.SetActive(false);
        boxcardPanel.SetActive(true);
        InitCardSetting();

        //-------------------------- for tutorial
        if (DataManager.Instance.tutorial[0] == false)
        {
            // The tutorial deal replaces the random rolls entirely while tutorial step 0 is
            // unfinished.
            CardBoxTutorial();
        }
        else
        {
            for (int i = 0; i < boxcardList.Length; i++)
            {
                // The float overload includes both ends of the range. With the default
                // probabilities, values up to 0.35 give gold, values up to 0.70 give a consumable,
                // and anything above that gives a hat. For example, 0.5 gives a consumable.
                float randomValue = Random.Range(0f, 1f);
                if (randomValue <= goldProbability)
                {
                    boxcardList[i].selectedNumber = 0;             
                    int getGoldNumber = Random.Range(0, goldSprite.Length);
                    boxcardList[i].cardItemImage.sprite = goldSprite[getGoldNumber];
                    double reward;
                    if (getGoldNumber == 0)
                    {
                        reward = Random.Range(minimumRewardGold, minimumRewardGold * 2) * 1.3d * (ReturnGateLevelIncreaseFactor(DataManager.Instance.gateLevel) + 1);
                    }
                    else if (getGoldNumber == 1)
                    {
                        reward = Random.Range(minimumRewardGold, minimumRewardGold * 2) * 2d * (ReturnGateLevelIncreaseFactor(DataManager.Instance.gateLevel) + 1);
                    }
                    else
                    {
                        reward = Random.Range(minimumRewardGold, minimumRewardGold * 2) * 2.7d * (ReturnGateLevelIncreaseFactor(DataManager.Instance.gateLevel) + 1);
                    }
                    boxcardList[i].goldText.text = "" + reward.ToString("0");
                    boxcardList[i].rewardGold = reward;
                }
                else if (randomValue > goldProbability && randomValue <= consumableItemProbability + goldProbability)
                {
                    boxcardList[i].selectedNumber = 1;                  
                    // The sprite index also serves as the item number that AchieveReward
                    // increments and that the name arrays use.
                    int getConsumableItemNumber = Random.Range(0, consumableItemSprite.Length);
                    boxcardList[i].cardItemImage.sprite = consumableItemSprite[getConsumableItemNumber];
                    boxcardList[i].consumableItemNumber = getConsumableItemNumber;
                    if (SaveAndLoad.languageNum == 1)
                    {
                        boxcardList[i].nameText.text = consumableItemKorName[getConsumableItemNumber];
                    }
                    else if (SaveAndLoad.languageNum == 2)
                    {
                        boxcardList[i].nameText.text = consumableItemRomName[getConsumableItemNumber];
                    }
                    else if (SaveAndLoad.languageNum == 3)
                    {
                        boxcardList[i].nameText.font = shopManager.arialFont;
                        boxcardList[i].nameText.text = consumableItemChsName[getConsumableItemNumber];
                    }
                    else
                    {
                        boxcardList[i].nameText.text = consumableItemEngName[getConsumableItemNumber];
                    }
                }
                else
                {
                    boxcardList[i].selectedNumber = 2;                  
                    // The hat is drawn by gate level. Whether it is new or a duplicate is settled
                    // only when the card is revealed.
                    int getHatNumber = SelectHatByGateLevel();         
                    boxcardList[i].cardItemImage.sprite = shopManager.normalHatPro[getHatNumber].hatSprite;
                    boxcardList[i].hatNumber = getHatNumber;
                }
            }
        }      
    }

    /// <summary>
    /// Level 0 draws only from the first normal tier. Levels 1 to 7 choose with even odds between
    /// normal hats below hatValueBoundary[level] and gold hats from 38 below
    /// goldHatValueBoundary[level-1]. A roll of exactly 0.5 picks the gold-hat side.
    /// </summary>
    private int SelectHatByGateLevel()
    {
        if (DataManager.Instance.gateLevel == 0)
        {
            return Random.Range(0, hatValueBoundary[0]);
        }
        else if (DataManager.Instance.gateLevel == 1)
        {
            float randomValue = Random.Range(0f, 1f);
            if (randomValue > 0.5f)
            {
                return Random.Range(0, hatValueBoundary[1]);
            }
            else
            {
                // The upper bound is exclusive, so the gold-hat range covers 38 up to the boundary
                // minus one.
                return Random.Range(38, goldHatValueBoundary[0]);
            }
        }
        else if (DataManager.Instance.gateLevel == 2)
        {
            float randomValue = Random.Range(0f, 1f);
            if (randomValue > 0.5f)
            {
                return Random.Range(0, hatValueBoundary[2]);
            }
            else
            {
                return Random.Range(38, goldHatValueBoundary[1]);
            }
        }
        else if (DataManager.Instance.gateLevel == 3)
        {
            float randomValue = Random.Range(0f, 1f);
            if (randomValue > 0.5f)
            {
                return Random.Range(0, hatValueBoundary[3]);
            }
            else
            {
                return Random.Range(38, goldHatValueBoundary[2]);
            }
        }
        else if (DataManager.Instance.gateLevel == 4)
        {
            float randomValue = Random.Range(0f, 1f);
            if (randomValue > 0.5f)
            {
                return Random.Range(0, hatValueBoundary[4]);
            }
            else
            {
                return Random.Range(38, goldHatValueBoundary[3]);
            }
        }
        else if (DataManager.Instance.gateLevel == 5)
        {
            float randomValue = Random.Range(0f, 1f);
            if (randomValue > 0.5f)
            {
                return Random.Range(0, hatValueBoundary[5]);
            }
            else
            {
                return Random.Range(38, goldHatValueBoundary[4]);
            }
        }
        else if (DataManager.Instance.gateLevel == 6)
        {
            float randomValue = Random.Range(0f, 1f);
            if (randomValue > 0.5f)
            {
                return Random.Range(0, hatValueBoundary[6]);
            }
            else
            {
                return Random.Range(38, goldHatValueBoundary[5]);
            }
        }
        else if (DataManager.Instance.gateLevel == 7)
        {
            float randomValue = Random.Range(0f, 1f);
            if (randomValue > 0.5f)
            {
                return Random.Range(0, hatValueBoundary[7]);
            }
            else
            {
                return Random.Range(38, goldHatValueBoundary[6]);
            }
        }
        else if (DataManager.Instance.gateLevel == 8)
        {
            float randomValue = Random.Range(0f, 1f);
            if (randomValue > 0.5f)
            {
                // Level 8 and every higher or negative level draw from index 7 of both boundary
                // arrays.
                return Random.Range(0, hatValueBoundary[7]);
            }
            else
            {
                return Random.Range(38, goldHatValueBoundary[7]);
            }
        }
        else
        {
            float randomValue = Random.Range(0f, 1f);
            if (randomValue > 0.5f)
            {
                return Random.Range(0, hatValueBoundary[7]);
            }
            else
            {
                return Random.Range(38, goldHatValueBoundary[7]);
            }
        }
    }

    /// <summary>
    ///  모자를 갖고 있으면 모자 가치 기준으로 골드로 변환
    /// </summary>
    private double ChangeHatToGold(int hatNumber)
    {
        // The multiplier starts at 0, so a hat number that falls in no range converts to 0 gold.
        // Normal and gold hats of the same tier share a multiplier, and the ranges are checked
        // from the lowest tier up.
        float goldMultiplier = 0f;

        //-------- 일반 모자
        if (hatNumber < hatValueBoundary[0])
        {
            goldMultiplier = 1.1f;
        }
        else if (hatNumber >= hatValueBoundary[0] && hatNumber < hatValueBoundary[1])
        {
            goldMultiplier = 1.6f;
        }
        else if (hatNumber >= 38 && hatNumber < goldHatValueBoundary[0])
        {
            goldMultiplier = 1.6f;
        }
        else if (hatNumber >= hatValueBoundary[1] && hatNumber < hatValueBoundary[2])
        {
            goldMultiplier = 2.1f;
        }
        else if (hatNumber >= goldHatValueBoundary[0] && hatNumber < goldHatValueBoundary[1])
        {
            goldMultiplier = 2.1f;
        }
        else if (hatNumber >= hatValueBoundary[2] && hatNumber < hatValueBoundary[3])
        {
            goldMultiplier = 3f;
        }
        else if (hatNumber >= goldHatValueBoundary[1] && hatNumber < goldHatValueBoundary[2])
        {
            goldMultiplier = 3f;
        }
        else if (hatNumber >= hatValueBoundary[3] && hatNumber < hatValueBoundary[4])
        {
            goldMultiplier = 4.1f;
        }
        else if (hatNumber >= goldHatValueBoundary[2] && hatNumber < goldHatValueBoundary[3])
        {
            goldMultiplier = 4.1f;
        }
        else if (hatNumber >= hatValueBoundary[4] && hatNumber < hatValueBoundary[5])
        {
            goldMultiplier = 5.5f;
        }
        else if (hatNumber >= goldHatValueBoundary[3] && hatNumber < goldHatValueBoundary[4])
        {
            goldMultiplier = 5.5f;
        }
        else if (hatNumber >= hatValueBoundary[5] && hatNumber < hatValueBoundary[6])
        {
            goldMultiplier = 7f;
        }
        else if (hatNumber >= goldHatValueBoundary[4] && hatNumber < goldHatValueBoundary[5])
        {
            goldMultiplier = 7f;
        }
        else if (hatNumber >= hatValueBoundary[6] && hatNumber < hatValueBoundary[7])
        {
            goldMultiplier = 8.5f;
        }
        else if (hatNumber >= goldHatValueBoundary[5] && hatNumber < goldHatValueBoundary[6])
        {
            goldMultiplier = 8.5f;
        }
        else if (hatNumber >= goldHatValueBoundary[6] && hatNumber < goldHatValueBoundary[7])
        {
            goldMultiplier = 10f;
        }

        // Worked example: a first-tier normal hat with a roll of 30 at gate level 0 pays 30 × 1.1
        // × 1.3 = 42.9.
        return Random.Range(minimumRewardGold, minimumRewardGold * 2) * goldMultiplier * (ReturnGateLevelIncreaseFactor(DataManager.Instance.gateLevel) + 1);
    }

    /// <summary>
    /// Disabling the button makes each card count once, and RotateBoxcard counts it once its reward
    /// is paid, so selectedCardNumber reaches 4 only after all four rewards are paid.
    /// </summary>
    public void ClickVeiledBoxcard(int number)
    {
        SoundManager.Instance.FlipCardSound();
        StartCoroutine(RotateBoxcard(number));

        // The coroutine's first step has already run at this point. Disabling the button stops a
        // second click from starting another rotation of the same card.
        boxcardList[number].cardButton.enabled = false;
    }

    private IEnumerator RotateBoxcard(int number)
    {
        // The card turns until it is edge-on at 90 degrees, where swapping its face is not
        // visible.
        while (boxcardList[number].boxCard.transform.rotation.eulerAngles.y < 90)
        {
            // Using unscaled time keeps the turn going even while Time.timeScale is 0.
            boxcardList[number].boxCard.transform.Rotate(Vector3.up * rotationSpeed * Time.unscaledDeltaTime);
            //-- 한번에 90도를 넘는 현상 방지
            if (boxcardList[number].boxCard.transform.rotation.eulerAngles.y > 90)
            {
                // A large frame step could pass 90 degrees. Snapping to exactly 90 ends the loop
                // at the edge-on angle.
                boxcardList[number].boxCard.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
            }
            yield return null;
        }

        // The reveal happens at the edge-on point, before the card turns back.
        boxcardList[number].cardItemImage.gameObject.SetActive(true);

        //-- Gold
        if (boxcardList[number].selectedNumber == 0)
        {
            boxcardList[number].cardBGImage.sprite = cardBG[1];
            boxcardList[number].goldTextGB.SetActive(true);
        }
        //-- ConsumableItem
        else if (boxcardList[number].selectedNumber == 1)
        {
            boxcardList[number].cardBGImage.sprite = cardBG[2];
            boxcardList[number].nameTextGB.SetActive(true);
        }
        //-- Hat
        else if (boxcardList[number].selectedNumber == 2)
        {
            boxcardList[number].cardBGImage.sprite = cardBG[3];
            // Ownership is checked before AchieveReward marks the hat as owned. If two cards hold
            // the same new hat, the first card flipped awards the hat and the second converts to
            // gold.
            if (DataManager.Instance.getNormalHat[boxcardList[number].hatNumber] == false)
            {
                boxcardList[number].nameTextGB.SetActive(true);
                if (SaveAndLoad.languageNum == 1)
                {
                    boxcardList[number].nameText.text = shopManager.normalHatPro[boxcardList[number].hatNumber].korName;
                }
                else if (SaveAndLoad.languageNum == 2)
                {
                    boxcardList[number].nameText.text = shopManager.normalHatPro[boxcardList[number].hatNumber].romName;
                }
                else if (SaveAndLoad.languageNum == 3)
                {
                    boxcardList[number].nameText.font = shopManager.arialFont;
                    boxcardList[number].nameText.text = shopManager.normalHatPro[boxcardList[number].hatNumber].chsName;
                }
                else
                {
                    boxcardList[number].nameText.text = shopManager.normalHatPro[boxcardList[number].hatNumber].engName;
                }
            }
            else
            {
                boxcardList[number].goldTextGB.SetActive(true);
                // Gold for a duplicate hat is rolled here at reveal time, because only now is it
                // known that the hat is already owned.
                boxcardList[number].rewardGold = ChangeHatToGold(boxcardList[number].hatNumber);
                boxcardList[number].goldText.text = "" + boxcardList[number].rewardGold.ToString("0");
            }
        }

        // The reward is paid and counted at the edge-on point, so CloseBoxcardPanel can already
        // count this card while it is still turning back.
        AchieveReward(number);
        selectedCardNumber++;

        // The card stays edge-on for four frames before turning back.
        yield return null;
        yield return null;
        yield return null;
        yield return null;

        // The loop stops two steps short of 0. A step below 0 would wrap eulerAngles.y to about
        // 360 and keep this loop running, so the final snap finishes the turn instead.
        while (boxcardList[number].boxCard.transform.rotation.eulerAngles.y >= rotationSpeed * 2 * Time.unscaledDeltaTime)
        {
            boxcardList[number].boxCard.transform.Rotate(Vector3.down * rotationSpeed * Time.unscaledDeltaTime);
            yield return null;
        }

        boxcardList[number].boxCard.transform.rotation = Quaternion.Euler(Vector3.zero);

        //-- tutorial
        if (DataManager.Instance.tutorial[0] == false)
        {
            // Tutorial steps advance only after cards 0 and 1 finish turning back.
            if (number == 0)
            {
                tutorialManager.Tutorial_4_Boxcard0();
            }
            else if (number == 1)
            {
                tutorialManager.Tutorial_5_Boxcard1();
            }
        }
    }

    public void CloseBoxcardPanel()
    {
        // Clicks before four cards are paid do nothing. The counter is reset only by
        // InitCardSetting.
        if (selectedCardNumber >= 4)
        {
            SoundManager.Instance.ClickSound();

            //-- 모자 바로 착용
            shopManager.SetHatPossess();
            //-- 모자 적용
            shopManager.IncreaseUpgradeAbilityByHatSetBonus();
            shopManager.UpgradeAbilityApply();
            shopManager.SetUpgradeExplanationText();
            //-- 골드 바로 표시
            gameManager.SetGoldText();
            
            // The card panel is hidden first, so a chained ShowBox starts again from the box
            // panel.
            boxcardPanel.SetActive(false);
            //-- 박스를 여러개 보상 받으면 연속으로 연다
            repeatNum--;
            // Example: ShowBox(3, true) chains through repeatNum values of 2 and 1. The third
            // close brings it to 0 and shows the result panel.
            if (repeatNum > 0)
            {
                ShowBox(repeatNum, openBoxByResult);
            }
            else if (repeatNum <= 0 && openBoxByResult == true)
            {
                // Boxes opened with isResult false just close, with no result panel.
                gameManager.resultPanel.SetActive(true);
            }
            //-- 소비아이템 보유 개수 표시
            gameManager.SetConsumableItemText();

            // Saving happens after every reward and hat change from this box has been applied.
            SaveAndLoad.Instance.SaveData();
        }
    }
    #region achieveReward
    /// <summary>
    /// A consumable adds exactly one to its count. A new hat sets its owned flag. A duplicate hat
    /// pays the gold rolled at reveal.
    /// </summary>
    private void AchieveReward(int boxcardNumber)
    {
        if (boxcardList[boxcardNumber].selectedNumber == 0) //-- Gold
        {
            DataManager.Instance.currentGold += boxcardList[boxcardNumber].rewardGold;
          
        }
        else if (boxcardList[boxcardNumber].selectedNumber == 1) //-- ConsumableIem
        {
            DataManager.Instance.consumableItem[boxcardList[boxcardNumber].consumableItemNumber] += 1;
        }
        else if (boxcardList[boxcardNumber].selectedNumber == 2) //-- Hat
        {
            if (DataManager.Instance.getNormalHat[boxcardList[boxcardNumber].hatNumber] == false)
            {
                DataManager.Instance.getNormalHat[boxcardList[boxcardNumber].hatNumber] = true;
            }
            else
            {
                DataManager.Instance.currentGold += boxcardList[boxcardNumber].rewardGold;
            }
        }
    }
    #endregion
}
