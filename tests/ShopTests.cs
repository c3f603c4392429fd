/*
 * Checks the lobby shop, hats, consumables, supply countdown and saving. Each test seeds
 * ObscuredPrefs keys, launches, clicks through the UI with Do, then reads back shown text,
 * DataManager fields or stored keys. Save round trips compare GetSaveString before and after
 * Relaunch, which rebuilds static state on the same stored keys. WithoutClocks blanks the two
 * fields that move with time. SupplyLabel and SupplyLabelSeconds read the supply offer's price
 * text, either after setting the remaining time directly or by parsing what the shop shows.
 */
using System;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
    [Fact]
    public void UpgradeNeedsGoldAndALevelBelowMaxAndRaisesPriceAndStat()
    {
        // Upgrade 0 starts at 19 and upgrade 13 at 4; both clicks below are refused and leave
        // these levels and the gold unchanged.
        ObscuredPrefs.SetInt("0upgradeLevel", 19);
        ObscuredPrefs.SetInt("13upgradeLevel", 4);
        LaunchReturning(2400);
        // On the equipment tab the upgrade buttons are hidden, so the click fails; tab 0 shows
        // them again.
        string equipment = Do("click ShopTab1", "show Lobby", "click Upgrade2");
        Assert.Contains("ShopTitleText: EQUIPMENT", equipment);
        Assert.Contains("cannot click Upgrade2: hidden", equipment);
        Assert.Contains("ShopTitleText: UPGRADE", Do("click ShopTab0", "show Lobby"));

        // Buying upgrade 2 costs 120 (2400 to 2280), raises its next price to 230 and its armour
        // text to 11.
        string bought = Do("click Upgrade2", "show");
        Assert.Contains("UpgradePrice2: 230", bought);
        Assert.Contains("UpgradeExplanation2: Armor 11", bought);
        Assert.Contains("GoldText: 2280", bought);
        Assert.Contains("sound: buy", bought);

        Assert.Contains("sound: error", Do("click Upgrade0", "show"));
        Assert.Contains("sound: error", Do("click Upgrade13", "show"));
        Assert.Equal(2280, DataManager.Instance.currentGold);
        Assert.Equal(19, DataManager.Instance.upgradeLevel[0]);
        Assert.Equal(4, DataManager.Instance.upgradeLevel[13]);
        // Upgrade 7 is covered by its lock image, so the click never reaches the button.
        Assert.Contains("cannot click Upgrade7: covered by UpgradeLock7", Do("click Upgrade7"));
    }

    [Fact]
    public void HatIsWornFromItsButtonGivesSetBonusAndCardAbilityAtRunStart()
    {
        // Key "3" is the one the gate test sets to gateLevel, here 1; at that level hat 12 is the
        // first locked normal hat, so it is owned but still covered.
        ObscuredPrefs.SetInt("3", 1);
        foreach (int hat in new[] { 6, 7, 8, 12 })
        {
            ObscuredPrefs.SetBool(hat + "getNormalHat", true);
        }
        LaunchReturning();
        GameManager game = Find<GameManager>("GameManager");
        // Owned hats count at launch, before anything is worn.
        Assert.Equal(10.62f, game.defensePoint, 3);

        string worn = Do("click ShopTab1", "click WearHat8", "show Lobby");
        Assert.Contains("HatWearText8: Equipped", worn);
        Assert.Contains("HatSetCount2: 3/3", worn);
        Assert.Equal(8, DataManager.Instance.wearHatNumber);
        // Wearing hat 8 raises max health to 327 and completes set 2 with hats 6 and 7; hat 9 is
        // not owned, so its button is not interactable.
        Assert.Equal(327f, game.maxHealth, 3);
        Assert.Contains("cannot click WearHat9: not interactable", Do("click WearHat9"));
        Assert.Contains("cannot click WearHat12: covered by HatLock12", Do("click WearHat12"));

        // At run start the worn hat's card ability applies: the carapace with the 0.9 multiplier
        // that card 0 also gives.
        Do("click TapToStart", "wait 2");
        Assert.True(Find<CardManager>("CardManager").carpace.activeSelf);
        Assert.Equal(0.9f, game.multipleDefencePoint, 4);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ReadySupplyButtonGivesABoxAndRestartsTheWait(bool adFree)
    {
        // A 3 s supply wait keeps the button disabled at first and reads Get! after 3 s; key "10"
        // set to adFree decides whether claiming plays a reward ad.
        ObscuredPrefs.SetFloat("6", 3);
        ObscuredPrefs.SetBool("10", adFree);
        LaunchReturning();
        Assert.Contains("cannot click SupplyButton: not interactable", Do("click ShopTab2", "click SupplyButton"));
        Assert.Contains("OfferPrice0: Get!", Do("wait 3", "show Offer0"));

        string got = Do("click SupplyButton", "show");
        Assert.Equal(!adFree, got.Contains("ad: YOUR_REWARD_SCENE_ID"));
        // Claiming restarts the wait at one hour and opens the box panel.
        Assert.Contains("OfferPrice0: 1:00:00", got);
        Assert.Contains("buttons: OpenBox", Do("show ShowBoxPanel"));
    }

    [Fact]
    public void OwnedConsumablesAreSpentAndAppliedAtTheRunStart()
    {
        // Each of the five consumables starts at 2; starting a run spends one of each and applies
        // it: an extra puff, boost, voodoo, a revive and 2 on sumOfGetGoldAmount.
        for (int i = 0; i < 5; i++)
        {
            ObscuredPrefs.SetInt(i + "consumableItem", 2);
        }
        LaunchReturning();
        Assert.Contains("ConsumableItemText4: 2", Do("show HUD"));

        string hud = Do("click TapToStart", "wait 3", "show HUD");
        GameManager game = Find<GameManager>("GameManager");
        Assert.Equal(new[] { 1, 1, 1, 1, 1 }, DataManager.Instance.consumableItem);
        Assert.Contains("PuffNumberText: 2", hud);
        Assert.True(game.boostState);
        Assert.True(game.activateVoodoo);
        Assert.Equal(1, game.reviveNumber);
        Assert.Equal(2f, game.sumOfGetGoldAmount);
    }

    [Fact]
    public void QuitSavesEveryKeyAndAFreshLaunchReadsThemBack()
    {
        LaunchReturning();
        DataManager data = DataManager.Instance;
        data.currentGold = 4321.5;
        data.wearHatNumber = 5;
        data.farthestDistance = 777.25f;
        data.gateLevel = 3;
        // Every saved field gets a value off its default, so a field that failed to round trip
        // would change the save string.
        data.bgmOff = data.sfxOff = data.facebookReward = data.adbreakerON = data.reviewPanelOpen = true;
        data.supplyAdsLeftTime = 1234f;
        data.sumOfPlayTime = 500f;
        data.playNumber = 6;
        for (int i = 0; i < 15; i++)
        {
            data.upgradeLevel[i] = i % 4 + 1;
        }
        for (int i = 0; i < 75; i++)
        {
            data.getNormalHat[i] = i % 3 == 0;
        }
        for (int i = 0; i < 5; i++)
        {
            data.consumableItem[i] = i + 1;
        }
        data.inhouseInstalled[0] = data.inhouseInstalled[2] = true;
        // Captured before quitting. After Relaunch the two clock fields are blanked in the
        // comparison and checked with tolerance instead: the supply wait may have counted down by
        // up to 1 s, and the play time grown by up to 2 s.
        string saved = SaveAndLoad.Instance.GetSaveString();

        Do("key escape", "click QuitYes");
        Assert.True(Host.QuitRequested);
        Relaunch();

        Assert.Equal(WithoutClocks(saved), WithoutClocks(SaveAndLoad.Instance.GetSaveString()));
        Assert.InRange(DataManager.Instance.supplyAdsLeftTime, 1233f, 1234f);
        Assert.InRange(DataManager.Instance.sumOfPlayTime, 500f, 502f);
    }

    [Fact]
    public void UpgradePriceFollowsTheFormulaAndShowsMaxAtTheTopLevel()
    {
        ObscuredPrefs.SetInt("3", 2);
        ObscuredPrefs.SetInt("0upgradeLevel", 2);
        ObscuredPrefs.SetInt("13upgradeLevel", 3);
        ObscuredPrefs.SetInt("14upgradeLevel", 10);
        LaunchReturning(1950);
        string shop = Do("show UpgradePanel");
        // Upgrade 0 at level 2 costs 360 and upgrade 13 at level 3 costs 1590, together the 1950
        // seeded; upgrade 14 at level 10 shows MAX.
        Assert.Contains("UpgradePrice0: 360", shop);
        Assert.Contains("UpgradePrice13: 1590", shop);
        Assert.Contains("UpgradePrice14: MAX", shop);

        // The raised ratio only affects upgrade 0's next price, 790 after buying; upgrade 13
        // reaches its top level at 4 and shows MAX, and the two buys spend the gold to 0.
        Find<ShopManager>("ShopManager").upgradePro[0].increasePriceRatio = 1.5f;
        shop = Do("click Upgrade0", "click Upgrade13", "show UpgradePanel");
        Assert.Contains("UpgradePrice0: 790", shop);
        Assert.Contains("UpgradePrice13: MAX", shop);
        Assert.Equal(0, DataManager.Instance.currentGold);
    }

    [Fact]
    public void SaveStringRoundTripsAndIsTheFallbackForMissingOrUnreadableKeys()
    {
        Launch();
        // A plain Launch sets errorOccur; once the save string is stored and the app relaunched,
        // it is clear and every field matches.
        Assert.True(SaveAndLoad.errorOccur);
        DataManager.Instance.currentGold = 777;
        DataManager.Instance.gateLevel = 2;
        DataManager.Instance.getNormalHat[40] = true;
        DataManager.Instance.consumableItem[4] = 3;
        DataManager.Instance.tutorial[1] = true;
        string saved = SaveAndLoad.Instance.GetSaveString();
        SaveAndLoad.Instance.SaveDataByString();

        Relaunch();
        Assert.False(SaveAndLoad.errorOccur);
        Assert.Equal(WithoutClocks(saved), WithoutClocks(SaveAndLoad.Instance.GetSaveString()));

        // Key "0" holds the gold (compared with currentGold below) and key "3" now holds a string
        // instead of an int; the relaunch still restores the save string's values.
        ObscuredPrefs.SetDouble("0", 5);
        ObscuredPrefs.SetString("3", "second");
        Relaunch();
        Assert.False(SaveAndLoad.errorOccur);
        Assert.Equal(WithoutClocks(saved), WithoutClocks(SaveAndLoad.Instance.GetSaveString()));
    }

    [Fact]
    public void SavesOnBackgroundAfterTenSecondsOnBoxCloseAndOnRestart()
    {
        LaunchReturning(1000);
        // A pause within 10 s of the purchase does not write key "0", which still holds the
        // launch's 1000; after 10 s a pause stores 900, the gold after the 100 upgrade.
        Do("click Upgrade0", "pause", "resume");
        Assert.Equal(1000, ObscuredPrefs.GetDouble("0"));
        Do("wait 10", "pause", "resume");
        Assert.Equal(900, ObscuredPrefs.GetDouble("0"));

        // Gold spent and box cards opened are not written while the box stays open, only when it
        // closes.
        Do("click Upgrade0", "click ShopTab2", "click SupplyButton", "click OpenBox");
        Do("click Boxcard0", "click Boxcard1", "click Boxcard2", "click Boxcard3", "wait 2");
        Assert.Equal(900, ObscuredPrefs.GetDouble("0"));
        Do("click CloseBoxcard");
        Assert.Equal(DataManager.Instance.currentGold, ObscuredPrefs.GetDouble("0"));

        Do("click TapToStart", "wait 3", "click SettingButton", "click GiveUp", "click Restart");
        Assert.Equal(1, ObscuredPrefs.GetInt("9"));
    }

    [Fact]
    public void SupplyCountdownRunsWhileClosedAndRestartDoesNotTakeItOffAgain()
    {
        // A 600 s wait with a stored time 200 s ago leaves about 400 s at launch; after the
        // restart, about 7 s later, it must not drop by another 200.
        ObscuredPrefs.SetFloat("6", 600);
        ObscuredPrefs.SetString("sysString", DateTime.Now.AddSeconds(-200).ToBinary().ToString());
        LaunchReturning();
        Assert.InRange(SupplyLabelSeconds(), 395, 400);
        Do("click TapToStart", "wait 3", "click SettingButton", "click GiveUp", "click Restart", "wait 1");
        Assert.InRange(SupplyLabelSeconds(), 388, 396);
    }

    [Fact]
    public void SupplyCountdownShowsHoursOrMinutesThenGet()
    {
        LaunchReturning();
        Do("click ShopTab2");
        // Over an hour shows h:mm:ss (3725 → 1:02:05), under an hour m:ss (125 → 2:05); the button
        // becomes interactable only at 0, labelled Get!.
        Assert.Equal("1:02:05", SupplyLabel(3725));
        Assert.Equal("2:05", SupplyLabel(125));
        Assert.False(Find<IAPManager>("IAPManager").supplyAdsButton.interactable);
        Assert.Equal("Get!", SupplyLabel(0));
        Assert.True(Find<IAPManager>("IAPManager").supplyAdsButton.interactable);
    }

    [Fact]
    public void HatSetBonusesAddUpPerUpgradeAndDoNotStackOnRecount()
    {
        foreach (int hat in new[] { 0, 1, 2, 30, 31, 32, 3, 4 })
        {
            ObscuredPrefs.SetBool(hat + "getNormalHat", true);
        }
        LaunchReturning();
        ShopManager shop = Find<ShopManager>("ShopManager");
        // The owned hats give upgrade 0 a bonus of 0.163 and upgrade 1 none; counting once more
        // after launch must not add it again, so max health stays 348.9.
        shop.IncreaseUpgradeAbilityByHatSetBonus();
        Assert.Equal(0.163f, shop.upgradePro[0].currentHatSetBonusAmount, 4);
        Assert.Equal(0f, shop.upgradePro[1].currentHatSetBonusAmount);
        Assert.Equal(348.9f, Find<GameManager>("GameManager").maxHealth, 2);
    }

    [Theory]
    [InlineData(0, 3, 8, 38)]
    [InlineData(1, 7, 12, 42)]
    [InlineData(2, 10, 16, 46)]
    [InlineData(3, 10, 20, 50)]
    [InlineData(4, 10, 24, 55)]
    [InlineData(5, 10, 28, 60)]
    [InlineData(6, 10, 33, 65)]
    [InlineData(7, 10, 38, 70)]
    [InlineData(8, 10, 38, 75)]
    public void GateLevelLocksUpgradesAndHatsBelowItsBoundaries(int gateLevel, int firstLockedUpgrade, int firstLockedNormalHat, int firstLockedGoldHat)
    {
        ObscuredPrefs.SetInt("3", gateLevel);
        LaunchReturning();
        ShopManager shop = Find<ShopManager>("ShopManager");
        for (int i = 0; i < 15; i++)
        {
            // Upgrades 10 to 14 never lock; the lower ones lock from firstLockedUpgrade up to 9,
            // e.g. 3 to 9 at gate 0.
            Assert.Equal(i >= firstLockedUpgrade && i < 10, shop.upgradeList[i].unlockImage.activeSelf);
        }
        for (int set = 0; set < 25; set++)
        {
            for (int j = 0; j < 3; j++)
            {
                int hat = shop.normalHatSetInfo[set].hatNum[j];
                // Normal hats (below 38) and gold hats (38 and up) each lock from their own
                // boundary, e.g. at gate 2 hats 16 to 37 and 46 onward.
                bool locked = (hat >= firstLockedNormalHat && hat < 38) || hat >= firstLockedGoldHat;
                Assert.Equal(locked, shop.normalHatList[set].unlockImage[j].activeSelf);
            }
        }
    }

    string SupplyLabel(float seconds)
    {
        // Sets the remaining time directly and asks IAPManager to redraw, then reads the first
        // offer's price text.
        DataManager.Instance.supplyAdsLeftTime = seconds;
        Find<IAPManager>("IAPManager").ChangeSupplyAdsText();
        return Find<ShopManager>("ShopManager").iapList[0].currentPriceText.text;
    }

    static int SupplyLabelSeconds()
    {
        // Takes the first two colon-separated parts as minutes and seconds, so "6:38" gives 398;
        // the callers only read it under an hour.
        string line = Do("click ShopTab2", "show Offer0").Split('\n').First(l => l.StartsWith("OfferPrice0: "));
        string[] parts = line.Substring("OfferPrice0: ".Length).Split(':');
        return int.Parse(parts[0]) * 60 + int.Parse(parts[1]);
    }

    // The save string without the supply wait and the play time, which the clock moves.
    static string WithoutClocks(string saveString)
    {
        string[] fields = saveString.Split('%');
        // Fields 6 and 8 after splitting on '%' are emptied while every separator stays, so two
        // saves compare equal when only those fields differ.
        fields[6] = fields[8] = "";
        return string.Join("%", fields);
    }

    // A fresh app on the same save file, as the fixture makes one.
    void Relaunch()
    {
        // Every static field of the game assembly that is neither const nor readonly is set to
        // null. Each type's static initializer then runs again, so static defaults and singletons
        // start as in a fresh process. The stored keys are untouched, so Launch reads the same
        // save.
        Host.Reset();
        foreach (Type type in typeof(GameManager).Assembly.GetTypes())
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!field.IsLiteral && !field.IsInitOnly)
                {
                    field.SetValue(null, null);
                }
            }
            type.TypeInitializer?.Invoke(null, null);
        }
        Launch();
    }
}
