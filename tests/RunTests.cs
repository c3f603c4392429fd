/*
 * Drives whole runs of the game through the GameTest fixture's Do commands, then checks health,
 * distance, experience, cards, spawning and time scale as each run unfolds. Most tests seed a save
 * key with ObscuredPrefs and launch with LaunchReturning. They then either script input (click,
 * hold, wait) or call game methods directly. Spawn and Place put a prefab or a pooled object at
 * the player's position so contact happens within a frame or two. HealthLostTo, DamageTaken and
 * OfferedCards turn the resulting state into numbers the asserts compare.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class RunTests : GameTest
{
    /// <summary>
    /// Expression-bodied, so Find runs again on every use instead of holding one instance.
    /// </summary>
    GameManager Game => Find<GameManager>("GameManager");
    Spawner Spawner => Find<Spawner>("Spawner");
    CardManager Cards => Find<CardManager>("CardManager");
    Transform PlayerTransform => GameObject.Find("Player").transform;

    // Held at the top the player is out of reach of everything the spawner sends before 400 m.
    void StartRunHeldAtTop(int maxHealthLevel = 0)
    {
        // Seeds upgrade 0's level before launch; with 20 the first test sees HealthText 700/700.
        ObscuredPrefs.SetInt("0upgradeLevel", maxHealthLevel);
        LaunchReturning();
        // The 2.2 s wait covers the entry before control starts (gameStart is seen only after 1.2
        // + 1 s), and holding takes about a second to pin the player at maxY, as the hold test
        // checks.
        Do("click TapToStart", "wait 2.2", "hold", "wait 1");
    }

    GameObject Spawn(GameObject prefab)
    {
        // A fresh clone at the player's position, so it touches the player at once; its name
        // carries the (Clone) suffix that the GameObject.Find lookups rely on.
        return UnityEngine.Object.Instantiate(prefab, PlayerTransform.position, Quaternion.identity);
    }

    GameObject Place(GameObject pooled)
    {
        // Moved before SetActive so the pooled object appears on the player rather than at its
        // last position.
        pooled.transform.position = PlayerTransform.position;
        pooled.SetActive(true);
        return pooled;
    }

    // Health lost to what `hit` puts at the player, measured between two ticks of the drain.
    float HealthLostTo(Action hit)
    {
        float drained = Game.currentHealth;
        // Polls up to 70 frames of 0.017 s (about 1.2 s) until health moves, which means a drain
        // tick has just happened; the cap keeps the loop finite if health never changes.
        for (int frame = 0; frame < 70 && Game.currentHealth == drained; frame++)
        {
            Do("wait 0.017");
        }
        float before = Game.currentHealth;
        // The hit lands right after a tick and is read two frames later, so the window holds the
        // hit but no further drain tick. A negative result means health was gained, as with meat.
        hit();
        Do("wait 0.034");
        return before - Game.currentHealth;
    }

    void EatMeat(int count)
    {
        for (int i = 0; i < count; i++)
        {
            // Each small meat gives 1 experience (checked in the eating test); the 0.034 s wait
            // lets each piece be eaten before the next is placed.
            Place(ObjectPooler.current.GetPooledSmallMeat());
            Do("wait 0.034");
        }
    }

    void KeepOnlyCards(params int[] kept)
    {
        // Every card whose index is not in kept is pushed to its max level, which keeps it out of
        // the offer, so with three kept a level-up must offer exactly those.
        foreach (CardManager.CardProperty card in Cards.cardProperty.Where((card, i) => !kept.Contains(i)))
        {
            card.currentCardLevel = card.maxCardLevel;
        }
    }

    float DamageTaken(float damage)
    {
        float before = Game.currentHealth;
        Game.TakeDamage(damage);
        return before - Game.currentHealth;
    }

    int[] OfferedCards()
    {
        // Ascending indices into cardList whose card object is active, so offers compare as plain
        // arrays.
        return Enumerable.Range(0, Cards.cardList.Length).Where(i => Cards.cardList[i].cardGameObject.activeSelf).ToArray();
    }

    [Fact]
    public void TapToStartRunsTheLevelThatDrainsHealthCoversDistanceAndScrollsSpawnsPastAGateFlag()
    {
        ObscuredPrefs.SetInt("0upgradeLevel", 20);
        LaunchReturning();
        Do("click TapToStart");
        // Right after the click the lobby and player objects are inactive; 1.2 s later the player
        // stands at an x between -8.9 and -5.
        Assert.EndsWith("inactive", Do("where Lobby"));
        Assert.EndsWith("inactive", Do("where Player"));
        Do("wait 1.2");
        Assert.InRange(PlayerTransform.position.x, -8.9f, -5f);
        Do("wait 1");
        Assert.True(GameManager.gameStart);
        string hud = Do("show HUD");
        Assert.Contains("HealthText: 700/700", hud);
        Assert.Contains("PuffNumberText: 1", hud);

        // Held for 5 s the run covers 35 to 45 m, about 8 m/s; health has already drained below
        // max, and the first enemy and coin clones have scrolled left of x = 11.
        Do("hold", "wait 5");
        Assert.InRange(Game.distance, 35f, 45f);
        Assert.True(Game.currentHealth < Game.maxHealth);
        Assert.True(GameObject.Find("NormalEnemy0(Clone)").transform.position.x < 11f);
        Assert.True(GameObject.Find("Coin(Clone)").transform.position.x < 11f);

        // About 30 s into the run the gate flag is ahead of the player, and it has scrolled past
        // 1.75 s later.
        Do("wait 25");
        Transform flag = GameObject.Find("LevelFlag(Clone)").transform;
        Assert.True(flag.position.x > PlayerTransform.position.x);
        Do("wait 1.75");
        Assert.True(flag.position.x < PlayerTransform.position.x);
    }

    [Fact]
    public void HoldingRaisesThePlayerAndReleasingLowersItWithinItsBounds()
    {
        LaunchReturning();
        Do("click TapToStart", "wait 2.2");
        Player player = Find<Player>("Player");
        float start = player.transform.position.y;
        // At least 1 unit higher after 0.2 s and clamped exactly at maxY after a further second;
        // releasing mirrors this down to minY.
        Do("hold", "wait 0.2");
        Assert.InRange(player.transform.position.y, start + 1f, player.maxY - 0.1f);
        Do("wait 1");
        Assert.Equal(player.maxY, player.transform.position.y, 3);
        Do("release", "wait 0.2");
        Assert.InRange(player.transform.position.y, player.minY + 0.1f, player.maxY - 1f);
        Do("wait 2");
        Assert.Equal(player.minY, player.transform.position.y, 3);
    }

    [Fact]
    public void ChargedPuffBoostsAndShieldsForItsTimeThenIsRefusedUntilRecharged()
    {
        StartRunHeldAtTop(maxHealthLevel: 20);
        Do("click PuffButton");
        Assert.True(Game.puffState);
        Assert.Equal(Game.boosterSpeed, GameManager.playerMoveSpeed);
        Assert.EndsWith(" active", Do("where Puff"));
        float health = Game.currentHealth;
        float distance = Game.distance;
        // A rocket at the player costs nothing during the puff, and in 3 s the boost covers over
        // 100 m, against about 8 m/s without it.
        Spawn(Spawner.rocket[0]);
        Do("wait 3");
        Assert.Equal(health, Game.currentHealth);
        Assert.True(Game.distance - distance > 100f);

        // By 5.1 s the puff and its invincibility are over and speed is back to moveSpeed; a
        // second click with no charge is refused, and the count stays 0 until it refills within
        // 15.5 s.
        Do("wait 2.1");
        Assert.False(Game.invincibleState);
        Assert.Equal(Game.moveSpeed, GameManager.playerMoveSpeed);
        Do("click PuffButton");
        Assert.False(Game.puffState);
        Assert.Contains("PuffNumberText: 0", Do("show HUD"));
        Do("wait 15.5");
        Assert.Contains("PuffNumberText: 1", Do("show HUD"));
    }

    [Fact]
    public void EatingGivesHealthExperienceAndGoldWhileAnArmouredEnemyKnocksBackAndHurts()
    {
        StartRunHeldAtTop();
        Do("wait 2");
        // A loss of -5 means the meat heals 5; it also gives 1 experience.
        Assert.Equal(-5f, HealthLostTo(() => Place(ObjectPooler.current.GetPooledSmallMeat())), 3);
        Assert.Equal(1f, Game.currentExp, 3);
        Place(ObjectPooler.current.GetPooledCoin());
        Do("wait 0.017");
        Assert.Equal(5d, DataManager.Instance.currentGold);
        // Normal enemy 8 is destroyed on contact, giving 1 more experience and 1 more gold.
        GameObject enemy = Spawn(Spawner.normalEnemy[8]);
        Do("wait 0.5");
        Assert.True(enemy == null);
        Assert.Equal(2f, Game.currentExp, 3);
        Assert.Contains("GoldText: 6", Do("show HUD"));

        Enemy armoured = null;
        // Enemy 3 carries armour: the player takes its reflectionDamage less defensePoint, floored
        // at 1. The enemy loses its armour piece, keeps 1 hp, is pushed over 1 unit right of the
        // player and gives no gold.
        float lost = HealthLostTo(() => armoured = Spawn(Spawner.normalEnemy[3]).GetComponent<Enemy>());
        Assert.Equal(Mathf.Max(armoured.reflectionDamage - Game.defensePoint, 1f), lost, 3);
        Assert.Equal(1, armoured.hp);
        Assert.False(armoured.armor[0].activeSelf);
        Do("wait 0.3");
        Assert.True(armoured.transform.position.x > PlayerTransform.position.x + 1f);
        Assert.Equal(6d, DataManager.Instance.currentGold);

        Enemy twoArmour = Spawn(Spawner.normalEnemy[20]).GetComponent<Enemy>();
        Do("wait 0.034");
        // Enemy 20 carries two armour pieces: two 1-point hits leave its hp at 2.
        twoArmour.ExcuteDamagedAndKnockback(1f, PlayerTransform, false);
        twoArmour.ExcuteDamagedAndKnockback(1f, PlayerTransform, false);
        Assert.Equal(2, twoArmour.hp);
    }

    [Fact]
    public void HazardsShotsRocketsAndTanksHurtAfterArmourUntilTheRunEndsAtZeroHealth()
    {
        StartRunHeldAtTop();
        // Each HealthLostTo call syncs to the drain again, so the four losses are measured
        // independently.
        Assert.Equal(1f, HealthLostTo(() => Spawn(Spawner.wire[0])), 3);
        Assert.Equal(15f, HealthLostTo(() =>
        {
            GameObject bullet = ObjectPooler.current.GetPooledProjectile0();
            // Set to 25 so the expected 15 is 25 less the 10 of armour that level 0 gives in the
            // damage test.
            bullet.GetComponent<Projectile>().damage = 25f;
            Place(bullet);
        }), 3);
        Rocket rocket = null;
        float lost = HealthLostTo(() => rocket = Spawn(Spawner.rocket[0]).GetComponent<Rocket>());
        Assert.Equal(rocket.explosionDamage - Game.defensePoint, lost, 3);
        Tank tank = null;
        lost = HealthLostTo(() => tank = Spawn(Spawner.tank[0]).GetComponent<Tank>());
        // The expected loss is built from the spawned tank's own fields, so it follows the
        // prefab's values.
        Assert.Equal(tank.explosionDamage - Game.defensePoint + 1f - tank.recoverHealthAmount, lost, 3);

        // With upgrade level 0, 25 more seconds drain health to zero, which ends the run and shows
        // the result panel.
        Do("wait 25");
        Assert.True(Game.gameOver);
        Assert.EndsWith(" active", Do("where ResultPanel"));
    }

    [Fact]
    public void LevelUpOffersThreeCardsAndEachChosenCardsAbilityWorks()
    {
        StartRunHeldAtTop();
        KeepOnlyCards(0, 5, 19);
        // 10 meat give the 10 experience the first level needs; the offer holds timeScale at 0
        // until a card is clicked and the panel closes.
        EatMeat(10);
        Assert.Equal(new[] { 0, 5, 19 }, OfferedCards());
        Assert.Equal(0f, Time.timeScale);
        Do("wait 0.35", "click Card0", "wait 1.6");
        Assert.EndsWith("inactive", Do("where CardPanel"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0.9f, Game.multipleDefencePoint, 3);
        Assert.EndsWith(" active", Do("where Carapace"));

        // 21 more meat cover the second level's 20.9.
        EatMeat(21);
        Do("wait 0.35", "click Card5", "wait 1.6");
        Assert.EndsWith(" active", Do("where Unicorn0"));
        EatMeat(33);
        Do("wait 0.35", "click Card19", "wait 1.6");
        Assert.Equal(1, Game.reviveNumber);
    }

    [Fact]
    public void DamageIsCutByArmourThenBySyringeAndCarapaceWithAFloorOfOne()
    {
        LaunchReturning();
        // Level 0 armour takes 10 off: 30 gives 20, and 5 gives 1 rather than -5, the floor.
        Assert.Equal(20f, DamageTaken(30f), 3);
        Assert.Equal(1f, DamageTaken(5f), 3);
        // Card 0's 0.9 multiplier applies after armour: (30 - 10) × 0.9 = 18, and (10.5 - 10) ×
        // 0.9 = 0.45 is floored to 1.
        Cards.ApplyCardAbility(0);
        Assert.Equal(18f, DamageTaken(30f), 3);
        Assert.Equal(1f, DamageTaken(10.5f), 3);
        // After card 8 the next hit still costs 18, and only the one after drops to 10.8, which is
        // 0.6 of 18.
        Cards.ApplyCardAbility(8);
        Assert.Equal(18f, DamageTaken(30f), 3);
        Assert.Equal(10.8f, DamageTaken(30f), 3);
    }

    [Fact]
    public void LevelNeedsTenThenTwentyPointNineExperienceOneLevelPerCall()
    {
        LaunchReturning();
        // 9.9 is below the first level's need of 10, so no card panel opens.
        Game.currentExp = 9.9f;
        Game.SetExp();
        Assert.EndsWith("inactive", Do("where CardPanel"));
        // One level per call: 31 - 10 leaves 21, and the next call takes the 20.9 need, leaving
        // 0.1.
        Game.currentExp = 31f;
        Game.SetExp();
        Assert.Equal(21f, Game.currentExp, 3);
        Assert.EndsWith(" active", Do("where CardPanel"));
        Game.SetExp();
        Assert.Equal(0.1f, Game.currentExp, 3);
    }

    [Fact]
    public void ShuffleNeverOffersMaxedCardsNorMotherMaggotWhileCardsAreQueued()
    {
        LaunchReturning();
        KeepOnlyCards(5, 6, 17, 19);
        // With a card choice queued, card 17 is left out, so only the other three kept cards
        // appear; once the queue is clear it must appear within ten shuffles.
        Game.tempChoiceCardNumber = 1;
        for (int i = 0; i < 10; i++)
        {
            Cards.ShuffleAndShowCard();
            Assert.Equal(new[] { 5, 6, 19 }, OfferedCards());
        }
        Game.tempChoiceCardNumber = 0;
        bool motherMaggotOffered = false;
        for (int i = 0; i < 10; i++)
        {
            Cards.ShuffleAndShowCard();
            Assert.Equal(3, OfferedCards().Length);
            Assert.Subset(new[] { 5, 6, 17, 19 }.ToHashSet(), OfferedCards().ToHashSet());
            motherMaggotOffered |= OfferedCards().Contains(17);
        }
        Assert.True(motherMaggotOffered);
    }

    [Fact]
    public void TimeStaysStoppedUntilEveryStopIsRestored()
    {
        LaunchReturning();
        // Stops are counted: two stops need two restores before time runs, and a restore with none
        // pending leaves timeScale at 1.
        SaveAndLoad.Instance.TimeScaleStopController();
        SaveAndLoad.Instance.TimeScaleStopController();
        SaveAndLoad.Instance.TimeScaleRestoreController();
        Assert.Equal(0f, Time.timeScale);
        SaveAndLoad.Instance.TimeScaleRestoreController();
        Assert.Equal(1f, Time.timeScale);
        SaveAndLoad.Instance.TimeScaleRestoreController();
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void SpawnStageFallsBackToStageZeroThenFollowsTheDistanceBandAndTheLastRunsOnPastItsEnd()
    {
        LaunchReturning();
        // A distance past every band makes the spawner fall back to stage 0 when its setting
        // method is invoked by name; 850 then selects the band with enemies 8 to 13.
        Game.distance = 100000f;
        Spawner.Invoke("normalEnemySpawnSetting", 0f);
        Do("wait 0.5");
        Game.distance = 850f;
        Do("wait 4");
        Assert.NotEmpty(SpawnedNormalEnemies());
        Assert.All(SpawnedNormalEnemies(), i => Assert.InRange(i, 8, 13));

        // Stepping through 4600 reaches the last band, which keeps running at 100001, so only
        // enemies 14 to 22 appear.
        Game.distance = 4600f;
        Do("wait 20");
        Game.distance = 100001f;
        Do("wait 20");
        Assert.NotEmpty(SpawnedNormalEnemies());
        Assert.All(SpawnedNormalEnemies(), i => Assert.InRange(i, 14, 22));
    }

    static int[] SpawnedNormalEnemies()
    {
        // Checks clone names for all 23 normal enemy prefabs, indices 0 to 22; each index is
        // listed once however many clones exist.
        return Enumerable.Range(0, 23).Where(i => GameObject.Find("NormalEnemy" + i + "(Clone)") != null).ToArray();
    }
}
