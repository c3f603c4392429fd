/*
 * Runs the in-game shop: it switches between three shop panels, sells level-based stat upgrades
 * for gold, fills the upgrade, in-app item and hat-set labels in the language picked by
 * SaveAndLoad.languageNum, and tracks which hat is worn. Start sets the first panel, computes
 * prices, writes all texts, wires the hat buttons and re-equips the saved hat. Buying an upgrade
 * and equipping a hat both go through UpgradeAbilityApply, which writes derived stats into
 * GameManager, and then SetUpgradeExplanationText, which reads those stats back, so that order
 * must hold. Hat set ownership found by SetHatPossess feeds the per-upgrade bonus summed in
 * IncreaseUpgradeAbilityByHatSetBonus.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour
{
    /// <summary>
    /// Inspector data for one upgrade slot. The price fields feed the price formula, and
    /// increaseStatsAmount is multiplied by the slot's level in UpgradeAbilityApply.
    /// </summary>
    [System.Serializable]
    public class UpgradeProperty
    {
        /// <summary>
        /// Display names per language. Code picks korName for languageNum 1, romName for 2, chsName
        /// for 3 and engName for any other value.
        /// </summary>
        public string korName;
        public string engName;
        public string romName;
        public string chsName;
        public float increaseStatsAmount;
        public double basicPrice;
        public double increasePrice;
        public float increasePriceRatio;
        /// <summary>
        /// Derived value, not authored: CalculateCurrentUpgradePrice and PurchaseUpgrade overwrite
        /// it from basicPrice, increasePrice, increasePriceRatio and the saved level.
        /// </summary>
        public double currentPrice;
        /// <summary>
        /// The slot can be bought while maxLevel is greater than DataManager.upgradeLevel; at
        /// equality the price text shows "MAX" and PurchaseUpgrade refuses.
        /// </summary>
        public int maxLevel;
        /// <summary>
        /// Fraction added by collected hat sets; UpgradeAbilityApply multiplies the stat by (1 +
        /// this), so 0 leaves it unchanged. IncreaseUpgradeAbilityByHatSetBonus rebuilds it.
        /// </summary>
        public float currentHatSetBonusAmount;
    }

    /// <summary>
    /// Index i here, in upgradeList and in DataManager.upgradeLevel names the same upgrade.
    /// UpgradeAbilityApply and SetUpgradeExplanationText hard-code slots 0 to 14, so the order of
    /// entries decides which stat each one drives.
    /// </summary>
    public UpgradeProperty[] upgradePro = new UpgradeProperty[15];

    /// <summary>
    /// UI widgets for one upgrade row, filled by InitShopText, PurchaseUpgrade and
    /// SetUpgradeExplanationText.
    /// </summary>
    [System.Serializable]
    public class UpgradeList
    {
        public Text titleText;
        public Text explanationText;
        public Text currentPriceText;
        public GameObject unlockImage;
    }

    public UpgradeList[] upgradeList = new UpgradeList[15];

    /// <summary>
    /// Per-language title, explanation and price strings for one in-app item. InitShopText copies
    /// them into the matching IapList texts as they are; no price is computed here.
    /// </summary>
    [System.Serializable]
    public class IapProperty
    {
        public string korName;
        public string engName;
        public string romName;
        public string chsName;
        [TextArea]
        public string korExplanation;
        [TextArea]
        public string engExplanation;
        [TextArea]
        public string romExplanation;
        [TextArea]
        public string chsExplanation;
        public string korPrice;
        public string engPrice;
        public string romPrice;
        public string chsPrice;
    }

    /// <summary>
    /// InitShopText loops over iapList.Length and reads iapPro[i], so this array needs at least as
    /// many entries as iapList.
    /// </summary>
    public IapProperty[] iapPro = new IapProperty[6];

    [System.Serializable]
    public class IapList
    {
        public Text titleText;
        public Text explanationText;
        public Text currentPriceText;
    }

    public IapList[] iapList = new IapList[6];

    /// <summary>
    /// Data for one hat, looked up by hat number. cardAbilityNum holds indices into
    /// cardManager.cardProperty that are listed in the hat's explanation. hpEfficient is a fraction
    /// that scales max health while the hat is worn.
    /// </summary>
    [System.Serializable]
    public class HatProperty
    {
        public string korName;
        public string engName;
        public string romName;
        public string chsName;
        public Sprite hatSprite;
        public int[] cardAbilityNum;
        public float hpEfficient;
    }

    /// <summary>
    /// Indexed by hat number, the value held in HatSetInfo.hatNum and DataManager.wearHatNumber.
    /// </summary>
    public HatProperty[] normalHatPro = new HatProperty[75];

    /// <summary>
    /// UI for one set of three hats. Each array is indexed by column 0 to 2, the same position as
    /// HatSetInfo.hatNum.
    /// </summary>
    [System.Serializable]
    public class HatSetList
    {
        public Text setBonusLeftText;
        public Text setBonusRightText;
        public Image[] hatImage = new Image[3];
        public Text[] titleText = new Text[3];
        public Text[] explanationText = new Text[3];
        public Text[] equippedText = new Text[3];
        public Button[] equippedButton = new Button[3];
        public GameObject[] unlockImage = new GameObject[3];
    }

    /// <summary>
    /// Row i shows the set described by normalHatSetInfo[i]; the loops walk normalHatList.Length
    /// and index both arrays with it.
    /// </summary>
    public HatSetList[] normalHatList = new HatSetList[25];

    /// <summary>
    /// One hat set: three hat numbers, plus the upgradePro index (hatSetBonusNum) that gets
    /// hatSetBonusAmount while the set is collected.
    /// </summary>
    [System.Serializable]
    public class HatSetInfo
    {
        /// <summary>
        /// Written only by SetHatPossess (true when all three hats are owned) and read by
        /// IncreaseUpgradeAbilityByHatSetBonus.
        /// </summary>
        public bool hatSetCollected;
        public int hatSetBonusNum;
        public float hatSetBonusAmount;
        public int[] hatNum = new int[3];
    }

    public HatSetInfo[] normalHatSetInfo = new HatSetInfo[25];

    /// <summary>
    /// Cell in normalHatList of the hat marked as equipped. -1 means no hat has been marked yet.
    /// HatEquippedButtonClicked uses it to restore the previous button before marking a new one.
    /// </summary>
    private int row = -1;
    private int column = -1;

    public GameManager gameManager;
    public CardManager cardManager;
    /// <summary>
    /// Panel index equals the tab slot number passed to ClickShopTap.
    /// </summary>
    public GameObject[] shopPanel;
    /// <summary>
    /// Index 0 is the plain wear button look and index 1 the equipped look, as used in
    /// HatEquippedButtonClicked.
    /// </summary>
    public Sprite[] wearButtonStateSprite;
    /// <summary>
    /// Indexed by hat number and used for the player's hat image and renderer, separate from
    /// HatProperty.hatSprite, which goes on the shop cards.
    /// </summary>
    public Sprite[] hatSprite;
    public Image playerHatUIImage;
    public SpriteRenderer playerHatSpriteRenderer;
    /// <summary>
    /// Set bonus text takes the active color when the set is collected and the disabled color
    /// otherwise.
    /// </summary>
    public Color hatSetDisabledColor;
    public Color hatSetActiveColor;
    public Text shopTitleText;
    /// <summary>
    /// Assigned to each text that receives languageNum 3 strings.
    /// </summary>
    public Font arialFont;

    /// <summary>
    /// Stays false through the first ClickShopTap, the one Start makes, so opening the shop plays
    /// no menu sound; later tab clicks do.
    /// </summary>
    bool notStartShopTap;
    /// <summary>
    /// Stays false through the first HatEquippedButtonClicked, so restoring the saved hat in Start
    /// makes no click sound.
    /// </summary>
    bool notPlaySFXFirst;

    /// <summary>
    /// Linear search over every set and column for the given hat number; the first match sets row
    /// and column. If nothing matches, both keep their previous values. For example, if set 4 holds
    /// {12, 13, 14}, hat 13 gives row 4 and column 1.
    /// </summary>
    void CheckCurrentRowColumn(int hatNumber)
    {
        for (int i = 0; i < normalHatSetInfo.Length; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                if (normalHatSetInfo[i].hatNum[j] == hatNumber)
                {
                    row = i;
                    column = j;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Shows the panel at slotNum and hides every other one, then sets the title for slots 0 to 2.
    /// Other slot values leave the title text as it was, and a slotNum outside the panel range
    /// hides all panels.
    /// </summary>
    public void ClickShopTap(int slotNum)
    {
        if (notStartShopTap) SoundManager.Instance.MenuChangeSound();

        for (int i = 0; i < shopPanel.Length; i++)
        {
            if (slotNum == i)
            {
                shopPanel[i].SetActive(true);
            }
            else
            {
                shopPanel[i].SetActive(false);
            }
        }

        // Language branches: 1, 2 and 3 have their own strings, and any other value falls to the
        // last branch.
        if (SaveAndLoad.languageNum == 1)
        {
            if (slotNum == 0)
            {
                shopTitleText.text = "업그레이드";
            }
            else if (slotNum == 1)
            {
                shopTitleText.text = "장비";
            }
            else if (slotNum == 2)
            {
                shopTitleText.text = "서플라이 디팟";
            }
        }
        else if (SaveAndLoad.languageNum == 2)
        {
            if (slotNum == 0)
            {
                shopTitleText.text = "ÎMBUNĂTĂŢIRI";
            }
            else if (slotNum == 1)
            {
                shopTitleText.text = "ECHIPAMENT";
            }
            else if (slotNum == 2)
            {
                shopTitleText.text = "DEPOZIT DE PROVIZII";
            }
        }
        else if (SaveAndLoad.languageNum == 3)
        {
            // languageNum 3 text is shown in arialFont, so the font is swapped before the text is
            // set.
            shopTitleText.font = arialFont;
            if (slotNum == 0)
            {
                shopTitleText.text = "升级";
            }
            else if (slotNum == 1)
            {
                shopTitleText.text = "设备";
            }
            else if (slotNum == 2)
            {
                shopTitleText.text = "补给仓库";
            }
        }
        else
        {
            if (slotNum == 0)
            {
                shopTitleText.text = "UPGRADE";
            }
            else if (slotNum == 1)
            {
                shopTitleText.text = "EQUIPMENT";
            }
            else if (slotNum == 2)
            {
                shopTitleText.text = "SUPPLY DEPOT";
            }
        }

        // Marks the first call as done so later tab changes play the menu sound.
        notStartShopTap = true;
    }

    /// <summary>
    /// Prices are computed before InitShopText because it prints currentPrice.
    /// SetUpgradeExplanationText prints whatever stat values GameManager holds at this point.
    /// InitSetHatInfo must run before any hat button can be clicked, since it attaches the
    /// listeners.
    /// </summary>
    private void Start()
    {
        ClickShopTap(0);
        CalculateCurrentUpgradePrice();
        InitShopText();
        SetUpgradeExplanationText();
        InitSetHatInfo();

        // A negative wearHatNumber means no hat is worn, so no button is marked as equipped and
        // the stats are not reapplied here.
        if (DataManager.Instance.wearHatNumber >= 0)
        {
            HatEquippedButtonClicked(DataManager.Instance.wearHatNumber);
        }
    }

    /// <summary>
    /// price = basicPrice + floor(level^1.4 × increasePrice × increasePriceRatio / 10) × 10, so the
    /// added part rounds down to a multiple of 10. Example: level 3, increasePrice 100, ratio 1,
    /// basicPrice 200 gives 3^1.4 ≈ 4.656, then 465.6, then 46, then 460, so the price is 660.
    /// Level 0 gives just basicPrice.
    /// </summary>
    private void CalculateCurrentUpgradePrice()
    {
        for (int i = 0; i < upgradePro.Length; i++)
        {
            // The double product is cast to float before the division, so very large prices lose
            // precision at this step. PurchaseUpgrade repeats this formula and the two must stay
            // identical.
            upgradePro[i].currentPrice = upgradePro[i].basicPrice +
                (Mathf.FloorToInt((float)(Mathf.Pow(DataManager.Instance.upgradeLevel[i], 1.4f) * upgradePro[i].increasePrice * upgradePro[i].increasePriceRatio) / 10f) * 10f);
        }
    }

    /// <summary>
    /// Writes upgrade titles and prices and in-app item texts in the current language. The upgrade
    /// loop runs over upgradeList.Length and indexes upgradePro and DataManager.upgradeLevel with
    /// the same i.
    /// </summary>
    private void InitShopText()
    {
        if (SaveAndLoad.languageNum == 1)
        {
            for (int i = 0; i < upgradeList.Length; i++)
            {
                upgradeList[i].titleText.text = "" + upgradePro[i].korName;
                // A price is shown only while the level is below maxLevel; ToString("0") prints it
                // as a whole number.
                if (upgradePro[i].maxLevel > DataManager.Instance.upgradeLevel[i])
                {
                    upgradeList[i].currentPriceText.text = "" + upgradePro[i].currentPrice.ToString("0");
                }
                else
                {
                    upgradeList[i].currentPriceText.text = "MAX";
                }
            }

            for (int i = 0; i < iapList.Length; i++)
            {
                iapList[i].titleText.text = "" + iapPro[i].korName;
                iapList[i].explanationText.text = "" + iapPro[i].korExplanation;
                iapList[i].currentPriceText.text = "" + iapPro[i].korPrice;
            }
        }
        else if (SaveAndLoad.languageNum == 2)
        {
            for (int i = 0; i < upgradeList.Length; i++)
            {
                upgradeList[i].titleText.text = "" + upgradePro[i].romName;
                if (upgradePro[i].maxLevel > DataManager.Instance.upgradeLevel[i])
                {
                    upgradeList[i].currentPriceText.text = "" + upgradePro[i].currentPrice.ToString("0");
                }
                else
                {
                    upgradeList[i].currentPriceText.text = "MAX";
                }
            }

            for (int i = 0; i < iapList.Length; i++)
            {
                iapList[i].titleText.text = "" + iapPro[i].romName;
                iapList[i].explanationText.text = "" + iapPro[i].romExplanation;
                iapList[i].currentPriceText.text = "" + iapPro[i].romPrice;
            }
        }
        else if (SaveAndLoad.languageNum == 3)
        {
            for (int i = 0; i < upgradeList.Length; i++)
            {
                // languageNum 3 titles switch to arialFont before their text is set.
                upgradeList[i].titleText.font = arialFont;
                upgradeList[i].titleText.text = "" + upgradePro[i].chsName;
                if (upgradePro[i].maxLevel > DataManager.Instance.upgradeLevel[i])
                {
                    upgradeList[i].currentPriceText.text = "" + upgradePro[i].currentPrice.ToString("0");
                }
                else
                {
                    upgradeList[i].currentPriceText.text = "MAX";
                }
            }

            for (int i = 0; i < iapList.Length; i++)
            {
                iapList[i].titleText.font = arialFont;
                iapList[i].explanationText.font = arialFont;
                iapList[i].currentPriceText.font = arialFont;
                iapList[i].titleText.text = "" + iapPro[i].chsName;
                iapList[i].explanationText.text = "" + iapPro[i].chsExplanation;
                iapList[i].currentPriceText.text = "" + iapPro[i].chsPrice;
            }
        }
        else
        {
            for (int i = 0; i < upgradeList.Length; i++)
            {
                upgradeList[i].titleText.text = "" + upgradePro[i].engName;
                if (upgradePro[i].maxLevel > DataManager.Instance.upgradeLevel[i])
                {
                    upgradeList[i].currentPriceText.text = "" + upgradePro[i].currentPrice.ToString("0");
                }
                else
                {
                    upgradeList[i].currentPriceText.text = "MAX";
                }
            }

            for (int i = 0; i < iapList.Length; i++)
            {
                iapList[i].titleText.text = "" + iapPro[i].engName;
                iapList[i].explanationText.text = "" + iapPro[i].engExplanation;
                iapList[i].currentPriceText.text = "" + iapPro[i].engPrice;
            }
        }
    }

    /// <summary>
    /// num is the upgrade slot. A purchase needs enough gold and a level still under maxLevel;
    /// otherwise only the error sound plays. Example: gold 700 and price 660 leave 40 gold, the
    /// level goes from 3 to 4, and a new price is computed for level 4.
    /// </summary>
    public void PurchaseUpgrade(int num)
    {
        if (DataManager.Instance.currentGold >= upgradePro[num].currentPrice && upgradePro[num].maxLevel > DataManager.Instance.upgradeLevel[num])
        {
            SoundManager.Instance.BuySound();
            DataManager.Instance.currentGold -= upgradePro[num].currentPrice;
            DataManager.Instance.upgradeLevel[num]++;
            // Same formula as CalculateCurrentUpgradePrice, applied to the level just incremented.
            upgradePro[num].currentPrice = upgradePro[num].basicPrice +
                (Mathf.FloorToInt((float)(Mathf.Pow(DataManager.Instance.upgradeLevel[num], 1.4f) * upgradePro[num].increasePrice * upgradePro[num].increasePriceRatio) / 10f) * 10f);
            // Once the new level reaches maxLevel the row reads "MAX", and the check above blocks
            // further buys.
            if (upgradePro[num].maxLevel > DataManager.Instance.upgradeLevel[num])
            {
                upgradeList[num].currentPriceText.text = "" + upgradePro[num].currentPrice.ToString("0");
            }
            else
            {
                upgradeList[num].currentPriceText.text = "MAX";
            }
            gameManager.SetGoldText();
            // Stats are recomputed before the explanations are rewritten because
            // SetUpgradeExplanationText reads the new values from GameManager.
            UpgradeAbilityApply();
            SetUpgradeExplanationText();
        }
        else
        {
            SoundManager.Instance.ErrorSound();
        }
    }

    /// <summary>
    /// For each set, it checks ownership of its three hats in DataManager.getNormalHat. An unowned
    /// hat shows a black silhouette, "???" texts and a disabled button; an owned hat shows its
    /// name, explanation and wear label. The number of owned hats decides hatSetCollected, the
    /// bonus text color and the "n/3" counter. It does not apply any bonus;
    /// IncreaseUpgradeAbilityByHatSetBonus must run afterwards to turn the flags into stat bonuses.
    /// </summary>
    public void SetHatPossess()
    {
        int count = 0;

        for (int i = 0; i < normalHatList.Length; i++)
        {
            // The counter restarts for every set.
            count = 0;
            for (int j = 0; j < 3; j++)
            {
                // getNormalHat is indexed by hat number, not by set row.
                if (DataManager.Instance.getNormalHat[normalHatSetInfo[i].hatNum[j]] == false)
                {
                    // Tinting the image black hides the hat while keeping its shape.
                    normalHatList[i].hatImage[j].color = Color.black;
                    normalHatList[i].titleText[j].text = "???";
                    normalHatList[i].explanationText[j].text = "???";
                    normalHatList[i].equippedText[j].text = "";
                    normalHatList[i].equippedButton[j].interactable = false;
                }
                else
                {
                    normalHatList[i].hatImage[j].color = Color.white;
                    if (SaveAndLoad.languageNum == 1)
                    {
                        normalHatList[i].titleText[j].text = normalHatPro[normalHatSetInfo[i].hatNum[j]].korName;
                    }
                    else if (SaveAndLoad.languageNum == 2)
                    {
                        normalHatList[i].titleText[j].text = normalHatPro[normalHatSetInfo[i].hatNum[j]].romName;
                    }
                    else if (SaveAndLoad.languageNum == 3)
                    {
                        normalHatList[i].titleText[j].font = arialFont;
                        normalHatList[i].titleText[j].text = normalHatPro[normalHatSetInfo[i].hatNum[j]].chsName;
                    }
                    else
                    {
                        normalHatList[i].titleText[j].text = normalHatPro[normalHatSetInfo[i].hatNum[j]].engName;
                    }

                    if (SaveAndLoad.languageNum == 3)
                    {
                        normalHatList[i].explanationText[j].font = arialFont;
                    }

                    normalHatList[i].explanationText[j].text = SetHatExplanationString(i, j);

                    if (SaveAndLoad.languageNum == 1)
                    {
                        normalHatList[i].equippedText[j].text = "착용";
                    }
                    else if (SaveAndLoad.languageNum == 2)
                    {
                        normalHatList[i].equippedText[j].text = "poartă";
                    }
                    else if (SaveAndLoad.languageNum == 3)
                    {
                        normalHatList[i].equippedText[j].font = arialFont;
                        normalHatList[i].equippedText[j].text = "穿";
                    }
                    else
                    {
                        normalHatList[i].equippedText[j].text = "Wear";
                    }
                    normalHatList[i].equippedButton[j].interactable = true;
                    count++;
                }
            }
            // Only all three hats owned makes the set collected.
            if (count >= 3)
            {
                normalHatSetInfo[i].hatSetCollected = true;
                normalHatList[i].setBonusLeftText.color = hatSetActiveColor;
            }
            else
            {
                normalHatSetInfo[i].hatSetCollected = false;
                normalHatList[i].setBonusLeftText.color = hatSetDisabledColor;
            }

            if (SaveAndLoad.languageNum == 1)
            {
                // The bonus line names the upgrade at hatSetBonusNum and prints the fraction as a
                // percent, so 0.05 shows as "+5%". It is written whether or not the set is
                // collected; only the color differs.
                normalHatList[i].setBonusLeftText.text = "" + upgradePro[normalHatSetInfo[i].hatSetBonusNum].korName + " +"
                    + (normalHatSetInfo[i].hatSetBonusAmount * 100f).ToString("0") + "% 효율";
            }
            else if (SaveAndLoad.languageNum == 2)
            {
                normalHatList[i].setBonusLeftText.text = "" + upgradePro[normalHatSetInfo[i].hatSetBonusNum].romName + " +"
                    + (normalHatSetInfo[i].hatSetBonusAmount * 100f).ToString("0") + "% eficienţă";
            }
            else if (SaveAndLoad.languageNum == 3)
            {
                normalHatList[i].setBonusLeftText.font = arialFont;
                normalHatList[i].setBonusLeftText.text = "" + upgradePro[normalHatSetInfo[i].hatSetBonusNum].chsName + " +"
                   + (normalHatSetInfo[i].hatSetBonusAmount * 100f).ToString("0") + "% 效率";
            }
            else
            {
                normalHatList[i].setBonusLeftText.text = "" + upgradePro[normalHatSetInfo[i].hatSetBonusNum].engName + " +"
                    + (normalHatSetInfo[i].hatSetBonusAmount * 100f).ToString("0") + "% efficiency";
            }

            // Owned count out of three, e.g. "2/3".
            normalHatList[i].setBonusRightText.text = "" + count + "/3";
        }
    }

    /// <summary>
    /// Clears every slot's bonus first and then adds each collected set's amount, so repeated calls
    /// give the same result. Two collected sets on the same slot add up: 0.05 + 0.1 gives 0.15,
    /// which UpgradeAbilityApply turns into a ×1.15 factor. It relies on hatSetCollected from
    /// SetHatPossess and does not reapply stats itself.
    /// </summary>
    public void IncreaseUpgradeAbilityByHatSetBonus()
    {
        for (int i = 0; i < upgradePro.Length; i++)
        {
            upgradePro[i].currentHatSetBonusAmount = 0f;
        }

        for (int i = 0; i < normalHatSetInfo.Length; i++)
        {
            if (normalHatSetInfo[i].hatSetCollected)
            {
                upgradePro[normalHatSetInfo[i].hatSetBonusNum].currentHatSetBonusAmount += normalHatSetInfo[i].hatSetBonusAmount;
            }
        }
    }

    /// <summary>
    /// Turns upgrade levels into GameManager stats. Slots 0 to 9 use level × increaseStatsAmount ×
    /// (1 + set bonus), and slots 0 and 2 also add a base value from GameManager. Slots 10 to 14
    /// ignore set bonuses and add fixed offsets. SetHealthText is called at the end so the health
    /// display matches.
    /// </summary>
    public void UpgradeAbilityApply()
    {
        if (DataManager.Instance.wearHatNumber >= 0)
        {
            // With a hat worn, its hpEfficient scales max health again. Example: base 100 plus
            // level 5 × 10 gives 150; a set bonus of 0.1 gives 165; hpEfficient 0.2 gives 198.
            gameManager.maxHealth = (gameManager.basicMaxHealth + (DataManager.Instance.upgradeLevel[0] * upgradePro[0].increaseStatsAmount))
            * (1f + upgradePro[0].currentHatSetBonusAmount) * (1f + normalHatPro[DataManager.Instance.wearHatNumber].hpEfficient);
        }
        else
        {
            gameManager.maxHealth = (gameManager.basicMaxHealth + (DataManager.Instance.upgradeLevel[0] * upgradePro[0].increaseStatsAmount))
            * (1f + upgradePro[0].currentHatSetBonusAmount);
        }
        gameManager.decreaseHpDownSpeed = (DataManager.Instance.upgradeLevel[1] * upgradePro[1].increaseStatsAmount)
            * (1f + upgradePro[1].currentHatSetBonusAmount);
        gameManager.defensePoint = (gameManager.basicDefensePoint + (DataManager.Instance.upgradeLevel[2] * upgradePro[2].increaseStatsAmount))
            * (1f + upgradePro[2].currentHatSetBonusAmount);
        gameManager.increaseAdditionalHp = (DataManager.Instance.upgradeLevel[3] * upgradePro[3].increaseStatsAmount)
            * (1f + upgradePro[3].currentHatSetBonusAmount);
        gameManager.increaseAdditionalExp = (DataManager.Instance.upgradeLevel[4] * upgradePro[4].increaseStatsAmount)
            * (1f + upgradePro[4].currentHatSetBonusAmount);
        gameManager.startFurtherDistance = (DataManager.Instance.upgradeLevel[5] * upgradePro[5].increaseStatsAmount)
            * (1f + upgradePro[5].currentHatSetBonusAmount);
        gameManager.increaseGetGoldAmount = (DataManager.Instance.upgradeLevel[6] * upgradePro[6].increaseStatsAmount)
            * (1f + upgradePro[6].currentHatSetBonusAmount);
        gameManager.increasePuffScale = (DataManager.Instance.upgradeLevel[7] * upgradePro[7].increaseStatsAmount)
            * (1f + upgradePro[7].currentHatSetBonusAmount);
        gameManager.increasePuffTime = (DataManager.Instance.upgradeLevel[8] * upgradePro[8].increaseStatsAmount)
            * (1f + upgradePro[8].currentHatSetBonusAmount);
        // The skill count starts from 1 and the cast truncates. Example: level 2 × 0.5 + 1 = 2,
        // and ×1.1 = 2.2, which becomes 2.
        gameManager.maxPuffNumber = (int)(((DataManager.Instance.upgradeLevel[9] * upgradePro[9].increaseStatsAmount) + 1f)
            * (1f + upgradePro[9].currentHatSetBonusAmount));

        // Each of these slots has a fixed floor added to level × increaseStatsAmount, so level 0
        // still yields 150, 2, 0.5, 1 and 0.3.
        gameManager.consumableStartFurtherDistance = (DataManager.Instance.upgradeLevel[10] * upgradePro[10].increaseStatsAmount) + 150f;
        gameManager.consumableIncreaseGetGoldAmount = (DataManager.Instance.upgradeLevel[11] * upgradePro[11].increaseStatsAmount) + 2f;
        gameManager.consumableEternityIncreaseHp = (DataManager.Instance.upgradeLevel[12] * upgradePro[12].increaseStatsAmount) + 0.5f;
        // The int cast drops any fraction of the per-level amount.
        gameManager.consumableMaxPuffIncrease = (int)((DataManager.Instance.upgradeLevel[13] * upgradePro[13].increaseStatsAmount) + 1f);
        gameManager.consumableBonusLifeRecoverAmout = (DataManager.Instance.upgradeLevel[14] * upgradePro[14].increaseStatsAmount) + 0.3f;

        gameManager.SetHealthText();
    }

    /// <summary>
    /// Prints the GameManager stats written by UpgradeAbilityApply, so it must run after that
    /// method to show current values. Fractions are multiplied by 100 and rounded for percent text,
    /// so decreaseHpDownSpeed 0.15 reads "-15%". The "0.#" format keeps at most one decimal.
    /// </summary>
    public void SetUpgradeExplanationText()
    {
        if (SaveAndLoad.languageNum == 1)
        {
            upgradeList[0].explanationText.text = "최대 체력 " + gameManager.maxHealth.ToString("0");
            upgradeList[1].explanationText.text = "체력 감소 속도 -" + (gameManager.decreaseHpDownSpeed * 100f).ToString("0") + "%";
            upgradeList[2].explanationText.text = "방어력 " + gameManager.defensePoint.ToString("0.#");
            upgradeList[3].explanationText.text = "고기로부터 얻는 체력 +" + (gameManager.increaseAdditionalHp * 100f).ToString("0") + "%";
            upgradeList[4].explanationText.text = "고기로부터 얻는 진화포인트 +" + (gameManager.increaseAdditionalExp * 100f).ToString("0") + "%";
            upgradeList[5].explanationText.text = "시작 거리 " + gameManager.startFurtherDistance.ToString("0");
            upgradeList[6].explanationText.text = "골드 획득량 +" + (gameManager.increaseGetGoldAmount * 100f).ToString("0") + "%";
            upgradeList[7].explanationText.text = "스킬 몸의 크기 +" + (gameManager.increasePuffScale * 100f).ToString("0") + "%";
            upgradeList[8].explanationText.text = "스킬 지속시간 +" + (gameManager.increasePuffTime * 100f).ToString("0") + "%";
            upgradeList[9].explanationText.text = "스킬 최대치 +" + (gameManager.maxPuffNumber).ToString();
            upgradeList[10].explanationText.text = "이번 게임에서 " + gameManager.consumableStartFurtherDistance.ToString("0") + "m 만큼 이동한 상태로 시작한다.";
            upgradeList[11].explanationText.text = "이번 게임에서 골드를 +" + (gameManager.consumableIncreaseGetGoldAmount * 100f).ToString("0")
                + "% 추가로 획득한다.";
            upgradeList[12].explanationText.text = "이번 게임에서 고기를 먹을 때마다 " + gameManager.consumableEternityIncreaseHp.ToString("0.#") + " 의 체력을 영구적으로 획득한다.";
            upgradeList[13].explanationText.text = "이번 게임에서 스킬 최대치 +" + gameManager.consumableMaxPuffIncrease.ToString("0");
            upgradeList[14].explanationText.text = "이번 게임에서 죽었을 때 " + (gameManager.consumableBonusLifeRecoverAmout * 100f).ToString("0") + "% 의 체력을 회복하고 부활한다.";
        }
        else if (SaveAndLoad.languageNum == 2)
        {
            upgradeList[0].explanationText.text = "Viaţă maximă " + gameManager.maxHealth.ToString("0");
            upgradeList[1].explanationText.text = "Pierderi viaţă -" + (gameManager.decreaseHpDownSpeed * 100f).ToString("0") + "%";
            upgradeList[2].explanationText.text = "Armură " + gameManager.defensePoint.ToString("0.#");
            upgradeList[3].explanationText.text = "Primeşti +" + (gameManager.increaseAdditionalHp * 100f).ToString("0") + "% mai multă viaţă din carne";
            upgradeList[4].explanationText.text = "Primeşti +" + (gameManager.increaseAdditionalExp * 100f).ToString("0") + "% mai multe puncte de evoluţie din carne";
            upgradeList[5].explanationText.text = "Începi " + gameManager.startFurtherDistance.ToString("0") + " mai departe";
            upgradeList[6].explanationText.text = "Aur colectat +" + (gameManager.increaseGetGoldAmount * 100f).ToString("0") + "%";
            upgradeList[7].explanationText.text = "Abilitatea măririi corpului +" + (gameManager.increasePuffScale * 100f).ToString("0") + "%";
            upgradeList[8].explanationText.text = "Durata abilităţii +" + (gameManager.increasePuffTime * 100f).ToString("0") + "%";
            upgradeList[9].explanationText.text = "Abilitatea maximă +" + (gameManager.maxPuffNumber).ToString();
            upgradeList[10].explanationText.text = "În acest joc , începi " + gameManager.consumableStartFurtherDistance.ToString("0") + "m mai departe.";
            upgradeList[11].explanationText.text = "În acest joc , aurul colectat creşte cu +" + (gameManager.consumableIncreaseGetGoldAmount * 100f).ToString("0")
                + "%";
            upgradeList[12].explanationText.text = "În acest joc , consumarea cărnii îţi va oferi " + gameManager.consumableEternityIncreaseHp.ToString("0.#") + " viaţă permanentă.";
            upgradeList[13].explanationText.text = "În acest joc , abilitatea maximă creşte cu +" + gameManager.consumableMaxPuffIncrease.ToString("0");
            upgradeList[14].explanationText.text = "În acest joc , te vei reîncarna cu " + (gameManager.consumableBonusLifeRecoverAmout * 100f).ToString("0") + "% viaţă.";
        }
        else if (SaveAndLoad.languageNum == 3)
        {
            // Fixed count of 15, so upgradeList must hold at least 15 rows.
            for (int i = 0; i < 15; i++)
            {
                upgradeList[i].explanationText.font = arialFont;
            }
            upgradeList[0].explanationText.text = "最大健康 " + gameManager.maxHealth.ToString("0");
            upgradeList[1].explanationText.text = "体力损失 -" + (gameManager.decreaseHpDownSpeed * 100f).ToString("0") + "%";
            upgradeList[2].explanationText.text = "马甲 " + gameManager.defensePoint.ToString("0.#");
            upgradeList[3].explanationText.text = "从肉中获得 +" + (gameManager.increaseAdditionalHp * 100f).ToString("0") + "% 更多的体力";
            upgradeList[4].explanationText.text = "增加 +" + (gameManager.increaseAdditionalExp * 100f).ToString("0") + "% 更多的进化点从肉";
            upgradeList[5].explanationText.text = "开始距离 " + gameManager.startFurtherDistance.ToString("0");
            upgradeList[6].explanationText.text = "获得金币量 +" + (gameManager.increaseGetGoldAmount * 100f).ToString("0") + "%";
            upgradeList[7].explanationText.text = "技能身体大小 +" + (gameManager.increasePuffScale * 100f).ToString("0") + "%";
            upgradeList[8].explanationText.text = "技能持续时间 +" + (gameManager.increasePuffTime * 100f).ToString("0") + "%";
            upgradeList[9].explanationText.text = "最高技能值 +" + (gameManager.maxPuffNumber).ToString();
            upgradeList[10].explanationText.text = "在这游戏中到 " + gameManager.consumableStartFurtherDistance.ToString("0") + "m 距离开始游戏.";
            upgradeList[11].explanationText.text = "在这场比赛中，黄金收藏了 +" + (gameManager.consumableIncreaseGetGoldAmount * 100f).ToString("0")
                + "%";
            upgradeList[12].explanationText.text = "在这场吃肉, " + gameManager.consumableEternityIncreaseHp.ToString("0.#") + " 的体力变成永久状态";
            upgradeList[13].explanationText.text = "在这个游戏中，最大技能值 +" + gameManager.consumableMaxPuffIncrease.ToString("0");
            upgradeList[14].explanationText.text = "死亡的话，恢复 " + (gameManager.consumableBonusLifeRecoverAmout * 100f).ToString("0") + "% 体力后复活";
        }
        else
        {
            upgradeList[0].explanationText.text = "Max health " + gameManager.maxHealth.ToString("0");
            upgradeList[1].explanationText.text = "Health loss -" + (gameManager.decreaseHpDownSpeed * 100f).ToString("0") + "%";
            upgradeList[2].explanationText.text = "Armor " + gameManager.defensePoint.ToString("0.#");
            upgradeList[3].explanationText.text = "Gain +" + (gameManager.increaseAdditionalHp * 100f).ToString("0") + "% more health from meat";
            upgradeList[4].explanationText.text = "Gain +" + (gameManager.increaseAdditionalExp * 100f).ToString("0") + "% more evolution point from meat";
            upgradeList[5].explanationText.text = "Start " + gameManager.startFurtherDistance.ToString("0") + " further";
            upgradeList[6].explanationText.text = "Gold collected +" + (gameManager.increaseGetGoldAmount * 100f).ToString("0") + "%";
            upgradeList[7].explanationText.text = "Skill body size +" + (gameManager.increasePuffScale * 100f).ToString("0") + "%";
            upgradeList[8].explanationText.text = "Skill duration +" + (gameManager.increasePuffTime * 100f).ToString("0") + "%";
            upgradeList[9].explanationText.text = "Skill max +" + (gameManager.maxPuffNumber).ToString();
            upgradeList[10].explanationText.text = "In this game, start " + gameManager.consumableStartFurtherDistance.ToString("0") + "m further.";
            upgradeList[11].explanationText.text = "In this game, gold collected +" + (gameManager.consumableIncreaseGetGoldAmount * 100f).ToString("0")
                + "%";
            upgradeList[12].explanationText.text = "In this game, eating meat will give " + gameManager.consumableEternityIncreaseHp.ToString("0.#") + " permenant health.";
            upgradeList[13].explanationText.text = "In this game, skill max +" + gameManager.consumableMaxPuffIncrease.ToString("0");
            upgradeList[14].explanationText.text = "In this game, reincarnate with " + (gameManager.consumableBonusLifeRecoverAmout * 100f).ToString("0") + "% health.";
        }
    }

    /// <summary>
    /// Puts each hat's shop sprite on its card and attaches the equip listener. Start calls it
    /// once; AddListener appends, so a second call would make each click equip twice.
    /// </summary>
    private void InitSetHatInfo()
    {
        for (int i = 0; i < normalHatList.Length; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                // Only the image is null-checked; the button array is used directly and must be
                // filled in for every cell.
                if (normalHatList[i].hatImage[j] != null)
                {
                    normalHatList[i].hatImage[j].sprite = normalHatPro[normalHatSetInfo[i].hatNum[j]].hatSprite;

                }

                // The lambda needs its own copy of the hat number; capturing the loop variable j
                // would give every listener the value j has after the loop.
                int hatNumber = normalHatSetInfo[i].hatNum[j];

                normalHatList[i].equippedButton[j].onClick.AddListener(() => HatEquippedButtonClicked(hatNumber));
            }
        }
    }

    /// <summary>
    /// i is the set row and j the column. The text starts with the hat's health bonus as a percent
    /// (hpEfficient 0.2 gives "+20%"). Hat numbers 37 and 74 get one fixed extra line; every other
    /// hat gets one "+1" line per entry in cardAbilityNum.
    /// </summary>
    private string SetHatExplanationString(int i, int j)
    {
        string hatExplanationString;
        if (SaveAndLoad.languageNum == 1)
        {
            hatExplanationString = "체력 보너스+" + (normalHatPro[normalHatSetInfo[i].hatNum[j]].hpEfficient * 100f).ToString("0") + "%";
            
            if (normalHatSetInfo[i].hatNum[j] == 37 || normalHatSetInfo[i].hatNum[j] == 74)
            {
                hatExplanationString += "\n무작위 3개의 돌연변이";
            }
            else
            {
                // Each cardAbilityNum entry indexes cardManager.cardProperty; an empty array adds
                // no lines.
                for (int k = 0; k < normalHatPro[normalHatSetInfo[i].hatNum[j]].cardAbilityNum.Length; k++)
                {
                    hatExplanationString += "\n" + cardManager.cardProperty[normalHatPro[normalHatSetInfo[i].hatNum[j]].cardAbilityNum[k]].korName + " +1";
                }
            }
            
        }
        else if (SaveAndLoad.languageNum == 2)
        {
            hatExplanationString = "Viaţă bonus+" + (normalHatPro[normalHatSetInfo[i].hatNum[j]].hpEfficient * 100f).ToString("0") + "%";

            if (normalHatSetInfo[i].hatNum[j] == 37 || normalHatSetInfo[i].hatNum[j] == 74)
            {
                hatExplanationString += "\nTrei evoluări aleatorii";
            }
            else
            {
                for (int k = 0; k < normalHatPro[normalHatSetInfo[i].hatNum[j]].cardAbilityNum.Length; k++)
                {
                    hatExplanationString += "\n" + cardManager.cardProperty[normalHatPro[normalHatSetInfo[i].hatNum[j]].cardAbilityNum[k]].romName + " +1";
                }
            }

        }
        else if (SaveAndLoad.languageNum == 3)
        {
            hatExplanationString = "体力福利+" + (normalHatPro[normalHatSetInfo[i].hatNum[j]].hpEfficient * 100f).ToString("0") + "%";
            if (normalHatSetInfo[i].hatNum[j] == 37 || normalHatSetInfo[i].hatNum[j] == 74)
            {
                hatExplanationString += "\n随机3变异";
            }
            else
            {
                for (int k = 0; k < normalHatPro[normalHatSetInfo[i].hatNum[j]].cardAbilityNum.Length; k++)
                {
                    hatExplanationString += "\n" + cardManager.cardProperty[normalHatPro[normalHatSetInfo[i].hatNum[j]].cardAbilityNum[k]].chsName + " +1";
                }
            }
        }
        else
        {
            hatExplanationString = "Health Bonus+" + (normalHatPro[normalHatSetInfo[i].hatNum[j]].hpEfficient * 100f).ToString("0") + "%";

            if (normalHatSetInfo[i].hatNum[j] == 37 || normalHatSetInfo[i].hatNum[j] == 74)
            {
                hatExplanationString += "\nRandom 3 mutation";
            }
            else
            {
                for (int k = 0; k < normalHatPro[normalHatSetInfo[i].hatNum[j]].cardAbilityNum.Length; k++)
                {
                    hatExplanationString += "\n" + cardManager.cardProperty[normalHatPro[normalHatSetInfo[i].hatNum[j]].cardAbilityNum[k]].engName + " +1";
                }
            }
        }

        return hatExplanationString;
    }

    /// <summary>
    /// Restores the previously marked button, stores hatNumber as the worn hat, updates the
    /// player's hat sprites, locates the new hat's cell and marks it as equipped. It then
    /// recomputes stats, because the worn hat's hpEfficient scales max health, and refreshes the
    /// explanations.
    /// </summary>
    private void HatEquippedButtonClicked(int hatNumber)
    {
        if (notPlaySFXFirst) SoundManager.Instance.ClickSound();
        notPlaySFXFirst = true;
        // row is -1 before any hat has been marked, so there is no old button to restore.
        if (row >= 0)
        {
            normalHatList[row].equippedButton[column].GetComponent<Image>().sprite = wearButtonStateSprite[0];
            if (SaveAndLoad.languageNum == 1)
            {
                normalHatList[row].equippedText[column].text = "착용";
            }
            else if (SaveAndLoad.languageNum == 2)
            {
                normalHatList[row].equippedText[column].text = "poartă";
            }
            else if (SaveAndLoad.languageNum == 3)
            {
                normalHatList[row].equippedText[column].font = arialFont;
                normalHatList[row].equippedText[column].text = "穿";
            }
            else
            {
                normalHatList[row].equippedText[column].text = "Wear";
            }
        }

        // The worn hat is written to DataManager before the stat recalculation so that
        // UpgradeAbilityApply picks up its hpEfficient.
        DataManager.Instance.wearHatNumber = hatNumber;

        if (DataManager.Instance.wearHatNumber >= 0)
        {
            playerHatUIImage.sprite = hatSprite[DataManager.Instance.wearHatNumber];
            playerHatSpriteRenderer.sprite = hatSprite[DataManager.Instance.wearHatNumber];
        }

        // From here row and column point at the new hat's cell, which the next call restores to
        // the wear look.
        CheckCurrentRowColumn(hatNumber);

        normalHatList[row].equippedButton[column].GetComponent<Image>().sprite = wearButtonStateSprite[1];

        if (SaveAndLoad.languageNum == 1)
        {
            normalHatList[row].equippedText[column].text = "착용중";
        }
        else if (SaveAndLoad.languageNum == 2)
        {
            normalHatList[row].equippedText[column].text = "echipat";
        }
        else if (SaveAndLoad.languageNum == 3)
        {
            normalHatList[row].equippedText[column].font = arialFont;
            normalHatList[row].equippedText[column].text = "装备";
        }
        else
        {
            normalHatList[row].equippedText[column].text = "Equipped";
        }

        // UpgradeAbilityApply must come before SetUpgradeExplanationText, which prints the values
        // it writes.
        UpgradeAbilityApply();
        SetUpgradeExplanationText();
    }

}
