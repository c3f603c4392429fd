// Builds scene 0 in code, since the Unity scene is not in the repository: every object that the
// scripts name, the inspector values from GameData.json, the button wiring and the animation
// events. Art and sounds are blank placeholders.
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Reads GameData.json into one shared JObject, then builds the whole object tree in a fixed order:
/// persistent managers, camera and scene managers, world positions, prefabs, the player with its
/// skill objects, the canvas panels, and last the references between managers. Load overwrites a
/// component's fields from the JSON section named after its type, so whether it runs before or
/// after the code's own assignments decides which value wins. Helpers create or extend one object
/// and return what they made, so their calls nest into parent-child chains. The prefab helpers pass
/// a new object through Host.Prefab, then add the behaviour and colliders that spawners and pools
/// hold.
/// </summary>
public static class MainScene
{
    /// <summary>
    /// Set at the start of Build and read by every Load call, so Load depends on Build having
    /// filled it first.
    /// </summary>
    static JObject data;

    public static void Build()
    {
        // Reads the file next to the running assembly. A missing file or malformed JSON throws
        // here, before any object has been created.
        data = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameData.json")));

        // The persistent managers come first: SaveAndLoad.Awake loads into DataManager, and
        // GameManager.Awake reads both.
        Load(Obj("DataManager").AddComponent<DataManager>());
        // SaveAndLoad, SoundManager and AdsManager are never passed to Load, so they get no JSON
        // values.
        Obj("SaveAndLoad").AddComponent<SaveAndLoad>();
        BuildSoundManager();
        Obj("AdsManager").AddComponent<AdsManager>();

        GameObject cameraGB = Obj("Main Camera", null, true, "MainCamera");
        // An orthographic size of 5 is half the view height, so the camera sees y from -5 to 5,
        // and at z -10 it sits behind the z 0 plane where the other objects are placed.
        cameraGB.AddComponent<Camera>().orthographicSize = 5f;
        cameraGB.transform.position = new Vector3(0f, 0f, -10f);

        // Each Load returns the same component after overwriting it from its own section, e.g. the
        // Spawner reads the Spawner section. These calls run right after AddComponent, so any
        // field the code sets further down replaces the JSON value for that field.
        GameManager gameManager = Load(Obj("GameManager").AddComponent<GameManager>());
        Spawner spawner = Load(Obj("Spawner").AddComponent<Spawner>());
        CardManager cardManager = Load(Obj("CardManager").AddComponent<CardManager>());
        ShopManager shopManager = Load(Obj("ShopManager").AddComponent<ShopManager>());
        BoxcardManager boxcardManager = Load(Obj("BoxcardManager").AddComponent<BoxcardManager>());
        TutorialManager tutorialManager = Load(Obj("TutorialManager").AddComponent<TutorialManager>());
        // IAPManager, LockManager, ObjectPooler, BGMove, StartAnimation, Translate and RainOfFlesh
        // skip Load, so their fields come from their defaults and the assignments below.
        IAPManager iapManager = Obj("IAPManager").AddComponent<IAPManager>();
        LockManager lockManager = Obj("LockManager").AddComponent<LockManager>();
        ObjectPooler objectPooler = Obj("ObjectPooler").AddComponent<ObjectPooler>();
        BGMove bgMove = Obj("BGMove").AddComponent<BGMove>();
        GameObject startAnimationGB = Obj("StartAnimation");
        Animator gameStartAnim = startAnimationGB.AddComponent<Animator>();
        gameStartAnim.AddEvent("GameStart", 1.1f, "ActivateGameStart");
        StartAnimation startAnimation = startAnimationGB.AddComponent<StartAnimation>();
        Translate translate = Obj("Translate").AddComponent<Translate>();
        RainOfFlesh rainOfFlesh = Obj("RainOfFlesh").AddComponent<RainOfFlesh>();
        // One font object shared by CardManager, ShopManager and Translate.
        Font arialFont = new Font("Arial");

        // ---------------- World
        Box(Obj("EndLine", null, true, "EndLine"), 1f, 40f).transform.position = new Vector3(-12f, 0f, 0f);
        // Thirteen spawn points at x 11. Indices 0 to 11 step down 0.35 from y 1, so index 5 sits
        // at y -0.75 and index 11 at y -2.85, while index 12 is set apart at y 4.5.
        spawner.spawnRight = new Transform[13];
        for (int i = 0; i < 13; i++)
        {
            spawner.spawnRight[i] = Obj("SpawnPoint" + i).transform;
            spawner.spawnRight[i].position = i < 12 ? new Vector3(11f, 1f - i * 0.35f, 0f) : new Vector3(11f, 4.5f, 0f);
        }
        // Two floor pieces built 20 wide are placed 20 apart, and two wall pieces built 11 wide
        // are placed 11 apart. floorSpriteRenderer refers to the first floor's renderer only.
        bgMove.floorTransform = new Transform[2];
        for (int i = 0; i < 2; i++)
        {
            bgMove.floorTransform[i] = Sr("Floor" + i, null, 20f, 2f).transform;
            bgMove.floorTransform[i].position = new Vector3(i * 20f, -3.5f, 0f);
        }
        bgMove.floorSpriteRenderer = bgMove.floorTransform[0].GetComponent<SpriteRenderer>();
        bgMove.wallSprite = Sprites("wall", 3);
        bgMove.wallTransform = new Transform[2];
        for (int i = 0; i < 2; i++)
        {
            bgMove.wallTransform[i] = Sr("Wall" + i, null, 11f, 4f).transform;
            bgMove.wallTransform[i].position = new Vector3(i * 11f, 3f, 0f);
        }
        // The jail sits at x -6 and is given a tween for StartAnimation near the end of Build.
        GameObject jail = Sr("Jail", null, 3f, 3f).gameObject;
        jail.transform.position = new Vector3(-6f, 0f, 0f);
        // Four start and drop pairs share x -6, -3, 0 and 3. The starts sit at y 6, above the
        // camera's top edge at y 5. The drops rise 0.8 per index from y -2, so the last one is at
        // y 0.4.
        rainOfFlesh.startPos = new Transform[4];
        rainOfFlesh.dropPos = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            rainOfFlesh.startPos[i] = Obj("RainStart" + i).transform;
            rainOfFlesh.startPos[i].position = new Vector3(-6f + i * 3f, 6f, 0f);
            rainOfFlesh.dropPos[i] = Obj("RainDrop" + i).transform;
            rainOfFlesh.dropPos[i].position = new Vector3(-6f + i * 3f, -2f + i * 0.8f, 0f);
        }
        // A particle system on its own root object, not on the player.
        gameManager.bleedEffect = Obj("BleedEffect").AddComponent<ParticleSystem>();

