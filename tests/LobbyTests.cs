/*
 * Drives the game through the host's text commands, from launch through lobby, runs, results,
 * found boxes, tutorials and settings. Each test seeds the save through ObscuredPrefs before
 * launching. It then clicks, waits and presses keys with Do, and asserts on the printed panel
 * text, on objects found by name and on the values saved afterwards. WaitUntil repeats short waits
 * until a state whose timing depends on play has come. InLanguage sets LANG only around a launch,
 * and GoldPaidByFlipping measures what a single card pays.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class LobbyTests : GameTest
{
    [Fact]
    public void TitleShowsOnlyOnTheFirstLaunchWithSystemLanguageLabelsAndTheSaveLoaded()
    {
        // Seeds 1234 under key 0 and 2 under 1consumableItem, and marks both tutorials done so the
        // lobby opens without guidance; the lobby lines below read those values back.
        ObscuredPrefs.SetDouble("0", 1234);
        ObscuredPrefs.SetInt("1consumableItem", 2);
        ObscuredPrefs.SetBool("0tutorial", true);
        ObscuredPrefs.SetBool("1tutorial", true);
        InLanguage("en_US.UTF-8", Launch);
        // On this first launch the show output lists TitlePanel at the head of its buttons.
        Assert.Contains("buttons: TitlePanel", Do("show"));
        string lobby = Do("click TitlePanel", "wait 1", "show");
        Assert.Contains("TapToStartText: -Tap to Start-", lobby);
        Assert.Contains("GoldText: 1234", lobby);
        Assert.Contains("ConsumableItemText1: 2", lobby);
        // Plays briefly, gives up and restarts, which reloads the scene; the title must not come
        // back in the same session, and the lobby's buttons then begin with SettingButton and
        // TapToStart.
        Do("click TapToStart", "wait 3", "click SettingButton", "click GiveUp", "click Restart", "wait 1");
        string reloaded = Do("show");
        Assert.DoesNotContain("TitlePanel", reloaded);
        Assert.Contains("buttons: SettingButton, TapToStart", reloaded);
    }

    [Fact]
    public void ResultAfterTheDeathZoomShowsRecordUnlockAndGoldOnceTheBonusLifeIsSpent()
    {
        // Seeds 100 under key 2 and one each of consumable items 0 and 4, then leaves the run to
        // play out with no input.
        ObscuredPrefs.SetFloat("2", 100);
        ObscuredPrefs.SetInt("0consumableItem", 1);
        ObscuredPrefs.SetInt("4consumableItem", 1);
        LaunchReturning();
        GameManager game = Find<GameManager>("GameManager");
        Do("click TapToStart");
        // Stops when reviveNumber reaches 0; the run must not be over yet at that point, and
        // health then reads 90 of 300.
        WaitUntil(() => game.reviveNumber == 0);
        Assert.False(game.gameOver);
        Assert.Contains("HealthText: 90/300", Do("show HealthGroup"));
        WaitUntil(() => game.gameOver);
        // One second after game over the camera has zoomed in, with an orthographic size below
        // 4.5, while the result panel is still hidden; it shows only after the next second.
        Do("wait 1");
        Assert.True(Camera.main.orthographicSize < 4.5f);
        Assert.False(game.resultPanel.activeSelf);
        string result = Do("wait 1", "show ResultPanel");
        Assert.Contains("ResultDistance: " + game.distance.ToString("0") + "m", result);
        Assert.Contains("ResultBestRecord: Best Record!", result);
        Assert.Contains("ResultUnlock: Equippedment unlock!", result);
        Assert.Contains("ResultNextLevel: 600m", result);
        Assert.Contains("ResultGold: " + Find<Player>("Player").sumOfGoldThisRound.ToString("0"), result);
        // The run's distance becomes the saved farthest distance, and gateLevel rises to 1.
        Assert.Equal(game.distance, DataManager.Instance.farthestDistance);
        Assert.Equal(1, DataManager.Instance.gateLevel);
    }

    [Fact]
    public void WithEveryGateOpenTheRunCountsOnAndTheResultSaysAllIsUnlocked()
    {
        ObscuredPrefs.SetInt("3", 8);
        LaunchReturning();
        GameManager game = Find<GameManager>("GameManager");
        // Take keeps only the first gateMaxLevel entries of nextGateDistance, or all of them if
        // there are fewer; with 8 seeded under key 3, the result then reports that everything is
        // unlocked.
        game.nextGateDistance = game.nextGateDistance.Take(game.gateMaxLevel).ToArray();
        Do("click TapToStart", "wait 4");
        Assert.True(game.distance > 10f);
        Assert.Contains("ResultNextLevel: Unlock All Stuff!", Do("click SettingButton", "click GiveUp", "show ResultPanel"));
    }

    [Fact]
    public void SettingPausesTheRunTogglesSoundAndGiveUpEndsItWithTheResult()
    {
        LaunchReturning();
        GameManager game = Find<GameManager>("GameManager");
        Do("click TapToStart", "wait 3", "click SettingButton");
        // Taken just after the setting panel opens; two seconds of waiting later, timeScale is 0
        // and the distance has not moved.
        float distance = game.distance;
        Do("wait 2");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(distance, game.distance);
        // Turns both BGM and SFX off; this command list still reports a click sound, and the BGM
        // source is silent afterwards.
        Assert.Contains("sound: click", Do("click BGM", "click SFX", "show SettingPanel"));
        Assert.True(DataManager.Instance.bgmOff);
        Assert.True(DataManager.Instance.sfxOff);
        Assert.Equal(0f, SoundManager.Instance.BGMSource.volume);
        // With sfxOff set, the Resume click reports no sound, and the time scale goes back to 1.
        Assert.DoesNotContain("sound:", Do("click Resume", "show"));
        Assert.Equal(1f, Time.timeScale);
        string result = Do("click SettingButton", "click GiveUp", "show");
        Assert.Contains("ResultTitle: RESULT", result);
    }

    [Fact]
    public void BoxesPickedUpInARunAreOfferedAndOpenedInARowBeforeTheResult()
    {
        LaunchReturning();
        GameManager game = Find<GameManager>("GameManager");
        Do("click TapToStart", "wait 3");
        for (int i = 0; i < 2; i++)
        {
            // Spawns two box prefabs at the player's position; after the 0.1 s wait, giving up
            // offers them as a found box.
            UnityEngine.Object.Instantiate(Find<Spawner>("Spawner").box, game.player.transform.position, Quaternion.identity);
        }
        Do("wait 0.1");
        Assert.Contains("FoundBoxText: FOUND BOX", Do("click SettingButton", "click GiveUp", "show"));
        for (int box = 0; box < 2; box++)
        {
            Assert.False(game.resultPanel.activeSelf);
            // Only the first box needs FoundBoxYes before OpenBox; the second goes straight to
            // OpenBox. The four cards start face down, with no name or gold text shown.
            string faceDown = Do(box == 0 ? "click FoundBoxYes" : "", "click OpenBox", "show BoxcardPanel");
            Assert.DoesNotContain("BoxcardName", faceDown);
            Assert.DoesNotContain("BoxcardGold", faceDown);
            Assert.Contains("buttons: Boxcard0, Boxcard1, Boxcard2, Boxcard3", faceDown);
            for (int card = 0; card < 4; card++)
            {
                double gold = DataManager.Instance.currentGold;
                int items = DataManager.Instance.consumableItem.Sum();
                int hats = DataManager.Instance.getNormalHat.Count(owned => owned);
                // Each flipped card must pay in at least one way: more gold, one more consumable
                // item or one more owned normal hat.
                Do("click Boxcard" + card, "wait 1");
                Assert.True(DataManager.Instance.currentGold > gold
                    || DataManager.Instance.consumableItem.Sum() == items + 1
                    || DataManager.Instance.getNormalHat.Count(owned => owned) == hats + 1);
            }
            Do("click CloseBoxcard");
        }
        Assert.Contains("ResultTitle: RESULT", Do("show ResultPanel"));
    }

    [Fact]
    public void DoubleGoldThroughTheRewardedAdCreditsTheRoundGoldAgain()
    {
        LaunchReturning();
        GameManager game = Find<GameManager>("GameManager");
        Do("click TapToStart", "wait 3");
        // Takes a coin from the pool, places it on the player and activates it, so that the round
        // has some gold before the give-up.
        GameObject coin = ObjectPooler.current.GetPooledCoin();
        coin.transform.position = game.player.transform.position;
        coin.SetActive(true);
        Do("wait 0.1", "click SettingButton", "click GiveUp");
        double round = Find<Player>("Player").sumOfGoldThisRound;
        double gold = DataManager.Instance.currentGold;
        Assert.True(round > 0);
        // The rewarded ad shows up as an ad line, the result then shows twice the round gold, and
        // currentGold grows by the round gold once more, compared to 6 decimal places.
        string doubled = Do("click X2Gold", "show ResultPanel");
        Assert.Contains("ad: YOUR_REWARD_SCENE_ID", doubled);
        Assert.Contains("ResultGold: " + (round * 2).ToString("0"), doubled);
        Assert.Equal(gold + round, DataManager.Instance.currentGold, 6);
    }

    [Fact]
    public void RestartSavesReloadsShowsTheUnlockAndTheFullScreenAdFromTheSecondPlayOn()
    {
        ObscuredPrefs.SetInt("0consumableItem", 1);
        LaunchReturning();
        GameManager game = Find<GameManager>("GameManager");
        Do("click TapToStart");
        // Plays the run out by waiting until the result panel shows.
        WaitUntil(() => game.resultPanel.activeSelf);
        string restart = Do("click Restart", "wait 1", "show");
        Assert.DoesNotContain("ad:", restart);
        Assert.True(game == null);
        Assert.Contains("DistanceText: 0m", restart);
        Assert.Contains("UnlockText: New Item unlocked!", restart);
        // After the reload the save holds 1 under keys 9 and 3 and the current gold under key 0;
        // after the second play, key 9 holds 2.
        Assert.Equal(1, ObscuredPrefs.GetInt("9"));
        Assert.Equal(1, ObscuredPrefs.GetInt("3"));
        Assert.Equal(DataManager.Instance.currentGold, ObscuredPrefs.GetDouble("0"));
        Do("click UnlockClose", "click TapToStart", "wait 3", "click SettingButton", "click GiveUp");
        // From the second restart on, a banner ad is reported.
        Assert.Contains("ad: YOUR_BANNER_SCENE_ID", Do("click Restart", "wait 1", "show"));
        Assert.Equal(2, ObscuredPrefs.GetInt("9"));
    }

    [Fact]
    public void BackKeyOpensTheSettingInARunAndTheQuitDialogInTheLobby()
    {
        LaunchReturning(100);
        // In a run, the escape key opens the setting panel and pauses time, as the setting button
        // does.
        Do("click TapToStart", "wait 3", "key escape");
        Assert.Contains("buttons: Resume, GiveUp, BGM, SFX", Do("show SettingPanel"));
        Assert.Equal(0f, Time.timeScale);
        // Back in the lobby, clicking Upgrade0 with 100 gold seeded leaves 0upgradeLevel at 1 in
        // the save, and escape there opens the quit dialog instead of the setting panel.
        Do("click GiveUp", "click Restart", "wait 1", "click Upgrade0");
        Assert.Contains("QuitText: Do you want to quit the game?", Do("key escape", "show QuitPanel"));
        Assert.DoesNotContain("QuitText", Do("click QuitNo", "show"));
        Assert.False(Host.QuitRequested);
        Do("key escape", "click QuitYes");
        Assert.True(Host.QuitRequested);
        Assert.Equal(1, ObscuredPrefs.GetInt("0upgradeLevel"));
        Assert.Equal(DataManager.Instance.currentGold, ObscuredPrefs.GetDouble("0"));
    }

    [Fact]
    public void FirstRunGuidesThroughPanelsZeroToFiveAndTheLobbyThroughSixToEight()
    {
        // No save is seeded, so neither tutorial is done: panels 0 to 5 guide the first run and
        // panels 6 to 8 guide the lobby after it.
        Launch();
        Assert.Contains("TutorialText0: Welcome!", Do("click TitlePanel", "wait 1", "show Tutorial0"));
        Assert.Contains("buttons: TutorialStart", Do("click Tutorial0", "show Tutorial0"));
        for (int panel = 1; panel <= 3; panel++)
        {
            // Panels 1 to 3 each show after four seconds of the run and hold time at 0 until
            // clicked; only panel 1 needs TutorialStart first.
            Assert.Contains("buttons: Tutorial" + panel, Do(panel == 1 ? "click TutorialStart" : "", "wait 4", "show"));
            Assert.Equal(0f, Time.timeScale);
            Do("click Tutorial" + panel);
        }
        // After 40 more seconds, the run offers a box.
        Assert.Contains("buttons: OpenBox", Do("wait 40", "show"));
        // The tutorial deck is fixed: card 0 gives the Straw Hat (normal hat 0) and card 1 a Gold
        // Bonus (consumable item 1), each followed by its tutorial panel.
        string hat = Do("click OpenBox", "click Boxcard0", "wait 1", "show");
        Assert.Contains("BoxcardName0: Straw Hat", hat);
        Assert.Contains("TutorialText4", hat);
        Assert.True(DataManager.Instance.getNormalHat[0]);
        string consumable = Do("click Tutorial4", "click Boxcard1", "wait 1", "show");
        Assert.Contains("BoxcardName1: Gold Bonus", consumable);
        Assert.Contains("TutorialText5", consumable);
        Assert.Equal(1, DataManager.Instance.consumableItem[1]);
        Do("click Tutorial5", "click Boxcard2", "click Boxcard3", "wait 1", "click CloseBoxcard");
        // Restarting after the box brings the lobby's panel 6 and saves the first tutorial as
        // done.
        Assert.Contains("TutorialText6", Do("click Restart", "wait 1", "show"));
        Assert.True(ObscuredPrefs.GetBool("0tutorial"));
        Assert.Contains("TutorialText7: Some upgrades", Do("click Tutorial6", "click Tutorial7", "show Tutorial7"));
        Assert.Contains("TutorialText8", Do("click Tutorial7", "show Tutorial8"));
        Do("click Tutorial8");
        Assert.True(DataManager.Instance.tutorial[1]);
    }

    [Theory]
    [InlineData("ko_KR.UTF-8", "TapToStartText: - 탭을 눌러 시작 -", "QuitText: 게임을 종료하시겠습니까?")]
    [InlineData("zh_CN.UTF-8", "TapToStartText: - 点按开始 -", "QuitText: 你要退出游戏吗?")]
    public void LabelsFollowTheSystemLanguage(string language, string tapToStart, string quit)
    {
        // LaunchReturning runs inside InLanguage, so LANG is set only for the launch and the title
        // click; the labels checked afterwards must still be in that language.
        InLanguage(language, () => LaunchReturning());
        Assert.Contains(tapToStart, Do("show Lobby"));
        Assert.Contains(quit, Do("key escape", "show QuitPanel"));
    }

    [Fact]
    public void TutorialBoxDeckIsFixedForEveryBoxWithGoldScaledByGateLevel()
    {
        // Seeds 0 gold and 8 under key 3 and leaves both tutorials undone, then shuffles twice;
        // both deals must give the same fixed first two cards.
        ObscuredPrefs.SetDouble("0", 0);
        ObscuredPrefs.SetInt("3", 8);
        Launch();
        BoxcardManager boxes = Find<BoxcardManager>("BoxcardManager");
        for (int box = 0; box < 2; box++)
        {
            boxes.ShuffleCard();
            Assert.Equal((2, 0), (boxes.boxcardList[0].selectedNumber, boxes.boxcardList[0].hatNumber));
            Assert.Equal((1, 1), (boxes.boxcardList[1].selectedNumber, boxes.boxcardList[1].consumableItemNumber));
            Assert.Equal("Gold Bonus", boxes.boxcardList[1].nameText.text);
            for (int card = 2; card < 4; card++)
            {
                Assert.Equal(0, boxes.boxcardList[card].selectedNumber);
                // Gold cards pay between 25 × 1.3 × 36 = 1170 and 50 × 2.7 × 36 = 4860, with 0.1
                // of slack on each side for floating point.
                Assert.InRange(boxes.boxcardList[card].rewardGold, 25 * 1.3 * 36 - 0.1, 50 * 2.7 * 36 + 0.1);
            }
        }
    }

    [Fact]
    public void DuplicateHatPaysGoldByItsTierAndANewHatIsMarkedOwned()
    {
        // Hats 0, 20 and 74 are owned before launch; the four cards are then forced to be hats 0,
        // 20 and 74 and the unowned hat 5.
        ObscuredPrefs.SetBool("0getNormalHat", true);
        ObscuredPrefs.SetBool("20getNormalHat", true);
        ObscuredPrefs.SetBool("74getNormalHat", true);
        LaunchReturning();
        BoxcardManager boxes = Find<BoxcardManager>("BoxcardManager");
        boxes.ShowBox(1, false);
        Do("click OpenBox");
        int[] hats = { 0, 20, 74, 5 };
        for (int card = 0; card < 4; card++)
        {
            boxes.boxcardList[card].selectedNumber = 2;
            boxes.boxcardList[card].hatNumber = hats[card];
        }
        // Duplicates pay gold in bands: 35.75 to 71.5 for hat 0, 133.25 to 266.5 for hat 20 and
        // 325 to 650 for hat 74; the new hat 5 pays nothing and becomes owned.
        Assert.InRange(GoldPaidByFlipping(0), 32.5 * 1.1 - 0.1, 65 * 1.1 + 0.1);
        Assert.InRange(GoldPaidByFlipping(1), 32.5 * 4.1 - 0.1, 65 * 4.1 + 0.1);
        Assert.InRange(GoldPaidByFlipping(2), 32.5 * 10 - 0.1, 65 * 10 + 0.1);
        Assert.False(DataManager.Instance.getNormalHat[5]);
        Assert.Equal(0, GoldPaidByFlipping(3));
        Assert.True(DataManager.Instance.getNormalHat[5]);
    }

    [Fact]
    public void BoxChainShowsTheResultOnlyAfterItsLastBoxAndCloseWaitsForAllFourCards()
    {
        LaunchReturning();
        GameManager game = Find<GameManager>("GameManager");
        BoxcardManager boxes = Find<BoxcardManager>("BoxcardManager");
        // With a single box and false, CloseBoxcard does nothing while card 3 is still face down;
        // after the last card all three panels are closed and no result shows.
        boxes.ShowBox(1, false);
        Do("click OpenBox", "click Boxcard0", "click Boxcard1", "click Boxcard2", "wait 1", "click CloseBoxcard");
        Assert.True(boxes.boxcardPanel.activeSelf);
        Do("click Boxcard3", "wait 1", "click CloseBoxcard");
        Assert.False(boxes.boxcardPanel.activeSelf || boxes.showBoxPanel.activeSelf || game.resultPanel.activeSelf);
        // With three boxes and true, the result panel waits until the third box has been closed.
        boxes.ShowBox(3, true);
        for (int box = 0; box < 3; box++)
        {
            Assert.False(game.resultPanel.activeSelf);
            Do("click OpenBox", "click Boxcard0", "click Boxcard1", "click Boxcard2", "click Boxcard3", "wait 1", "click CloseBoxcard");
        }
        Assert.True(game.resultPanel.activeSelf);
        Assert.False(boxes.showBoxPanel.activeSelf);
    }

    [Fact]
    public void ReviewRequestAfterEightPlaysAndTenMinutesOpensTheStorePage()
    {
        // Seeds 8 under key 9 and 600 under key 8; with these the lobby opens the review panel,
        // and ReviewYes reports the store link, closes the panel and sets reviewPanelOpen.
        ObscuredPrefs.SetInt("9", 8);
        ObscuredPrefs.SetFloat("8", 600);
        LaunchReturning();
        Assert.Contains("ReviewText: Rate us!", Do("show ReviewPanel"));
        string yes = Do("click ReviewYes", "show");
        Assert.Contains("url: https://play.google.com/store/apps/details?id=com.samplegames.LabEscape", yes);
        Assert.DoesNotContain("ReviewText", yes);
        Assert.True(DataManager.Instance.reviewPanelOpen);
    }

    /// <summary>
    /// The finally block restores the previous LANG even when launch throws; a null previous value
    /// removes the variable again.
    /// </summary>
    private static void InLanguage(string language, Action launch)
    {
        string system = Environment.GetEnvironmentVariable("LANG");
        Environment.SetEnvironmentVariable("LANG", language);
        try
        {
            launch();
        }
        finally
        {
            Environment.SetEnvironmentVariable("LANG", system);
        }
    }

    /// <summary>
    /// Runs at most 600 steps of "wait 0.1", that is 60 seconds of waits, then asserts, so a
    /// condition that never holds fails the test instead of looping forever.
    /// </summary>
    private static void WaitUntil(Func<bool> condition)
    {
        for (int step = 0; step < 600 && !condition(); step++)
        {
            Do("wait 0.1");
        }
        Assert.True(condition());
    }

    /// <summary>
    /// Returns the gold one card pays: the change in currentGold across its click and the
    /// one-second wait after it.
    /// </summary>
    private static double GoldPaidByFlipping(int card)
    {
        double gold = DataManager.Instance.currentGold;
        Do("click Boxcard" + card, "wait 1");
        return DataManager.Instance.currentGold - gold;
    }
}
