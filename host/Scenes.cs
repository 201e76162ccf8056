// The game's three scenes, built in code because the engine's scene files are not here: the objects the scripts
// find by name or tag, the prefabs they instantiate, and plain working inspector values. UI and art are blanks.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// The position is local to parent, or world when there is no parent. The tag is set before the
    /// active state. Objects created with active false stay inactive even after callers add
    /// components to them.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, string tag = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(x, y, 0);
        if (tag != null) go.tag = tag;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Returns the same object, so marking can be chained around any builder call.
    /// </summary>
    static GameObject Prefab(GameObject go)
    {
        EngineHost.MarkPrefab(go);
        return go;
    }

    /// <summary>
    /// Used for both physical bodies and trigger areas such as the knockback trigger and SkillR.
    /// </summary>
    static Collider2D Circle(GameObject go, float radius)
    {
        Collider2D collider = go.AddComponent<Collider2D>();
        collider.radius = radius;
        return collider;
    }

    /// <summary>
    /// A radius of 0 skips the collider; RescuedPoro and Coin get only a Rigidbody2D.
    /// </summary>
    static GameObject Body(string name, float radius)
    {
        GameObject go = Obj(name);
        go.AddComponent<Rigidbody2D>();
        if (radius > 0) Circle(go, radius);
        return go;
    }

    static EasyTween Tween(string name, GameObject parent = null)
    {
        GameObject go = Obj(name, parent);
        EasyTween tween = go.AddComponent<EasyTween>();
        // Each tween animates its own RectTransform, added to the tween's object.
        tween.rectTransform = go.AddComponent<RectTransform>();
        return tween;
    }

    static Button UIButton(string name, bool active = true)
    {
        GameObject go = Obj(name, null, 0, 0, null, active);
        return go.AddComponent<Button>();
    }

    static GameObject Camera(GameObject parent)
    {
        // The name "Main Camera" and the tag "MainCamera" are both set, for lookups by either.
        GameObject camera = Obj("Main Camera", parent, 0, 0, "MainCamera");
        camera.AddComponent<Camera>();
        return camera;
    }

    // The loading panel; its top tween's inspector event loads the next scene once the panel has closed over the screen.
    static LoadingPanelController LoadingPanel(string nextScene)
    {
        LoadingPanelController panel = Obj("LoadingPanel").AddComponent<LoadingPanelController>();
        panel.topTween = Tween("LoadingPanelTop", panel.gameObject);
        panel.bottomTween = Tween("LoadingPanelBottom", panel.gameObject);
        // The closure captures panel and nextScene. Only the top tween gets a handler, and it acts
        // only when its argument is true, so the bottom tween's end never triggers loading.
        panel.topTween.animationEnded = opened => { if (opened) panel.GotoNextScene(nextScene); };
        return panel;
    }

    static OptionController Options()
    {
        OptionController option = Obj("OptionController").AddComponent<OptionController>();
        // Pre-sizing matters because Blank.Fill leaves null arrays empty; this gives seven blank
        // help sprites.
        option.helpSprite = new Sprite[7];
        return Blank.Fill(option);
    }

    static GameObject TextPrefab(string name)
    {
        GameObject root = Obj(name);
        // The visible text sits on a child named "Text", not on the prefab root.
        Obj("Text", root).AddComponent<Text>();
        return Prefab(root);
    }

    // ---------------------------------------------------------------- splash

    public static void BuildSplash()
    {
        // DataManager and SaveAndLoad are created only in the splash scene. DataManager keeps
        // itself across scene loads, so the farm and stage scenes use this same instance.
        Obj("DataManager").AddComponent<DataManager>();
        Obj("SaveAndLoad").AddComponent<SaveAndLoad>();

        ExpManager exp = Obj("ExpManager").AddComponent<ExpManager>();
        // Each row holds the Korean, English and Chinese names, the increase per level, and the
        // maximum level; 25 rows in all.
        string[,] cards =
        {
            { "공격력", "Attack Damage", "普攻伤害", "0.05", "100" }, { "치명타 확률", "Critical Rate", "暴击机率", "0.02", "25" },
            { "치명타 피해", "Critical Damage", "暴击伤害", "0.1", "50" }, { "주문력", "Ability Power", "魔法伤害", "0.05", "100" },
            { "쿨타임 감소", "Cooldown", "技能冷却", "0.02", "20" }, { "체력", "Health", "生命", "0.05", "100" },
            { "재생", "Regeneration", "恢复", "0.002", "10" }, { "방어력", "Armor", "护甲", "0.05", "100" },
            { "이동속도", "Speed", "速度", "0.02", "20" }, { "넉백 저항", "Knockback Resistance", "击退抗性", "0.05", "10" },
            { "미니언 골드", "Minion Gold", "小兵金币", "0.05", "100" }, { "경험치", "Experience", "经验", "0.05", "100" },
            { "포로 친구", "Poro Friends", "魄罗朋友", "0", "100" }, { "포로 골드", "Poro Gold", "魄罗金币", "0.05", "100" },
            { "정조준 일격", "Trueshot Barrage", "精准弹幕", "0.1", "50" }, { "무지개", "Rainbow", "终极闪光", "0.1", "50" },
            { "벤시", "Venshi", "光屏障", "0.1", "50" }, { "지옥화염폭탄", "Mega Inferno Bomb", "巨型炸弹", "0.1", "50" },
            { "돌맹이", "Rock", "石头", "0.1", "50" }, { "현혹의 구슬", "Orb of Deception", "欺诈宝珠", "0.1", "50" },
            { "여우불", "Foxfire", "狐火", "0.1", "50" }, { "매혹", "Charm", "魅惑", "0.1", "50" },
            { "혼령 질주", "Spirit Rush", "灵魂突袭", "0.1", "50" }, { "낮잠", "Nap", "小睡", "0", "999" },
            { "낮잠", "Nap", "小睡", "0", "999" }
        };
        // The slot count comes from ExpManager's own cardPro array, which must already be
        // allocated. Slots past the 25 rows keep the "Zzz" names and default numbers.
        for (int i = 0; i < exp.cardPro.Length; i++)
        {
            exp.cardPro[i] = new ExpManager.CardProperty { korName = "Zzz", engName = "Zzz", chtdName = "Zzz" };
            if (i >= cards.GetLength(0)) continue;
            exp.cardPro[i].korName = cards[i, 0];
            exp.cardPro[i].engName = cards[i, 1];
            exp.cardPro[i].chtdName = cards[i, 2];
            // InvariantCulture makes "0.05" parse with a dot on any device locale.
            exp.cardPro[i].increaseAmount = float.Parse(cards[i, 3], System.Globalization.CultureInfo.InvariantCulture);
            exp.cardPro[i].maxLevel = int.Parse(cards[i, 4]);
        }
        string[] skins = { "Classic", "Dynasty", "Midnight", "Foxfire", "Popstar", "Challenger", "Academy", "Arcade", "Star Guardian", "K/DA", "Elderwood", "Spirit Blossom" };
        // Index-aligned with skins: both hold 12 entries, so skinPro[i] pairs skins[i] with
        // skinAmounts[i].
        float[] skinAmounts = { 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.05f, 0.5f, 0.2f, 0.2f, 0f, 0.005f, 0f };
        exp.skinPro = new ExpManager.SkinCardPorperty[skins.Length];
        for (int i = 0; i < skins.Length; i++)
        {
            exp.skinPro[i] = new ExpManager.SkinCardPorperty { korName = skins[i] + " 아리", engName = skins[i] + " Ahri", chtdName = skins[i] + " 阿狸", increaseAmount = skinAmounts[i] };
        }
        // Fill runs after the explicit values, so only references still null or missing get
        // placeholders.
        Blank.Fill(exp);

        SoundManager sound = Obj("SoundManager").AddComponent<SoundManager>();
        // The music and effect sources are separate children of the SoundManager object.
        sound.BGMSource = Obj("BGM", sound.gameObject).AddComponent<AudioSource>();
        sound.SFXSource = Obj("SFX", sound.gameObject).AddComponent<AudioSource>();
        // Array lengths here decide how many blank clips Fill creates for each sound group.
        sound.farmBGMClip = new AudioClip[2];
        sound.stageBGMClip = new AudioClip[5];
        sound.ahriBasicAttackClip = new AudioClip[2];
        sound.ahriWClip = new AudioClip[1];
        sound.ahriRClip = new AudioClip[1];
        sound.minionShootClip = new AudioClip[1];
        sound.projectileDamagedClip = new AudioClip[1];
        sound.minionDeadClip = new AudioClip[2];
        sound.porogoldClip = new AudioClip[1];
        Blank.Fill(sound);

        Obj("GPGSManager").AddComponent<GPGSManager>();
        Obj("AdsManager").AddComponent<AdsManager>();
        Obj("SplashController").AddComponent<SplashController>();
    }

    // ---------------------------------------------------------------- farm

    static GameObject PoroPrefab(int kind)
    {
        // The prefabs are tagged "Poro", with kind running 0 to 4.
        GameObject root = Obj("Poro" + kind, null, 0, 0, "Poro");
        PoroController poro = root.AddComponent<PoroController>();
        // Wander bounds: x from -3 to 3, y from -2.7 to 0.
        poro.minX = -3f; poro.maxX = 3f; poro.minY = -2.7f; poro.maxY = 0f;
        // Gold ability rises with kind: Poro0 produces 1 and Poro4 produces 5.
        poro.poroGoldProduceAbility = kind + 1;
        poro.poroAnimator = root.AddComponent<Animator>();
        poro.poroSpriteRenderer = Obj("Sprite", root).AddComponent<SpriteRenderer>();
        // The burrow image starts hidden; its SpriteRenderer is added while the object is
        // inactive.
        poro.burrowImage = Obj("Burrow", root, 0, 0, null, false);
        poro.burrowSpriteRenderer = poro.burrowImage.AddComponent<SpriteRenderer>();
        poro.shadow = Obj("Shadow", root);
        Blank.Fill(poro);
        return Prefab(root);
    }

    public static void BuildFarm()
    {
        Camera(null).transform.localPosition = new Vector3(0, 0, -10);

        ShopManager shop = Obj("ShopManager").AddComponent<ShopManager>();
        // The columns are three item names, three ability names, base ability, base price and
        // increase amount, parsed in that order below.
        string[,] items =
        {
            { "도란의 검", "Doran's Blade", "多兰之刃", "공격력", "Attack", "攻击力", "2", "100", "0.5" },
            { "증폭의 고서", "Amplifying Tome", "增幅典籍", "주문력", "Ability", "法术强度", "2", "100", "0.5" },
            { "루비 수정", "Ruby Crystal", "红水晶", "체력", "Health", "生命值", "10", "100", "0.5" },
            { "천 갑옷", "Cloth Armor", "布甲", "방어력", "Armor", "护甲", "1", "100", "0.5" },
            { "포로 간식", "Poro Snax", "魄罗饼干", "포로 골드", "Poro gold", "魄罗金币", "1", "500", "0.2" },
            { "포로 쿠키", "Poro Cookie", "魄罗曲奇", "간식 보너스", "Snack bonus", "点心奖励", "0.1", "1000", "0" }
        };
        // shopPro must already exist with at most six slots, one per row. A longer array would
        // index past items and throw.
        for (int i = 0; i < shop.shopPro.Length; i++)
        {
            shop.shopPro[i] = new ShopManager.ShopProperty
            {
                korName = items[i, 0], engName = items[i, 1], chtdName = items[i, 2],
                korAbilityName = items[i, 3], engAbilityName = items[i, 4], chtdAbilityName = items[i, 5],
                basicAbility = double.Parse(items[i, 6], System.Globalization.CultureInfo.InvariantCulture),
                basicPrice = double.Parse(items[i, 7], System.Globalization.CultureInfo.InvariantCulture),
                increaseAmount = double.Parse(items[i, 8], System.Globalization.CultureInfo.InvariantCulture)
            };
        }
        Blank.Fill(shop);

        FarmManager farm = Obj("FarmManager").AddComponent<FarmManager>();
        farm.poro = new GameObject[5];
        for (int i = 0; i < farm.poro.Length; i++) farm.poro[i] = PoroPrefab(i);
        // poroSample is the controller on the first prefab, Poro0.
        farm.poroSample = farm.poro[0].GetComponent<PoroController>();
        farm.shopManager = shop;
        farm.snackStartPos = Obj("SnackStartPos", null, 0, -3.5f).transform;
        // Three snack targets: left (-2, -1), centre (0, -2) and right (2, -1).
        farm.snackDestPos = new[] { Obj("SnackDest0", null, -2, -1).transform, Obj("SnackDest1", null, 0, -2).transform, Obj("SnackDest2", null, 2, -1).transform };
        farm.snack = Obj("Snack", null, 0, 0, null, false);
        farm.snackButton = UIButton("SnackButton");
        // This panel leads from the farm to the "stage" scene; the stage's panel leads back to
        // "farm".
        farm.loadingPanel = LoadingPanel("stage");
        farm.firstGetGoldET = Tween("CollectFirstPoroGoldTween");
        farm.rateUsTween = Tween("RateUsTween");
        Blank.Fill(farm);
        // The exit tween is only created as a named object and is not assigned to any field here.
        Tween("ExitTween");

        FirerootManager fireroot = Obj("FirerootManager").AddComponent<FirerootManager>();
        // Six null entries, which Fill replaces with blank FirerootList instances if that class
        // qualifies as serializable.
        fireroot.firerootList = new FirerootManager.FirerootList[6];
        fireroot.feedAdsButton = UIButton("FeedAdsButton");
        // The special poro reuses the Poro1 prefab rather than a separate one.
        fireroot.specialPoro = farm.poro[1];
        Blank.Fill(fireroot);

        StorageManager storage = Obj("StorageManager").AddComponent<StorageManager>();
        // 40 cards and 12 skin cards, the same counts as DataManager's cardLevel and possessSkin
        // arrays.
        storage.cardGB = new GameObject[40];
        storage.cardList = new StorageManager.CardList[40];
        storage.skinCardGB = new GameObject[12];
        storage.skinCardList = new StorageManager.SkinCardList[12];
        Blank.Fill(storage);

        FarmTutorial tutorial = Obj("FarmTutorial").AddComponent<FarmTutorial>();
        tutorial.riftButton = UIButton("RiftButton");
        tutorial.storageButton = UIButton("StorageButton");
        tutorial.shopButton = UIButton("ShopButton");
        tutorial.firerootButton = UIButton("FirerootButton");
        Blank.Fill(tutorial);

        Options();

        ObjectPooler pooler = Obj("ObjectPooler").AddComponent<ObjectPooler>();
        pooler.farmCoin = Prefab(Obj("FarmCoin"));
        pooler.farmGoldText = TextPrefab("FarmGoldText");
        // The farm and stage pools each get their own plain object named "Canvas" as the text
        // parent.
        pooler.textCanvas = Obj("Canvas").transform;
    }

    // ---------------------------------------------------------------- stage

    static GameObject EnemyPrefab<T>(string name, double hp, double damage, double gold, double exp, bool boss) where T : Enemy
    {
        // Enemies are tagged "Enemy". Bosses get a 0.8 collider radius, others 0.4.
        GameObject root = Obj(name, null, 0, 0, "Enemy");
        root.AddComponent<SpriteRenderer>();
        Circle(root, boss ? 0.8f : 0.4f);
        T enemy = root.AddComponent<T>();
        // These override Enemy's field defaults; Enemy.Start then scales maxHp by the current
        // stage.
        enemy.maxHp = hp;
        enemy.damage = damage;
        enemy.gold = gold;
        enemy.exp = exp;
        enemy.isBoss = boss;
        return Prefab(root);
    }

    static GameObject SkinPrefab(int skin)
    {
        // Every skin prefab has the same child layout and names; only the root name carries the
        // skin index.
        GameObject root = Obj("AhriSkin" + skin);
        GameObject anim = Obj("Ahri_Anim", root);
        anim.AddComponent<Animator>();
        Obj("eye", anim).AddComponent<SpriteRenderer>();
        Obj("Ahri_Shadow", root);
        GameObject dead = Obj("Ahri_Dead", root);
        Obj("Ahri_Dead_Anim", dead).AddComponent<SpriteRenderer>();
        return Prefab(root);
    }

    static GameObject SkillPrefab<T>(string name, float radius, Action<T> set) where T : Component
    {
        // The callback configures the new skill component before the object is marked as a prefab.
        GameObject go = Body(name, radius);
        set(go.AddComponent<T>());
        return Prefab(go);
    }

    static GameObject[] Cards(string name, int count)
    {
        GameObject[] cards = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            cards[i] = Obj(name + i, null, 0, 0, null, false);
            cards[i].AddComponent<RectTransform>();
            // The cast relies on the added RectTransform becoming the object's transform. Cards
            // start hidden, with their buttons not interactable.
            cards[i].AddComponent<EasyTween>().rectTransform = (RectTransform)cards[i].transform;
            cards[i].AddComponent<Button>().interactable = false;
        }
        return cards;
    }

    public static void BuildStage()
    {
        int itemLayer = LayerMask.NameToLayer("Item");
        // touchLayer is used both for the portal's layer and for TouchInput's mask, so the two
        // stay consistent.
        int touchLayer = LayerMask.NameToLayer("Touch");

        // The rig sits at x 2 and Ahri at x 0, so CameraRigController keeps an offset of 2 - 0 =
        // 2. The floor and spawn points are children of the rig, so they travel with the camera.
        GameObject rig = Obj("CameraRig", null, 2, 0);
        rig.AddComponent<CameraRigController>();
        GameObject camera = Camera(rig);
        // The floor is 60 wide and 0.4 high, centred under the rig.
        Obj("Floor", rig, 0, -2.2f, "Floor").AddComponent<Collider2D>().size = new Vector2(60, 0.4f);

        GameObject ahri = Obj("Ahri", null, 0, -1, "Ahri");
        Collider2D ahriCollider = Circle(ahri, 0.5f);
        // The trigger sits 1.5 left of Ahri. Enemies that touch it call Knockback(30).
        GameObject knockback = Obj("KnockbackTrigger", ahri, -1.5f, 0, "KnockbackTrigger");
        Collider2D knockbackCollider = Circle(knockback, 0.3f);
        // The R-skill area is a hidden child 0.5 ahead of Ahri, with a radius-1 collider and a
        // ProjectileCleaner.
        GameObject skillR = Obj("SkillR", ahri, 0.5f, 0, null, false);
        Circle(skillR, 1f);
        skillR.AddComponent<ProjectileCleaner>();

        GameObject skillQ = Body("SkillQ", 0.3f);
        QSkillProjectile q = skillQ.AddComponent<QSkillProjectile>();
        q.shootPower = 10f;
        q.backPower = 600f;
        // Deactivated only after its components are set, so the Q projectile starts hidden but
        // fully configured.
        skillQ.SetActive(false);

        GameObject particle = Obj("AhriAttackParticle");
        particle.AddComponent<ParticleSystem>();

        GameManager gm = Obj("GameManager").AddComponent<GameManager>();
        gm.ahri = ahri;
        gm.ahriController = ahri.AddComponent<AhriController>();
        gm.ahriCollider = ahriCollider;
        gm.kncokbackCollider = knockbackCollider;
        gm.SkillQObject = skillQ;
        gm.SkillRObject = skillR;
        // One cooldown per skill, in Q, W, E, R order, matching the four buttons.
        gm.skillCoolTime = new[] { 3f, 5f, 8f, 12f };
        gm.skillButton = new Button[4];
        gm.skillCoolTimeImage = new Image[4];
        // "QWER"[i] yields the names SkillQButton through SkillRButton.
        for (int i = 0; i < 4; i++) gm.skillButton[i] = UIButton("Skill" + "QWER"[i] + "Button");
        gm.ahriSkin = new GameObject[12];
        gm.ahri_deadSkinSprite = new GameManager.AhriDeadSkinSprite[12];
        for (int i = 0; i < 12; i++)
        {
            gm.ahriSkin[i] = SkinPrefab(i);
            // Each dead-skin entry gets one sprite slot, so Fill gives it one blank sprite.
            gm.ahri_deadSkinSprite[i] = new GameManager.AhriDeadSkinSprite { ahriDeadSprite = new Sprite[1] };
        }
        gm.ahri_eyeSprite = new Sprite[4];
        gm.bgSprite = new GameManager.BGSprite[5];
        gm.skinCardList = new GameManager.SkinCardList[12];
        gm.normalCards = Cards("Card", 25);
        gm.skinCards = Cards("SkinCard", 12);
        gm.x2Button = UIButton("X2Button").gameObject;
        // The shuffle button starts hidden, unlike the x2 button.
        gm.shuffleButton = UIButton("ShuffleButton", false).gameObject;
        gm.resultContinueButton = UIButton("ResultContinueButton");
        gm.mainUITween = new[] { Tween("MainUITweenLeft"), Tween("MainUITweenRight") };
        gm.resultTween = Tween("ResultTween");
        gm.ahriMapIcon = Obj("AhriMapIcon").AddComponent<RectTransform>();
        // The map icon starts at anchored x -140.
        gm.ahriMapIcon.anchoredPosition = new Vector2(-140, 0);
        gm.loadingPanel = LoadingPanel("farm");
        gm.confettiParticle = new GameObject[2];
        gm.explosionEffect = new[] { Prefab(Obj("Explosion0")), Prefab(Obj("Explosion1")) };

        GameObject rewardAnim = Obj("RewardAnim", null, 0, 0, null, false);
        rewardAnim.AddComponent<RewardAnimController>();
        // RewardAnim starts inactive, so its one-second "AnimationEnd" timer starts only when it
        // is shown.
        rewardAnim.AddComponent<AnimationClipEvent>().eventName = "AnimationEnd";
        gm.rewardAnim = rewardAnim;

        GameObject rescued = Body("RescuedPoro", 0f);
        rescued.AddComponent<GetPoroByBoss>();
        gm.poro = Prefab(rescued);

        GameObject portal = Obj("Portal");
        // Placing the portal on the Touch layer is what lets TouchInput's mask on the last line
        // hit it.
        portal.layer = touchLayer;
        Circle(portal, 0.7f);
        portal.AddComponent<PortalController>();
        gm.portal = Prefab(portal);
        // Portal spawn points are children of the camera, so they follow the view.
        gm.portalSpawnPos = new[] { Obj("PortalSpawnPos0", camera, 2, 2).transform, Obj("PortalSpawnPos1", camera, 3, 1.5f).transform, Obj("PortalSpawnPos2", camera, 4, 2.5f).transform };
        gm.rightDirSpawnPos = Obj("RightDirSpawnPos", rig, -4, -1).transform;
        gm.downDirSpawnPos = Obj("DownDirSpawnPos", rig, -2, 4).transform;
        // One fall force is shared by the Rainbow and Bomb skills.
        Vector3 fall = new Vector3(150, -450, 0);
        // Array index equals skillNum (0 to 4). Entry 2, Venshi, is a plain inactive child of Ahri
        // rather than a prefab.
        gm.portalSkill = new[]
        {
            SkillPrefab<RightDirectionSkill>("Arrow", 0.6f, s => { s.skillNum = 0; s.damageRatio = 3; s.moveSpeed = 900; s.knockPower = 5; }),
            SkillPrefab<DownDirectionSkill>("Rainbow", 0.5f, s => { s.skillNum = 1; s.damageRatio = 2; s.rightForce = fall; }),
            Obj("Venshi", ahri, 0, 0, null, false),
            SkillPrefab<DownDirectionSkill>("Bomb", 0.8f, s => { s.skillNum = 3; s.damageRatio = 5; s.rightForce = fall; }),
            SkillPrefab<RightDirectionSkill>("Rock", 0.8f, s => { s.skillNum = 4; s.damageRatio = 4; s.moveSpeed = 600; s.knockPower = 20; })
        };

        Spawner spawner = Obj("Spawner").AddComponent<Spawner>();
        spawner.spawnPos = Obj("SpawnPos", rig, 6, -1).transform;
        spawner.minion = new GameObject[18];
        for (int i = 0; i < spawner.minion.Length; i++)
        {
            // each theme's last kind (2, 6, 9, 13, 17) carries a shield
            bool shield = i == 2 || i == 6 || i == 9 || i == 13 || i == 17;
            // Shield minions have 50 hp and give 10 gold; plain ones have 40 hp and give 8 gold.
            // Both deal 2 damage and give 15 exp.
            spawner.minion[i] = shield ? EnemyPrefab<MeleeEnemy>("ShieldMinion" + i, 50, 2, 10, 15, false) : EnemyPrefab<MeleeEnemy>("Minion" + i, 40, 2, 8, 15, false);
            if (shield) spawner.minion[i].GetComponent<MeleeEnemy>().shieldOn = true;
        }
        spawner.minionBoss = new GameObject[5];
        spawner.championBoss = new GameObject[5];
        string[] champions = { "Nasus", "Amumu", "Karthus", "Skarner", "Twitch" };
        for (int i = 0; i < 5; i++)
        {
            spawner.minionBoss[i] = EnemyPrefab<MeleeEnemy>("MinionBoss" + i, 200, 5, 50, 50, true);
            // Index 2 (Karthus) is a SummonEnemy; the other champion bosses are MeleeEnemy, all
            // with 400 hp.
            spawner.championBoss[i] = i == 2 ? EnemyPrefab<SummonEnemy>(champions[i], 400, 6, 100, 80, true) : EnemyPrefab<MeleeEnemy>(champions[i], 400, 6, 100, 80, true);
        }
        SummonEnemy karthus = spawner.championBoss[2].GetComponent<SummonEnemy>();
        // Karthus summons the minion prefabs of kinds 7 and 8, with a spawn number of 2.
        karthus.spawnEnemy = new[] { spawner.minion[7], spawner.minion[8] };
        karthus.spawnEffect = Prefab(Obj("SpawnEffect"));
        karthus.spawnNumber = 2;
        spawner.miniChampion = new[] { EnemyPrefab<MeleeEnemy>("MiniGaren", 120, 4, 30, 20, false), EnemyPrefab<MeleeEnemy>("MiniAnnie", 100, 4, 30, 20, false) };
        gm.spawner = spawner;

        StageTutorial stageTutorial = Obj("StageTutorial").AddComponent<StageTutorial>();
        // Fill returns the same component, so the field is set and filled in one step. gm is
        // filled afterwards, so this field is already non-null and kept.
        gm.stageTutorial = Blank.Fill(stageTutorial);
        Blank.Fill(gm);

        Options();

        ObjectPooler pooler = Obj("ObjectPooler").AddComponent<ObjectPooler>();
        GameObject coin = Body("Coin", 0f);
        coin.AddComponent<GoldController>();
        pooler.coin = Prefab(coin);
        GameObject foxfire = Body("Foxfire", 0.3f);
        // The foxfire pool prefab has a 0.3 collider and a horizontal shoot power of 12.
        foxfire.AddComponent<WSkillProjectile>().shootPowerX = 12f;
        pooler.foxfire = Prefab(foxfire);
        pooler.damageText = TextPrefab("DamageText");
        pooler.textCanvas = Obj("Canvas").transform;

        TouchInput touch = Obj("TouchInput").AddComponent<TouchInput>();
        // Turns the layer index into a one-bit mask; for example, layer 8 gives 256.
        touch.touchInputMask = 1 << touchLayer;
    }
}

// Stands in for an animation clip whose last frame carries an event (the clips are art, not here): once its
// object is shown, after the clip's length in real time, it sends the event's message to the object.
public class AnimationClipEvent : MonoBehaviour
{
    /// <summary>
    /// The clip length defaults to one second.
    /// </summary>
    public float length = 1f;
    public string eventName;

    void OnEnable()
    {
        // Each activation starts a new timer, so showing the object again sends the message again.
        StartCoroutine(Play());
    }

    IEnumerator Play()
    {
        // Real time ignores Time.timeScale, so the message still arrives while the game is slowed
        // or paused.
        yield return new WaitForSecondsRealtime(length);
        gameObject.SendMessage(eventName);
    }
}