        // ---------------- Prefabs
        GameObject[] explosions = new GameObject[3];
        // Three explosion prefabs. Each passes a new object through Host.Prefab and adds a
        // ParticleSystem to what comes back, and GameManager keeps the array.
        for (int i = 0; i < 3; i++)
        {
            explosions[i] = Host.Prefab(Obj("Explosion" + i));
            explosions[i].AddComponent<ParticleSystem>();
        }
        gameManager.explosionEffect = explosions;
        // A level flag prefab with a tall 0.5 by 6 box collider.
        GameObject levelFlag = Host.Prefab(Obj("LevelFlag"));
        levelFlag.AddComponent<LevelFlag>();
        Box(levelFlag, 0.5f, 6f);
        gameManager.levelFlag = levelFlag;
        // One Box prefab shared by the Spawner and the TutorialManager. The tutorial takes spawn
        // point 5, at y -0.75, as its spawn position.
        GameObject box = Host.Prefab(Obj("Box", null, true, "Box"));
        box.AddComponent<Box>();
        Circle(box, 0.5f);
        spawner.box = box;
        tutorialManager.box = box;
        tutorialManager.spawnPos = spawner.spawnRight[5];

        // Pickup adds Meat only when the gold value is 0. The coin drops 5 gold with no health or
        // experience, so it gets no Meat and is marked by its coin flag instead. The two meats
        // give 5 health with 1 experience and 7 health with 1.5 experience.
        objectPooler.coin = Pickup("Coin", 0.3f, 0f, 0f, 5d);
        objectPooler.coin.GetComponent<Edible>().coin = true;
        objectPooler.smallMeat = Pickup("SmallMeat", 0.3f, 5f, 1f, 0d);
        objectPooler.bigMeat = Pickup("BigMeat", 0.45f, 7f, 1.5f, 0d);
        // Bullet and Shell differ only in the explosion flag passed to Projectile.
        objectPooler.projectile0 = EnemyShot("Bullet", false);
        objectPooler.projectile1 = EnemyShot("Shell", true);

        // The normal and fat arrays are built in step, so index i of each has the same armour,
        // weapon and projectile counts and differs only in size, 1 against 1.4.
        spawner.normalEnemy = new GameObject[23];
        spawner.fatEnemy = new GameObject[23];
        for (int i = 0; i < 23; i++)
        {
            // Runners, then armoured ones, then pistols, then armoured pistols and launchers, then
            // spread shooters, as the spawn stages climb through the ranges.
            int armor = i < 3 ? 0 : i < 8 ? 1 : i < 14 ? 0 : i < 20 ? 1 : 2;
            // The armour ranges give 0 for indices 0 to 2, 1 for 3 to 7, 0 for 8 to 13, 1 for 14
            // to 19 and 2 for 20 to 22. Weapons switch to 1 at index 8, and projectileNum becomes
            // 1 at 17 and 2 at 20. So index 18 has one armour piece, one weapon and projectileNum
            // 1.
            int weapons = i < 8 ? 0 : 1;
            int projectileNum = i < 17 ? 0 : i < 20 ? 1 : 2;
            // Size 1 is under the 1.3 threshold in EnemyPrefab, so a normal enemy counts as small
            // meat and restores 5 health. Size 1.4 crosses it, giving 7 health and no small meat.
            spawner.normalEnemy[i] = EnemyPrefab("NormalEnemy" + i, armor, weapons, projectileNum, 1f);
            spawner.fatEnemy[i] = EnemyPrefab("FatEnemy" + i, armor, weapons, projectileNum, 1.4f);
        }
        spawner.dogEnemy = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // Dogs get armour 0, 1, 1, 2 and weapons 0, 0, 1, 1 by index, with no projectiles.
            // Size 1.2 is still under 1.3, so they count as small meat. isRider is set after
            // EnemyPrefab returns.
            spawner.dogEnemy[i] = EnemyPrefab("DogEnemy" + i, i < 1 ? 0 : i < 3 ? 1 : 2, i < 2 ? 0 : 1, 0, 1.2f);
            spawner.dogEnemy[i].GetComponent<Enemy>().isRider = true;
        }
        spawner.giantEnemy = new GameObject[8];
        for (int i = 0; i < 8; i++)
        {
            // i / 3 gives giants armour 0, 0, 0, 1, 1, 1, 2, 2. Weapons start at index 4, and
            // projectileNum goes from 1 to 2 at index 6. Size 2.5 reaches the 2 threshold, so each
            // giant drops 4 meat and restores 12.5 health.
            spawner.giantEnemy[i] = EnemyPrefab("GiantEnemy" + i, i / 3, i < 4 ? 0 : 1, i < 6 ? 1 : 2, 2.5f);
            spawner.giantEnemy[i].GetComponent<Enemy>().isGiant = true;
        }
        spawner.rocket = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Three rocket prefabs tagged Hazard, each with a 1 by 0.4 box and a Body sprite
            // child.
            spawner.rocket[i] = Host.Prefab(Obj("Rocket" + i, null, true, "Hazard"));
            spawner.rocket[i].AddComponent<Rocket>().moveSpeed = 0f;
            Box(spawner.rocket[i], 1f, 0.4f);
            Sr("Body", spawner.rocket[i]);
        }
        // The tank is tagged Edible, like the enemies. Its missile is a separate prefab tagged
        // EnemyProjectile, reached only through the Tank component and not through the pooler.
        GameObject tank = Host.Prefab(Obj("Tank", null, true, "Edible"));
        Tank tankScript = tank.AddComponent<Tank>();
        tankScript.moveSpeed = 0f;
        tankScript.shootPos = Obj("ShootPos", tank).transform;
        tankScript.missile = Host.Prefab(Obj("TankMissile", null, true, "EnemyProjectile"));
        tankScript.missile.AddComponent<TankMissile>();
        Circle(tankScript.missile, 0.25f);
        Box(tank, 2f, 1.2f);
        Sr("Body", tank, 2f, 1.2f);
        // Wrapped in a one-element array, as are air support, wire and spikeball, so the Spawner
        // holds every kind as an array.
        spawner.tank = new GameObject[] { tank };
        GameObject airSupport = Host.Prefab(Obj("AirSupport", null, true, "AirSupport"));
        AirSupport airSupportScript = airSupport.AddComponent<AirSupport>();
        // By the armour table above, index 0 has no armour and no weapon, index 3 has one armour
        // piece and no weapon, and index 8 has no armour and one weapon.
        airSupportScript.spawnEnemy = new GameObject[] { spawner.normalEnemy[0], spawner.normalEnemy[3], spawner.normalEnemy[8] };
        airSupportScript.spawnPos = Obj("SpawnPos", airSupport).transform;
        Box(airSupport, 2f, 1f);
        spawner.airSupport = new GameObject[] { airSupport };
        // The wire stays still with a 0.4 by 2 box, while the spikeball gets upDownMovement and a
        // 0.8 square.
        spawner.wire = new GameObject[] { HazardPrefab("Wire", false, 0.4f, 2f) };
        spawner.spikeball = new GameObject[] { HazardPrefab("Spikeball", true, 0.8f, 0.8f) };

        // ---------------- Player
        GameObject player = Obj("Player", null, false, "Player");
        // The player is created inactive at x -9, between the end line at x -12 and the spawn
        // points at x 11.
        player.transform.position = new Vector3(-9f, 0f, 0f);
        Player playerScript = player.AddComponent<Player>();
        Circle(player, 0.5f);
        // face_idle is read back from the Face renderer just made, so the idle face and the
        // starting face are the same sprite object.
        GameObject body = Sr("Body", player).gameObject;
        playerScript.faceSR = Sr("Face", body);
        playerScript.face_idle = playerScript.faceSR.sprite;
        playerScript.face_eat = new Sprite("face_eat");
        GameObject hat = Sr("Hat", body).gameObject;
        // The hat object carries both the Animator held by GameManager and the renderer held by
        // ShopManager.
        gameManager.hatAnimator = hat.AddComponent<Animator>();
        shopManager.playerHatSpriteRenderer = hat.GetComponent<SpriteRenderer>();
        gameManager.bodySprite = body;
        gameManager.shadowSprite = Sr("Shadow", player).gameObject;
        // The dead sprite, puff and booster effect start inactive, while the body and shadow start
        // active.
        gameManager.deadSprite = Sr("DeadSprite", player, 1f, 1f, false).gameObject;
        gameManager.puff = Sr("Puff", player, 2f, 2f, false).gameObject;
        gameManager.boosterEffect = Obj("BoosterEffect", player, false);
        gameManager.reviveEffect = Obj("ReviveEffect", player).AddComponent<ParticleSystem>();
        gameManager.player = player;
        // Each player projectile is a Shot prefab with its behaviour added afterwards. .gameObject
        // hands the prefab object back for the field.
        playerScript.hedgehogProjectile = Shot("HedgehogProjectile").AddComponent<HedgehogProjectile>().gameObject;
        playerScript.scarabProjectile = Shot("ScarabProjectile").AddComponent<Scarab>().gameObject;
        playerScript.thirdEyeProjectile = Shot("ThirdEyeProjectile").AddComponent<ThirdEye>().gameObject;

        // One PlayerSkills object fills both playerSkills and playerSkillSet. It parents the
        // unicorns, hedgehog, tongue, magnet sprite and orbiters below.
        GameObject skills = Obj("PlayerSkills", player);
        gameManager.playerSkills = skills;
        gameManager.playerSkillSet = skills;
        cardManager.player = playerScript;
        // The carapace, syringe and rotten maggot visuals hang off body rather than skills. Each
        // starts inactive and comes with three sprites named after it.
        cardManager.carpace = Sr("Carapace", body, 1f, 1f, false).gameObject;
        cardManager.carpaceSprite = Sprites("carapace", 3);
        cardManager.unicorn = new GameObject[3];
        // Three inactive unicorns at local x 0.6, with radii 0.6, 0.9 and 1.2 by index.
        for (int i = 0; i < 3; i++)
        {
            cardManager.unicorn[i] = Toucher("Unicorn" + i, skills, 0.6f + i * 0.3f);
            cardManager.unicorn[i].transform.localPosition = new Vector3(0.6f, 0f, 0f);
        }
        cardManager.hedgehog = Sr("Hedgehog", skills, 1f, 1f, false).gameObject;
        cardManager.hedgehogSprite = Sprites("hedgehog", 3);
        // The tongue is built 3 wide, and its TonguePoint child is placed at local x 3 to match
        // that width.
        GameObject tongue = Sr("Tongue", skills, 3f, 0.2f, false).gameObject;
        Tongue tongueScript = tongue.AddComponent<Tongue>();
        tongueScript.tonguePoint = Obj("TonguePoint", tongue).transform;
        tongueScript.tonguePoint.localPosition = new Vector3(3f, 0f, 0f);
        cardManager.tongue = tongue;
        cardManager.syringe = Sr("Syringe", body, 1f, 1f, false).gameObject;
        cardManager.syringeSprite = Sprites("syringe", 3);
        cardManager.rottenMaggot = Sr("RottenMaggot", body, 1f, 1f, false).gameObject;
        cardManager.rottenMaggotSprite = Sprites("rottenMaggot", 3);
        cardManager.magnetSprite = Sr("MagnetSprite", skills, 1f, 1f, false).gameObject;
        cardManager.magnetRealSprite = Sprites("magnet", 3);
        // The magnet is a root object, not a child of the player, so parenting does not carry it
        // along. Magnet holds the player's transform instead, and the 1.5 circle and the
        // PointEffector2D sit on the same object.
        GameObject magnet = Obj("Magnet", null, false);
        magnet.AddComponent<Magnet>().playerTransform = player.transform;
        cardManager.magnetCollider = Circle(magnet, 1.5f);
        magnet.AddComponent<PointEffector2D>();
        cardManager.magnet = magnet;
        // Both helpers return an inactive root object whose JSON section is loaded after its
        // references are set.
        cardManager.overseer = BuildOverseer();
        cardManager.infestor = BuildInfestor();
        cardManager.orbitingTeratoma = new GameObject[3];
        cardManager.orbitingSpine = new GameObject[3];
        // Each pass makes one teratoma tagged Teratoma and one spine tagged Unicorn. Both are
        // parented under skills and get the player's transform as their orbit centre.
        for (int i = 0; i < 3; i++)
        {
            cardManager.orbitingTeratoma[i] = Orbiter("Teratoma" + i, skills, player, "Teratoma");
            cardManager.orbitingTeratoma[i].AddComponent<Teratoma>();
            cardManager.orbitingSpine[i] = Orbiter("Spine" + i, skills, player, "Unicorn");
            cardManager.orbitingSpine[i].AddComponent<Unicorn>();
        }
        // The mother maggot is an inactive child of the player with a 4 by 6 box. Its Animator
        // event names DisableObject and has a null first argument, unlike the start animation's
        // event, which names GameStart.
        GameObject motherMaggot = Obj("MotherMaggot", player, false);
        MotherMaggot motherMaggotScript = motherMaggot.AddComponent<MotherMaggot>();
        motherMaggotScript.player = playerScript;
        motherMaggotScript.gameManager = gameManager;
        Box(motherMaggot, 4f, 6f);
        motherMaggot.AddComponent<Animator>().AddEvent(null, 3f, "DisableObject");
        cardManager.motherMaggot = motherMaggot;
        cardManager.rainOfFlesh = rainOfFlesh;
        cardManager.arialFont = arialFont;

        // ---------------- UI, later siblings drawn over earlier ones
        GameObject canvas = Obj("Canvas");
        // Only IAPManager keeps the Canvas component. The other managers hold their panels
        // directly.
        iapManager.canvas = canvas.AddComponent<Canvas>();

        // HealthGroup and PuffGroup start inactive and get tweens for StartAnimation at the end of
        // Build.
        GameObject hud = Obj("HUD", canvas);
        gameManager.distanceText = Label("DistanceText", hud);
        gameManager.goldText = Label("GoldText", hud);
        Btn("SettingButton", hud, gameManager.ClickSettingButton);
        GameObject healthGroup = Obj("HealthGroup", hud, false);
        gameManager.healthBar = Img("HealthBar", healthGroup);
        gameManager.healthText = Label("HealthText", healthGroup);
        gameManager.expBar = Img("ExpBar", healthGroup);
        GameObject puffGroup = Obj("PuffGroup", hud, false);
        Btn("PuffButton", puffGroup, gameManager.ClickPuffButton);
        gameManager.puffGuageImage = Img("PuffGauge", puffGroup);
        gameManager.puffNumberText = Label("PuffNumberText", puffGroup);
        // Five consumable slots. Each image has an Animator and starts inactive, while the five
        // texts share one ConsumableItemTextSet parent that GameManager holds as a single object.
        gameManager.consumableItemImage = new GameObject[5];
        gameManager.consumableItemTextSet = Obj("ConsumableItemTextSet", hud);
        gameManager.consumableItemText = new Text[5];
        for (int i = 0; i < 5; i++)
        {
            gameManager.consumableItemImage[i] = Img("ConsumableItemImage" + i, hud).gameObject;
            gameManager.consumableItemImage[i].AddComponent<Animator>();
            gameManager.consumableItemImage[i].SetActive(false);
            gameManager.consumableItemText[i] = Label("ConsumableItemText" + i, gameManager.consumableItemTextSet);
        }

        GameObject lobby = Obj("Lobby", canvas);
        gameManager.shopTween = Tween(lobby);
        // The tap-to-start button runs ClickGameStartButton and then GameStartAnimationActivate,
        // in the order Btn added them, and its label is a child of the button.
        Text tapToStartText = Label("TapToStartText", Btn("TapToStart", lobby, gameManager.ClickGameStartButton, gameManager.GameStartAnimationActivate).gameObject);
        Text labText = Label("LabText", lobby);
        shopManager.playerHatUIImage = Img("PlayerHatImage", lobby);
        shopManager.shopTitleText = Label("ShopTitleText", lobby);
        for (int i = 0; i < 3; i++)
        {
            // tab copies i so each lambda keeps its own value. Capturing i itself would leave
            // every tab calling ClickShopTap(3), the value i has after the loop ends.
            int tab = i;
            Btn("ShopTab" + i, lobby, () => shopManager.ClickShopTap(tab));
        }
        // The panels take indices 0 to 2 in the same order as the tabs above.
        shopManager.shopPanel = new GameObject[3];
        GameObject upgradePanel = shopManager.shopPanel[0] = Obj("UpgradePanel", lobby);
        // Build does not allocate upgradeList, so it must already hold at least 15 slots or the
        // index throws. Each slot gets a fresh UpgradeList, and its price label sits inside the
        // buy button.
        for (int i = 0; i < 15; i++)
        {
            int num = i;
            GameObject row = Obj("UpgradeRow" + i, upgradePanel);
            shopManager.upgradeList[i] = new ShopManager.UpgradeList();
            shopManager.upgradeList[i].titleText = Label("UpgradeTitle" + i, row);
            shopManager.upgradeList[i].explanationText = Label("UpgradeExplanation" + i, row);
            shopManager.upgradeList[i].currentPriceText = Label("UpgradePrice" + i, Btn("Upgrade" + i, row, () => shopManager.PurchaseUpgrade(num)).gameObject);
            shopManager.upgradeList[i].unlockImage = Panel("UpgradeLock" + i, row);
        }
        GameObject hatPanel = shopManager.shopPanel[1] = Obj("HatPanel", lobby);
        Sprite[] hatSprites = Sprites("hat", 75);
        shopManager.hatSprite = hatSprites;
        shopManager.wearButtonStateSprite = Sprites("wearButton", 2);
        shopManager.arialFont = arialFont;
        shopManager.gameManager = gameManager;
        shopManager.cardManager = cardManager;
        // normalHatPro must already hold 75 entries. Entry i gets sprite hat i, so entry 0 shows
        // hat0.
        for (int i = 0; i < 75; i++)
        {
            shopManager.normalHatPro[i].hatSprite = hatSprites[i];
        }
        // 25 sets of 3 slots cover the 75 hats. The slot names use the hat number from
        // normalHatSetInfo, not i * 3 + j, so the names follow whatever numbering that table
        // holds.
        for (int i = 0; i < 25; i++)
        {
            GameObject set = Obj("HatSet" + i, hatPanel);
            ShopManager.HatSetList list = shopManager.normalHatList[i] = new ShopManager.HatSetList();
            list.setBonusLeftText = Label("HatSetBonus" + i, set);
            list.setBonusRightText = Label("HatSetCount" + i, set);
            for (int j = 0; j < 3; j++)
            {
                int hatNumber = shopManager.normalHatSetInfo[i].hatNum[j];
                GameObject slot = Obj("HatSlot" + hatNumber, set);
                list.hatImage[j] = Img("HatImage" + hatNumber, slot);
                list.titleText[j] = Label("HatTitle" + hatNumber, slot);
                list.explanationText[j] = Label("HatExplanation" + hatNumber, slot);
                // The WearHat buttons get no listener here. Img with a null name puts the button's
                // picture on the button object itself.
                list.equippedButton[j] = Btn("WearHat" + hatNumber, slot);
                Img(null, list.equippedButton[j].gameObject);
                list.equippedText[j] = Label("HatWearText" + hatNumber, list.equippedButton[j].gameObject);
                list.unlockImage[j] = Panel("HatLock" + hatNumber, slot);
            }
        }
        GameObject supplyPanel = shopManager.shopPanel[2] = Obj("SupplyPanel", lobby);
        // Only offer 0 gets the ads button, and row is switched to that button so its price label
        // becomes the button's child. Offers 1 to 5 keep their price label on the row.
        for (int i = 0; i < 6; i++)
        {
            GameObject row = Obj("Offer" + i, supplyPanel);
            shopManager.iapList[i] = new ShopManager.IapList();
            shopManager.iapList[i].titleText = Label("OfferTitle" + i, row);
            shopManager.iapList[i].explanationText = Label("OfferExplanation" + i, row);
            if (i == 0)
            {
                iapManager.supplyAdsButton = Btn("SupplyButton", row, iapManager.SeeSupplyAds);
                row = iapManager.supplyAdsButton.gameObject;
            }
            shopManager.iapList[i].currentPriceText = Label("OfferPrice" + i, row);
        }
        // A bare object with no Button component.
        iapManager.noAdsIAPButton = Obj("NoAdsIAPButton", supplyPanel);

        // The card panel starts hidden, because Panel creates it inactive. Its 21 cards start
        // inactive too, each carrying its index in CardInfo and a lambda with its own copy, num.
        GameObject cardPanel = Panel("CardPanel", canvas);
        cardManager.cardPanel = cardPanel;
        cardManager.cardPanelTitleText = Label("CardPanelTitle", cardPanel);
        GameObject cards = Obj("Cards", cardPanel);
        cardManager.gridlayoutGroup = cards.AddComponent<GridLayoutGroup>();
        cardManager.cardList = new CardManager.CardList[21];
        for (int i = 0; i < 21; i++)
        {
            int num = i;
            GameObject card = Btn("Card" + i, cards, () => cardManager.SelectCardAndApplyAbility(num)).gameObject;
            card.AddComponent<CardInfo>().cardNumber = i;
            card.SetActive(false);
            cardManager.cardList[i] = new CardManager.CardList();
            cardManager.cardList[i].cardGameObject = card;
            cardManager.cardList[i].cardTitleText = Label("CardTitle" + i, card);
            cardManager.cardList[i].cardExplanationText = Label("CardExplanation" + i, card);
        }
        // Three card-destroyed pictures under the card panel. They start hidden and don't catch
        // taps, since Img turns raycastTarget off.
        cardManager.cardDestroyedGameObject = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            cardManager.cardDestroyedGameObject[i] = Img("CardDestroyed" + i, cardPanel).gameObject;
            cardManager.cardDestroyedGameObject[i].SetActive(false);
        }

        GameObject foundBoxPanel = Panel("FoundBoxPanel", canvas);
        gameManager.foundBoxPanel = foundBoxPanel;
        Text foundBoxText = Label("FoundBoxText", foundBoxPanel);
        Text foundBoxExplanationText = Label("FoundBoxExplanation", foundBoxPanel);
        // The yes label is kept in a local only so Translate can receive it at the end of Build.
        Text yesText = Label("FoundBoxYesText", Btn("FoundBoxYes", foundBoxPanel, gameManager.YesSeeAdsAndOpenBox).gameObject);
        Btn("FoundBoxNo", foundBoxPanel, gameManager.NoOpenBoxAndShowResultPanel);

        boxcardManager.showBoxPanel = Panel("ShowBoxPanel", canvas);
        Btn("OpenBox", boxcardManager.showBoxPanel, boxcardManager.ShuffleCard);
        GameObject boxcardPanel = boxcardManager.boxcardPanel = Panel("BoxcardPanel", canvas);
        boxcardManager.boxcardList = new BoxcardManager.BoxcardList[4];
        // Four box cards. Each button's background image sits on the button object itself, with
        // the item picture and the name and gold labels as children, each label under its own
        // holder object.
        for (int i = 0; i < 4; i++)
        {
            int num = i;
            BoxcardManager.BoxcardList card = boxcardManager.boxcardList[i] = new BoxcardManager.BoxcardList();
            card.cardButton = Btn("Boxcard" + i, boxcardPanel, () => boxcardManager.ClickVeiledBoxcard(num));
            card.boxCard = card.cardButton.gameObject;
            card.cardBGImage = Img(null, card.boxCard);
            card.cardItemImage = Img("BoxcardItem" + i, card.boxCard);
            card.nameTextGB = Obj("BoxcardNameGB" + i, card.boxCard);
            card.nameText = Label("BoxcardName" + i, card.nameTextGB);
            card.goldTextGB = Obj("BoxcardGoldGB" + i, card.boxCard);
            card.goldText = Label("BoxcardGold" + i, card.goldTextGB);
        }
        Btn("CloseBoxcard", boxcardPanel, boxcardManager.CloseBoxcardPanel);
        boxcardManager.cardBG = Sprites("cardBG", 4);
        boxcardManager.goldSprite = Sprites("gold", 3);
        boxcardManager.consumableItemSprite = Sprites("consumable", 5);
        boxcardManager.gameManager = gameManager;
        boxcardManager.shopManager = shopManager;
        boxcardManager.tutorialManager = tutorialManager;

        // The best-record and unlock labels have their Text disabled rather than their object
        // deactivated, so the objects stay active but draw nothing.
        GameObject resultPanel = Panel("ResultPanel", canvas);
        gameManager.resultPanel = resultPanel;
        Text resultTitleText = Label("ResultTitle", resultPanel);
        Text distanceLabel = Label("ResultDistanceLabel", resultPanel);
        gameManager.result_currentDistance = Label("ResultDistance", resultPanel);
        gameManager.result_bestRecordText = Label("ResultBestRecord", resultPanel);
        gameManager.result_bestRecordText.enabled = false;
        gameManager.result_equippedmentUnlockText = Label("ResultUnlock", resultPanel);
        gameManager.result_equippedmentUnlockText.enabled = false;
        Text nextLevelLabel = Label("ResultNextLevelLabel", resultPanel);
        gameManager.result_nextLevelDistance = Label("ResultNextLevel", resultPanel);
        Text goldLabel = Label("ResultGoldLabel", resultPanel);
        gameManager.result_GoldText = Label("ResultGold", resultPanel);
        Btn("X2Gold", resultPanel, gameManager.X2GoldButtonClick);
        Btn("Restart", resultPanel, gameManager.RestartGame);
        Btn("PostRank", resultPanel, gameManager.PostRank);
        // Confetti is inactive, with a ParticleSystem and a ParticaleAnimator on one object.
        gameManager.confettiParticle = Obj("Confetti", resultPanel, false);
        gameManager.confettiParticle.AddComponent<ParticleSystem>();
        gameManager.confettiParticle.AddComponent<ParticaleAnimator>();

        gameManager.unlockPanel = Panel("UnlockPanel", canvas);
        gameManager.unlockText = Label("UnlockText", gameManager.unlockPanel);
        Btn("UnlockClose", gameManager.unlockPanel, gameManager.CloseUnlockPanel);
        gameManager.adsErrorPanel = Panel("AdsErrorPanel", canvas);
        gameManager.adsErrorText = Label("AdsErrorText", gameManager.adsErrorPanel);
        Btn("AdsErrorClose", gameManager.adsErrorPanel, gameManager.CloseAdsErrorPanel);
        gameManager.reviewPanel = Panel("ReviewPanel", canvas);
        gameManager.reviewExplanationText = Label("ReviewText", gameManager.reviewPanel);
        gameManager.yesReviewText = Label("ReviewYesText", Btn("ReviewYes", gameManager.reviewPanel, gameManager.YesReview).gameObject);
        gameManager.noReviewText = Label("ReviewNoText", Btn("ReviewNo", gameManager.reviewPanel, gameManager.NoReview).gameObject);

        // The nine actions line up with the nine tutorial panels by index. Entries 4 and 5 are the
        // box-card handlers, matching the boxcard0Text and boxcard1Text labels placed on panels 4
        // and 5 below.
        UnityAction[] tutorialButtons =
        {
            tutorialManager.TutorialButton_0, tutorialManager.TutorialButton_1, tutorialManager.TutorialButton_2,
            tutorialManager.TutorialButton_3, tutorialManager.Tutorial_4_Boxcard0_ButtonClick, tutorialManager.Tutorial_5_Boxcard1_ButtonClick,
            tutorialManager.TutorialButton_6, tutorialManager.TutorialButton_7, tutorialManager.TutorialButton_8
        };
        for (int i = 0; i < 9; i++)
        {
            // Each tutorial panel gets a Button on itself, so a tap anywhere on it fires that
            // step. tutorialList must already hold nine entries.
            GameObject panel = Panel("Tutorial" + i, canvas);
            panel.AddComponent<Button>().onClick.AddListener(tutorialButtons[i]);
            tutorialManager.tutorialList[i].tutorialGB = panel;
            tutorialManager.tutorialList[i].explanationText = Label("TutorialText" + i, panel);
        }
        // The tutorial start button lives inside panel 0 and runs three listeners in order: the
        // tutorial's own start, then the same two that the lobby's TapToStart runs.
        tutorialManager.tutorialStartButton = Btn("TutorialStart", tutorialManager.tutorialList[0].tutorialGB,
            tutorialManager.TutorialStartButton_0, gameManager.ClickGameStartButton, gameManager.GameStartAnimationActivate).gameObject;
        tutorialManager.tutorialStartButton.SetActive(false);
        tutorialManager.boxcard0Text = Label("TutorialBoxcard0", tutorialManager.tutorialList[4].tutorialGB);
        tutorialManager.boxcard1Text = Label("TutorialBoxcard1", tutorialManager.tutorialList[5].tutorialGB);
        tutorialManager.shopManager = shopManager;
        tutorialManager.boxcardManager = boxcardManager;

        GameObject settingPanel = Panel("SettingPanel", canvas);
        gameManager.settingPanel = settingPanel;
        Text settingTitleText = Label("SettingTitle", settingPanel);
        Text resumeText = Label("ResumeText", Btn("Resume", settingPanel, gameManager.ClickResumeButton).gameObject);
        gameManager.giveUpButtonGB = Btn("GiveUp", settingPanel, gameManager.ClickGiveUpButton).gameObject;
        Text giveUpText = Label("GiveUpText", gameManager.giveUpButtonGB);
        // ChangeSoundState gets true for BGM and false for SFX. Each toggle's picture sits on the
        // button object itself, and the two music sprites are kept alongside.
        gameManager.bgmImage = Img(null, Btn("BGM", settingPanel, () => gameManager.ChangeSoundState(true)).gameObject);
        gameManager.sfxImage = Img(null, Btn("SFX", settingPanel, () => gameManager.ChangeSoundState(false)).gameObject);
        gameManager.musicOnOFFSprite = Sprites("music", 2);

        GameObject quitPanel = Panel("QuitPanel", canvas);
        gameManager.quitPanel = quitPanel;
        Text quitGameText = Label("QuitText", quitPanel);
        Text yesQuit = Label("QuitYesText", Btn("QuitYes", quitPanel, gameManager.YesQuitGame).gameObject);
        Text noQuit = Label("QuitNoText", Btn("QuitNo", quitPanel, gameManager.CloseQuitPanel).gameObject);

        // The title panel is the last child of the canvas, so it draws over every earlier panel,
        // and a tap anywhere on it closes it.
        gameManager.gameTitlePanel = Panel("TitlePanel", canvas);
        gameManager.gameTitlePanel.AddComponent<Button>().onClick.AddListener(gameManager.CloseTitlePanel);
        gameManager.gameTitleText = Label("TitleText", gameManager.gameTitlePanel);

        // ---------------- References between the managers
        gameManager.gameStartAnim = gameStartAnim;
        gameManager.shopManager = shopManager;
        gameManager.boxcardManager = boxcardManager;
        iapManager.shopManager = shopManager;
        iapManager.boxcardManager = boxcardManager;
        lockManager.boxcardManager = boxcardManager;
        lockManager.shopManager = shopManager;
        // These tweens are added after the UI exists. Tween points animatedObject at its own host,
        // so the jail, the health group and the puff group each animate themselves.
        startAnimation.jailTween = Tween(jail);
        startAnimation.healthTween = Tween(healthGroup);
        startAnimation.puffTween = Tween(puffGroup);
        startAnimation.bgMove = bgMove;
        startAnimation.player = player;
        startAnimation.gameManager = gameManager;

        // These label locals exist only to reach Translate; Build keeps no other reference to
        // them.
        translate.tapToStartText = tapToStartText;
        translate.settingTitleText = settingTitleText;
        translate.giveUpText = giveUpText;
        translate.resumeText = resumeText;
        translate.resultTitleText = resultTitleText;
        translate.bestRecordText = gameManager.result_bestRecordText;
        translate.equippmentUnlockText = gameManager.result_equippedmentUnlockText;
        translate.distanceText = distanceLabel;
        translate.nextLevelText = nextLevelLabel;
        translate.goldText = goldLabel;
        translate.labText = labText;
        translate.foundBoxText = foundBoxText;
        translate.foundBoxExplanationText = foundBoxExplanationText;
        translate.yesText = yesText;
        translate.quitGameText = quitGameText;
        translate.yesQuit = yesQuit;
        translate.noQuit = noQuit;
        translate.arialFont = arialFont;
    }

    static void BuildSoundManager()
    {
        // The two AudioSources are set before the clip loop. The loop skips fields that are not
        // AudioClip or AudioClip[], so these sources stay set.
        GameObject go = Obj("SoundManager");
        SoundManager sound = go.AddComponent<SoundManager>();
        sound.BGMSource = Obj("BGMSource", go).AddComponent<AudioSource>();
        sound.SFXSource = Obj("SFXSource", go).AddComponent<AudioSource>();
        // Every clip is a blank one named after its field, so the host can list what was played.
        foreach (System.Reflection.FieldInfo field in typeof(SoundManager).GetFields())
        {
            // GetFields returns public fields only. Replace removes every occurrence of Clip in
            // the name, so a field named jumpClip gives jump, and an array field of that name gets
            // two clips, jump0 and jump1.
            string name = field.Name.Replace("Clip", "");
            if (field.FieldType == typeof(AudioClip))
            {
                field.SetValue(sound, new AudioClip(name));
            }
            else if (field.FieldType == typeof(AudioClip[]))
            {
                field.SetValue(sound, new AudioClip[] { new AudioClip(name + "0"), new AudioClip(name + "1") });
            }
        }
    }

    static GameObject BuildOverseer()
    {
        // The overseer root starts inactive. Load runs last, after the renderer, sprites, laser
        // and collider are set, so any of those fields named in the Overseer section would be
        // replaced.
        GameObject go = Obj("Overseer", null, false);
        Overseer overseer = go.AddComponent<Overseer>();
        overseer.overseerSpriteR = Sr("OverseerBody", go);
        overseer.overseerSprite = Sprites("overseer", 2);
        // A radius of 0 makes Toucher add no circle, leaving the 12.34 by 0.27 box as the laser's
        // only collider. Centred at local x 6.2, that box spans about x 0.03 to 12.37 from the
        // overseer's origin.
        overseer.laser = Toucher("Laser", go, 0f);
        overseer.laser.transform.localPosition = new Vector3(6.2f, 0f, 0f);
        overseer.laserBoxcollider = Box(overseer.laser, 12.34f, 0.27f);
        overseer.laser.AddComponent<SpriteRenderer>();
        overseer.laserSprite = Sprites("laser", 3);
        Load(overseer);
        return go;
    }

    static GameObject BuildInfestor()
    {
        GameObject go = Obj("Infestor", null, false);
        Infestor infestor = go.AddComponent<Infestor>();
        infestor.infestorSpriteR = Sr("InfestorBody", go);
        infestor.infestorSprite = Sprites("infestor", 2);
        // The parasite is a Shot prefab, not a child, so it is not held under the inactive
        // Infestor root.
        infestor.parasite = Shot("Parasite").AddComponent<Parasite>().gameObject;
        Load(infestor);
        return go;
    }

    static GameObject EnemyPrefab(string name, int armor, int weapons, int projectileNum, float size)
    {
        // Enemies are tagged Edible, and their sprite names come from the prefab name, e.g.
        // GiantEnemy7_idle.
        GameObject go = Host.Prefab(Obj(name, null, true, "Edible"));
        Enemy enemy = go.AddComponent<Enemy>();
        go.AddComponent<Animator>();
        Box(go, size, size);
        enemy.body = Sr("Body", go, size, size).gameObject;
        enemy.bodySpriteRenderer = enemy.body.GetComponent<SpriteRenderer>();
        enemy.body_idle = new Sprite(name + "_idle");
        enemy.body_runaway = new Sprite(name + "_runaway");
        enemy.body_damaged = new Sprite(name + "_damaged");
        enemy.shadow = Sr("Shadow", go).gameObject;
        enemy.meatSprites = new Sprite[0];
        // The armour and weapon arrays are sized to the counts passed in, so a count of zero gives
        // an empty array. Each weapon gets a ShootPos at the same index.
        enemy.armor = new GameObject[armor];
        for (int i = 0; i < armor; i++)
        {
            enemy.armor[i] = Sr("Armor" + i, go).gameObject;
        }
        enemy.weapon = new GameObject[weapons];
        enemy.shootPos = new Transform[weapons];
        for (int i = 0; i < weapons; i++)
        {
            enemy.weapon[i] = Sr("Weapon" + i, go).gameObject;
            enemy.shootPos[i] = Obj("ShootPos" + i, go).transform;
        }
        enemy.projectileNum = projectileNum;
        // Size 1 gives smallMeat true, 2 meat, 5 health and 1 experience. Size 2.5 gives smallMeat
        // false, 4 meat, 12.5 health and 2.5 experience. reflectionDamagable is true whenever the
        // enemy has any armour.
        enemy.reflectionDamagable = armor > 0;
        enemy.smallMeat = size < 1.3f;
        enemy.meatNumber = size < 2f ? 2 : 4;
        enemy.recoverHealthAmount = 5f * size;
        enemy.increaseExpAmount = size;
        enemy.leftSpeed = 2f;
        return go;
    }

    static GameObject HazardPrefab(string name, bool upDown, float width, float height)
    {
        // A hazard's collider and body sprite get the same width and height.
        GameObject go = Host.Prefab(Obj(name, null, true, "Hazard"));
        go.AddComponent<Hazard>().upDownMovement = upDown;
        Box(go, width, height);
        Sr("Body", go, width, height);
        return go;
    }

    static GameObject Pickup(string name, float radius, float health, float exp, double gold)
    {
        // Pooled pickups are tagged ObjectPoolEdible, with isObjectPool set and moveSpeed 0. Only
        // a gold value of exactly 0 makes a pickup meat, so one with both gold and health set
        // would get no Meat.
        GameObject go = Host.Prefab(Obj(name, null, true, "ObjectPoolEdible"));
        Edible edible = go.AddComponent<Edible>();
        edible.isObjectPool = true;
        edible.moveSpeed = 0f;
        edible.recoverHealthAmount = health;
        edible.increaseExpAmount = exp;
        edible.dropGold = gold;
        Circle(go, radius);
        SpriteRenderer sr = Sr("Sprite", go);
        if (gold == 0d)
        {
            edible.meat = true;
            Meat meat = go.AddComponent<Meat>();
            meat.spriteR = sr;
            // The meat images are named after the pickup, e.g. SmallMeat0 to SmallMeat2.
            meat.meatImage = Sprites(name, 3);
        }
        return go;
    }

    static GameObject EnemyShot(string name, bool explosion)
    {
        // Enemy shots get a 0.2 circle and, unlike Shot, no sprite renderer.
        GameObject go = Host.Prefab(Obj(name, null, true, "EnemyProjectile"));
        go.AddComponent<Projectile>().explosionProjectile = explosion;
        Circle(go, 0.2f);
        return go;
    }

    static GameObject Shot(string name)
    {
        // Player shots are untagged, with a 0.2 circle and a 0.3 Sprite child, and the caller adds
        // the behaviour.
        GameObject go = Host.Prefab(Obj(name));
        Circle(go, 0.2f);
        Sr("Sprite", go, 0.3f, 0.3f);
        return go;
    }

    static GameObject Toucher(string name, GameObject parent, float radius)
    {
        // Touchers are inactive, tagged Unicorn and carry a Unicorn component. A radius of 0 or
        // less skips the collider, so the caller can add its own shape.
        GameObject go = Obj(name, parent, false, "Unicorn");
        go.AddComponent<Unicorn>();
        if (radius > 0f)
        {
            Circle(go, radius);
        }
        return go;
    }

    static GameObject Orbiter(string name, GameObject parent, GameObject center, string tag)
    {
        // The tag is set after Sr because Sr passes none to Obj. The circle radius stays 0.3
        // whatever the 0.5 sprite size.
        GameObject go = Sr(name, parent, 0.5f, 0.5f, false).gameObject;
        go.tag = tag;
        go.AddComponent<Orbit>().center = center.transform;
        Circle(go, 0.3f);
        return go;
    }

    static T Load<T>(T target)
    {
        // typeof(T) is the compile-time type, so the key is that type's name, e.g. Load(overseer)
        // reads the Overseer section. FromJsonOverwrite changes only the fields present in that
        // JSON, and the rest keep their values. A missing key makes the indexer return null and
        // ToString throw.
        JsonUtility.FromJsonOverwrite(data[typeof(T).Name].ToString(), target);
        return target;
    }

    static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            // With worldPositionStays false, the child keeps its local values as they are, so
            // later localPosition writes are relative to the parent.
            go.transform.SetParent(parent.transform, false);
        }
        if (tag != null)
        {
            go.tag = tag;
        }
        // Activity is set last, after parent and tag. An inactive parent still hides an active
        // child.
        go.SetActive(active);
        return go;
    }

    static SpriteRenderer Sr(string name, GameObject parent, float width = 1f, float height = 1f, bool active = true)
    {
        SpriteRenderer sr = Obj(name, parent, active).AddComponent<SpriteRenderer>();
        // The sprite gets the object's own name and the width and height passed in, which default
        // to 1 by 1.
        sr.sprite = new Sprite(name, width, height);
        return sr;
    }

    static Sprite[] Sprites(string name, int count)
    {
        // The names run from name0 to name(count - 1), e.g. Sprites("music", 2) gives music0 and
        // music1. A count of 0 gives an empty array.
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++)
        {
            sprites[i] = new Sprite(name + i);
        }
        return sprites;
    }

    static BoxCollider2D Box(GameObject go, float width, float height)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    static CircleCollider2D Circle(GameObject go, float radius)
    {
        CircleCollider2D circle = go.AddComponent<CircleCollider2D>();
        circle.radius = radius;
        return circle;
    }

    static EasyTween Tween(GameObject target)
    {
        EasyTween tween = target.AddComponent<EasyTween>();
        tween.animatedObject = target;
        return tween;
    }

    // A label, picture or button on the canvas. Only panels block the taps meant for what lies
    // under them; a name of null puts the part on the parent itself.
    static Text Label(string name, GameObject parent)
    {
        return Obj(name, parent).AddComponent<Text>();
    }

    static Image Img(string name, GameObject parent)
    {
        // A null name adds the Image to the parent itself, which on a button makes it the button's
        // own picture. Turning raycastTarget off lets taps pass through to what lies beneath.
        Image image = (name == null ? parent : Obj(name, parent)).AddComponent<Image>();
        image.raycastTarget = false;
        return image;
    }

    static Button Btn(string name, GameObject parent, params UnityAction[] onClick)
    {
        // With no actions, as for the WearHat buttons, the button has no listeners. Several
        // actions fire in the order given.
        Button button = Obj(name, parent).AddComponent<Button>();
        foreach (UnityAction action in onClick)
        {
            button.onClick.AddListener(action);
        }
        return button;
    }

    static GameObject Panel(string name, GameObject parent)
    {
        // Panels start inactive, and their Image catches taps, so while a panel is shown it blocks
        // the UI drawn under it.
        GameObject panel = Obj(name, parent, false);
        panel.AddComponent<Image>().raycastTarget = true;
        return panel;
    }
}
