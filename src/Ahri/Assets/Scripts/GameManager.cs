/*
 * Runs one battle stage, from setup through the result screen. Awake spawns the chosen skin under
 * the ahri root and caches its parts by name. Start then applies stat bonuses, themes the
 * background, and starts the waves, HP regeneration and portal rolls. Enemies report through
 * CheckEndWave, whose delayed CheckEnd steps through minion waves 0-3 and boss wave 4 and then
 * marks the stage clear; hits arrive through TakeDamage, and hp reaching zero runs AhriDie. The
 * result panel pauses time, animates exp and gold, and turns gained levels into levelupPoint,
 * which ActiveLevelupPanel and ActiveSkinPanel spend one card draw at a time before
 * CloseAndLoadFarmScene restores time, saves and hands off to the loading panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class GameManager : MonoBehaviour {

    /// <summary>
    /// Camera local position captured when a shake starts; TakeDamage puts the camera back here
    /// before restarting an interrupted shake.
    /// </summary>
    Vector3 originalPos;
    Transform mainCameraTransform;

    /// <summary>
    /// ShakeCamera counts this down by unscaled delta time times decreaseFactor, so .2 with a
    /// factor of 1 shakes for about 0.2 real seconds, each frame offset by up to shakeAmount.
    /// </summary>
    public float shakeDuration = .2f;
    public float shakeAmount = .7f;
    public float decreaseFactor = 1f;

    /// <summary>
    /// PortalSpawn rolls every portalSpawnCheckTime seconds and succeeds below this value times (1
    /// + portalSpawnRatioIncrease); .04 with an increase of 0.5 gives a 0.06 chance per 6 second
    /// check.
    /// </summary>
    public float portalSpawnProbability = .04f;
    public float portalSpawnCheckTime = 6f;
    public float invincibleDurationTime = 5f;
    /// <summary>
    /// Base stats. ApplyAhriAbility adds flat item bonuses to them and then scales them by the
    /// multipliers, so these are only the starting values.
    /// </summary>
    public double AttackDamage = 20;
    public double AbilityPower = 30;
    public double MaxHp = 100;
    public double DefensePower = 0;
    public float ahriKnockPower = 10f;

    /// <summary>
    /// Set by AhriDie. It stops CheckEnd, portal spawning, HP bar updates and the escape key from
    /// acting after death.
    /// </summary>
    public bool ahriDie = false;
    /// <summary>
    /// True only during the SkillR window. It is cleared again when R ends or Ahri dies.
    /// </summary>
    public bool isR = false;

    /// <summary>
    /// Kept between 0 and MaxHp: regeneration and E healing clamp it at MaxHp, and TakeDamage
    /// clamps it at 0.
    /// </summary>
    public double currentHp;

    /// <summary>
    /// Indexed by skill number 0-3, the same index used for skillButton and skillCoolTimeImage.
    /// </summary>
    public float[] skillCoolTime;

    public Text stageText;
    public GameObject ahri;
    public AhriController ahriController;
    public Image hpBar;
    public Text hpText;
    public Button[] skillButton;
    public Image[] skillCoolTimeImage;

    public GameObject SkillQObject;
    public GameObject SkillWObject;
    public ParticleSystem SkillEParticles;
    public GameObject SkillRObject;
    /// <summary>
    /// Animator speed read in Start. StopMotion, SkillR and AhriDie restore the animator to this
    /// value.
    /// </summary>
    private float idleAhriAnimSpeed;
    /// <summary>
    /// Handle of the latest hit freeze. SkillR stops it so a freeze still in progress cannot later
    /// reset the doubled R animation speed back to idle.
    /// </summary>
    private Coroutine stopMotionCor;
    private Coroutine shakeCameraCor;

    /// <summary>
    /// Waves 0-3 spawn minions and wave 4 spawns the boss; CheckEnd advances it.
    /// </summary>
    public int waveNum = 0;
    public Spawner spawner;
    public RectTransform ahriMapIcon;
    /// <summary>
    /// Stage totals paid out by ApplyExp and IncreaseMoneyAnimation when the result panel opens.
    /// </summary>
    public double sumOfStageGold;
    public double sumOfStageExp;
    public GameObject resultPanel;

    [System.Serializable]
    public class CardList
    {
        public Text titleText;
        public Text explanationText;
    }
    /// <summary>
    /// Entry i shows card i, using the same index as cardPro, cardLevel and normalCards.
    /// SetCardInfo gives the last two entries a name without the level arrow.
    /// </summary>
    public CardList[] cardList = new CardList[40];

    [System.Serializable]
    public class SkinCardList
    {
        public Text titleText;
        public Text explanationText;
    }
    public SkinCardList[] skinCardList;

    //for Visual Setting
    public GameObject[] ahriSkin;
    [HideInInspector] public Animator ahriAnimator;
    [HideInInspector] public GameObject ahri_normal;
    [HideInInspector] public GameObject ahri_die;
    [HideInInspector] public SpriteRenderer ahri_die_spriteR;
    [HideInInspector] public GameObject ahri_shadow;
    [HideInInspector] public SpriteRenderer ahri_eye;
    /// <summary>
    /// Index 0 is used above half HP and index 1 at or below it. CheckHpWithFace picks between
    /// those two, and DamagedFace picks any index from 2 up.
    /// </summary>
    public Sprite[] ahri_eyeSprite; //normal, slump, self
    [System.Serializable]
    public class AhriDeadSkinSprite
    {
        public Sprite[] ahriDeadSprite;
    }
    /// <summary>
    /// One set of death sprites per skin, indexed by currentSkinNum; Awake picks one sprite from
    /// the set at random.
    /// </summary>
    public AhriDeadSkinSprite[] ahri_deadSkinSprite;
    /// <summary>
    /// True for 1.5 seconds after a hit, so CheckHpWithFace leaves the hurt eye in place until
    /// DamagedFace ends.
    /// </summary>
    private bool attackedFace;
    public Collider2D ahriCollider;

    //Exp Panel Objects
    public Text result_levelText;
    public Image result_expbarImage;
    public Text result_getGoldText;
    /// <summary>
    /// Rolled between 1 and 4 in SetResultPanel; ApplyReward runs the exp and gold payout this many
    /// extra times.
    /// </summary>
    private int adsBonus = 1;

    //Levelup Panel Objects
    public GameObject levelupPanel;
    public GameObject[] normalCards;
    public GameObject[] skinCards;
    /// <summary>
    /// Levels gained in ApplyExp that still owe a card pick. Each card draw shown takes one point,
    /// and the stage closes once it reaches 0.
    /// </summary>
    private int levelupPoint = 0;
    /// <summary>
    /// Indices of the cards currently on the panel. Skin draws with fewer than three skins left
    /// leave -1 in the unused slots, and every loop that reads this array skips -1.
    /// </summary>
    private int[] selectedCardNumber = new int[] { -1, -1, -1 };
    public GameObject x2Button;
    public GameObject shuffleButton;
    /// <summary>
    /// Set once the ad shuffle has been used, so later normal draws on this panel keep the shuffle
    /// button hidden.
    /// </summary>
    private bool useShuffleButton = false;
    /// <summary>
    /// Set when the boss wave is cleared. It blocks further wave checks, portals and escape, and
    /// makes the final card close advance currentStage.
    /// </summary>
    private bool clear = false;

    [Header("BG Property")]
    public SpriteRenderer[] floorSpriteR;
    public SpriteRenderer[] skySpriteR;
    public SpriteRenderer[] bgType0;
    public SpriteRenderer[] bgType1;
    public SpriteRenderer[] bgType2;
    public SpriteRenderer[] bgType3;
    public SpriteRenderer[] bgType4;
    [Serializable]
    public class BGSprite
    {
        public Sprite floorSprite;
        public Sprite skySprite;
        public Sprite bgType0Sprite;
        public Sprite bgType1Sprite;
        public Sprite bgType2Sprite;
        public Sprite bgType3Sprite;
        public Sprite bgType4Sprite;
    }
    public BGSprite[] bgSprite;
    public GameObject portal;
    public GameObject[] portalSkill;
    public Transform[] portalSpawnPos;
    public Transform rightDirSpawnPos;
    public Transform downDirSpawnPos;
    public GameObject[] explosionEffect;

    public bool invincible = false;

    /// <summary>
    /// True while the gold count is animating; ActiveLevelupPanel ignores clicks while it is set.
    /// </summary>
    private bool cantClick = false;

    public Text adsButtonText;
    public GameObject warningGB;

    public Image resultImage;
    public Sprite winSprite;
    public Sprite loseSprite;
    public Text resultTitleText;

    /// <summary>
    /// While true, TakeDamage scales damage by (1 - E_damageDown) before the minimum-damage floor.
    /// </summary>
    private bool EShieldState = false;
    public GameObject EShieldGB;

    public StageTutorial stageTutorial;

    public UnityEngine.UI.Text exitTitleText;
    public UnityEngine.UI.Text exitExplanationText;
    public UnityEngine.UI.Text exitButtonText;
    public UnityEngine.UI.Text cancelButtonText;

    public UnityEngine.UI.Text levelupTitleText;
    public UnityEngine.UI.Text selectCardText;
    public UnityEngine.UI.Text shuffleButtonText;
    public UnityEngine.UI.Text continueButtonText;

    public Text bossExplanationText;

    public GameObject[] confettiParticle;
    public GameObject bgSwipeCollider;

    private Color32 criticalColor = new Color32(250, 114, 15, 255);
    public GameObject rewardAnim;
    public EasyTween[] mainUITween;
    public EasyTween resultTween;
    public LoadingPanelController loadingPanel;
    public Button resultContinueButton;
    public Collider2D kncokbackCollider;
    public Font arialFont;
    /// <summary>
    /// Time scale saved before a pause sets it to 0. The exit panel and CloseAndLoadFarmScene
    /// restore it.
    /// </summary>
    private float tempTimescale = 1;
    /// <summary>
    /// Position from the most recent CheckEndWave call; the poro spawns here when the stage is
    /// cleared.
    /// </summary>
    private Vector3 lastEnemyPos;
    public GameObject poro;

    /// <summary>
    /// Static, so it keeps counting across stage loads within the same run; every second stage end
    /// shows a full-screen ad.
    /// </summary>
    private static int playCount = 0;

    private void Awake()
    {
        // Cached once. ShakeCamera and TakeDamage move this transform's local position directly.
        mainCameraTransform = Camera.main.transform;

        // The skin prefab is spawned at the ahri root before the lookups below. The names they
        // search for are expected to come from this instance.
        GameObject newAhri = Instantiate(ahriSkin[DataManager.Instance.currentSkinNum], ahri.transform.position, Quaternion.identity);

        // GameObject.Find only returns active objects, so every part, including Ahri_Dead, has to
        // be looked up while still active.
        ahriAnimator = GameObject.Find("Ahri_Anim").GetComponent<Animator>();
        ahri_normal = GameObject.Find("Ahri_Anim");
        ahri_shadow = GameObject.Find("Ahri_Shadow");
        ahri_die = GameObject.Find("Ahri_Dead");
        ahri_die_spriteR = GameObject.Find("Ahri_Dead_Anim").GetComponent<SpriteRenderer>();
        ahri_eye = GameObject.Find("eye").GetComponent<SpriteRenderer>();
        // Picks one random death sprite from the current skin's set; Random.Range with int bounds
        // excludes the upper bound, so every index is valid.
        ahri_die_spriteR.sprite = ahri_deadSkinSprite[DataManager.Instance.currentSkinNum].ahriDeadSprite[UnityEngine.Random.Range(0, ahri_deadSkinSprite[DataManager.Instance.currentSkinNum].ahriDeadSprite.Length)];
        // Hidden only after the lookups above, because Find could not reach it once inactive.
        // AhriDie shows it again.
        ahri_die.SetActive(false);

        // Parented last, so the skin then follows the ahri root.
        newAhri.transform.SetParent(ahri.transform);
    }

    private void Start()
    {
        // ApplyAhriAbility runs before currentHp is set, so the stage starts at the boosted MaxHp
        // rather than the base 100.
        SetLanguage();
        BGChanger();
        ApplyAhriAbility();
        SetCardInfo();
        waveNum = 0;
        currentHp = MaxHp;
        ResetHPBar();
        // Read after Awake has found the animator, so it holds the skin animator's normal speed.
        idleAhriAnimSpeed = ahriAnimator.speed;
        ahriDie = false;
        isR = false;
        stageText.text = "关卡 " + DataManager.Instance.currentStage;
        StartWave();
        // Regeneration only runs when a regen bonus exists; AhriDie stops it along with every
        // other coroutine.
        if (ExpManager.Instance.regenHP > 0)
            StartCoroutine(RegenerationHP());
        StartCoroutine(PortalSpawn());

        // These two tweens toggle, and CheckEnd and AhriDie call them again, so each call flips
        // the main UI between shown and hidden.
        mainUITween[0].OpenCloseObjectAnimation();
        mainUITween[1].OpenCloseObjectAnimation();
        StartCoroutine(loadingPanel.LoadingPanelOut());
    }

    /// <summary>
    /// Language 1 sets Korean text and language 2 sets Chinese text, switching every label to
    /// arialFont first. Any other value falls back to English.
    /// </summary>
    void SetLanguage()
    {
        if(SaveAndLoad.languageNum == 1)
        {
            exitTitleText.text = "나갈꺼야?";
            exitExplanationText.text = "정말?";
            exitButtonText.text = "나가기";
            cancelButtonText.text = "취소";

            levelupTitleText.text = "레벨 업";
            selectCardText.text = "◈ 새로운 카드를 선택하세요 ◈";
            shuffleButtonText.text = "카드섞기";
            continueButtonText.text = "계속";
        }
        else if (SaveAndLoad.languageNum == 2)
        {
            exitTitleText.font = arialFont;
            exitExplanationText.font = arialFont;
            exitButtonText.font = arialFont;
            cancelButtonText.font = arialFont;
            levelupTitleText.font = arialFont;
            selectCardText.font = arialFont;
            shuffleButtonText.font = arialFont;
            continueButtonText.font = arialFont;

            exitTitleText.text = "离开?";
            exitExplanationText.text = "真的?";
            exitButtonText.text = "离开";
            cancelButtonText.text = "取消";

            levelupTitleText.text = "升級";
            selectCardText.text = "◈ 选择新的卡片 ◈";
            shuffleButtonText.text = "洗牌";
            continueButtonText.text = "继续";
        }
        else
        {
            exitTitleText.text = "Leave?";
            exitExplanationText.text = "Really?";
            exitButtonText.text = "Exit";
            cancelButtonText.text = "Cancel";

            levelupTitleText.text = "Level Up";
            selectCardText.text = "◈ Select new card ◈";
            shuffleButtonText.text = "Shuffle";
            continueButtonText.text = "Continue";
        }
    }

    /// <summary>
    /// Does nothing while the hurt eye is showing. Otherwise the ratio must be strictly above 0.5:
    /// at 50/100 the ratio is exactly 0.5, so the slump eye is shown.
    /// </summary>
    void CheckHpWithFace()
    {
        if (attackedFace) return;

        if (currentHp / MaxHp > 0.5f)
        {
            ahri_eye.sprite = ahri_eyeSprite[0];
        }
        else
        {
            ahri_eye.sprite = ahri_eyeSprite[1];
        }
    }

    /// <summary>
    /// Flat item bonuses are added first and the multipliers applied after. For example, AD 20 plus
    /// an item bonus of 10 with multipleAD 0.2 gives (20 + 10) × 1.2 = 36.
    /// </summary>
    void ApplyAhriAbility()
    {
        AttackDamage += ExpManager.Instance.ApplyItemAbility(0); //AD
        AbilityPower += ExpManager.Instance.ApplyItemAbility(1); //AP
        MaxHp += ExpManager.Instance.ApplyItemAbility(2); //HP
        DefensePower += ExpManager.Instance.ApplyItemAbility(3); //DP

        // Runs between the flat bonuses and the multiplier step, so the multipliers are read only
        // after this call.
        ExpManager.Instance.ApplySkinAbility(true); //check Farm or Battle

        AttackDamage = AttackDamage * (1 + ExpManager.Instance.multipleAD);
        AbilityPower = AbilityPower * (1 + ExpManager.Instance.multipleAP);
        MaxHp = MaxHp * (1 + ExpManager.Instance.multipleHP);
        DefensePower = DefensePower * (1 + ExpManager.Instance.multipleDP);
    }

    /// <summary>
    /// Every renderer in each layer array gets that layer's sprite from the theme chosen by
    /// SelectTheme.
    /// </summary>
    void BGChanger()
    {
        for (int i = 0; i < floorSpriteR.Length; i++)
        {
            floorSpriteR[i].sprite = bgSprite[SelectTheme()].floorSprite;
        }
        for (int i = 0; i < skySpriteR.Length; i++)
        {
            skySpriteR[i].sprite = bgSprite[SelectTheme()].skySprite;
        }
        for (int i = 0; i < bgType0.Length; i++)
        {
            bgType0[i].sprite = bgSprite[SelectTheme()].bgType0Sprite;
        }
        for (int i = 0; i < bgType1.Length; i++)
        {
            bgType1[i].sprite = bgSprite[SelectTheme()].bgType1Sprite;
        }
        for (int i = 0; i < bgType2.Length; i++)
        {
            bgType2[i].sprite = bgSprite[SelectTheme()].bgType2Sprite;
        }
        for (int i = 0; i < bgType3.Length; i++)
        {
            bgType3[i].sprite = bgSprite[SelectTheme()].bgType3Sprite;
        }
        for (int i = 0; i < bgType4.Length; i++)
        {
            bgType4[i].sprite = bgSprite[SelectTheme()].bgType4Sprite;
        }
    }

    /// <summary>
    /// Five stages share a theme and the five themes repeat. Stages 1-5 give 0, stages 6-10 give 1,
    /// stages 21-25 give 4, and stage 26 wraps back to 0.
    /// </summary>
    int SelectTheme()
    {
        return (int)((DataManager.Instance.currentStage - 1) / 5 % 5);
    }

    /// <summary>
    /// Only every fifth stage shows the text. The theme picks which of five descriptions to use and
    /// the language picks the text, with arialFont for language 2.
    /// </summary>
    void ShowBossExplanationText()
    {
        if (DataManager.Instance.currentStage % 5 == 0)
        {
            bossExplanationText.enabled = true;
            if (SaveAndLoad.languageNum == 1)
            {
                if (SelectTheme() == 0) { bossExplanationText.text = "나서스\n<size=26>매 공격마다 강해짐</size>"; }
                else if (SelectTheme() == 1) { bossExplanationText.text = "아무무\n<size=26>벤시 생성</size>"; } 
                else if (SelectTheme() == 2) { bossExplanationText.text = "카서스\n<size=26>미니언 부활</size>"; } 
                else if (SelectTheme() == 3) { bossExplanationText.text = "스카너\n<size=26>최대 체력에 비례하여 추가 피해</size>"; } 
                else if (SelectTheme() == 4) { bossExplanationText.text = "트위치\n<size=26>도망치기. 슬로우</size>"; }
            }
            else if (SaveAndLoad.languageNum == 2)
            {
                bossExplanationText.font = arialFont;
                if (SelectTheme() == 0) { bossExplanationText.text = "沙漠死神\n<size=26>每次攻击增加伤害</size>"; }
                else if (SelectTheme() == 1) { bossExplanationText.text = "殤之木乃伊\n<size=26>创建光障壁</size>"; }
                else if (SelectTheme() == 2) { bossExplanationText.text = "死亡頌唱者\n<size=26>复活士兵</size>"; }
                else if (SelectTheme() == 3) { bossExplanationText.text = "水晶先锋\n<size=26>附加最高生命值%攻击力</size>"; }
                else if (SelectTheme() == 4) { bossExplanationText.text = "瘟疫之源\n<size=26>逃跑.慢点</size>"; }
            }
            else
            {
                if (SelectTheme() == 0) { bossExplanationText.text = "Nasus\n<size=26>Increase damage per attack</size>"; }
                else if (SelectTheme() == 1) { bossExplanationText.text = "Amumu\n<size=26>Create Venshi</size>"; }
                else if (SelectTheme() == 2) { bossExplanationText.text = "Karthus\n<size=26>Resurrect minion</size>"; }
                else if (SelectTheme() == 3) { bossExplanationText.text = "Skarner\n<size=26>Additional damage by % of maximum health</size>"; }
                else if (SelectTheme() == 4) { bossExplanationText.text = "Twitch\n<size=26>Runaway. Slow</size>"; }
            }
        }
    }

    /// <summary>
    /// Loops until AhriDie's StopAllCoroutines. Rolls are skipped on stage 1, after death and after
    /// a clear.
    /// </summary>
    IEnumerator PortalSpawn()
    {
        while (true)
        {
            yield return new WaitForSeconds(portalSpawnCheckTime);
            if(!ahriDie && !clear && UnityEngine.Random.Range(0f, 1f) < portalSpawnProbability * (1 + ExpManager.Instance.portalSpawnRatioIncrease) && DataManager.Instance.currentStage != 1)
            {
                SoundManager.Instance.Portal_GateSound();

                GameObject portalGB = Instantiate(portal, portalSpawnPos[UnityEngine.Random.Range(0, portalSpawnPos.Length)].transform.position, Quaternion.identity);
                // Parented to the camera so the portal stays in view as the camera moves.
                portalGB.transform.SetParent(Camera.main.transform);
            }
        }
    }

    /// <summary>
    /// Values other than 0-4 do nothing. Cases 0, 3 and 4 spawn a prefab at a fixed point, case 1
    /// fires a volley, and case 2 grants timed invincibility.
    /// </summary>
    public void SpawnPortalSkill(int skillNum)
    {
        switch (skillNum)
        {
            case 0:
                SoundManager.Instance.Portal_EzrealSound();
                Instantiate(portalSkill[skillNum], rightDirSpawnPos.transform.position, Quaternion.identity);
                break;
            case 1:
                // Four shots 0.3 seconds apart, so the volley spans about 0.9 seconds.
                StartCoroutine(SpawnRainbow(skillNum, 4));
                break;
            case 2:
                SoundManager.Instance.Portal_VenshiSound();
                portalSkill[skillNum].SetActive(true);
                invincible = true;
                // Lasts invincibleDurationTime × (1 + magicPortal2); with 5 and 0.4 that is 7
                // seconds. It is invoked by name, so renaming DeactiveInvincible breaks it.
                Invoke("DeactiveInvincible", invincibleDurationTime * (1 + ExpManager.Instance.magicPortal2));
                break;
            case 3:
                SoundManager.Instance.Portal_ZiggsSound();
                Instantiate(portalSkill[skillNum], downDirSpawnPos.transform.position, Quaternion.identity);
                break;
            case 4:
                SoundManager.Instance.Portal_MalphiteSound();
                Instantiate(portalSkill[skillNum], rightDirSpawnPos.transform.position, Quaternion.identity);
                break;
        }
    }

    IEnumerator SpawnRainbow(int skillNum, int loopNum)
    {
        for(int i = 0; i < loopNum; i++)
        {
            SoundManager.Instance.MinionShootSound();
            Instantiate(portalSkill[skillNum], downDirSpawnPos.transform.position, Quaternion.identity);
            yield return new WaitForSeconds(0.3f);
        }
    }

    public void ActiveExplosionEffect(Vector3 spawnPos, int explosionNum)
    {
        GameObject explosionGO = Instantiate(explosionEffect[explosionNum], spawnPos, Quaternion.identity);
        // Each effect removes itself after 2 seconds.
        Destroy(explosionGO, 2f);
    }

    void DeactiveInvincible()
    {
        portalSkill[2].SetActive(false);
        invincible = false;
    }

    /// <summary>
    /// Waves below 4 start minion spawning. Wave 4 shows the boss text and spawns the boss.
    /// </summary>
    public void StartWave()
    {
        if (waveNum < 4)
        {
            spawner.StartMinionSpawning();
        }
        else
        {
            Debug.Log("Spawn Boss");
            ShowBossExplanationText();
            spawner.SpawnBoss();
        }
    }

    /// <summary>
    /// Each report overwrites lastEnemyPos, so the most recent one wins. The wave check itself runs
    /// 0.2 seconds later.
    /// </summary>
    public void CheckEndWave(Vector3 pos)
    {
        lastEnemyPos = pos;
        Invoke("CheckEnd", 0.2f);
    }

    void CheckEnd()
    {
        //if Ahri Dead or Stage Clear
        if (ahriDie || clear) return;

        // The wave only ends when no object tagged Enemy remains.
        if (GameObject.FindGameObjectsWithTag("Enemy").Length > 0) { return; }

        if (waveNum < 4) //next wave
        {
            waveNum++;
            // Entering the boss wave shows the warning for 3 seconds.
            if (waveNum == 4) { warningGB.SetActive(true); Invoke("CloseWarning", 3f); }
            StartCoroutine(MoveAhriMapIcon());
            StartWave();

            // Until the tutorial is cleared, minion waves open a skill tutorial with a 4.5
            // argument and the boss wave opens the boss tutorial.
            if(!DataManager.Instance.stageTutorialClear && waveNum != 4) { StartCoroutine(stageTutorial.OpenSkillTutorial(waveNum, 4.5f)); }
            else if(!DataManager.Instance.stageTutorialClear && waveNum == 4) { StartCoroutine(stageTutorial.OpenBossTutorial()); }
        }
        else //stage clear
        {
            // A clear lowers deadCount by 5, floored at 0; for example 3 becomes 0.
            DataManager.Instance.deadCount -= 5;
            if (DataManager.Instance.deadCount < 0)
                DataManager.Instance.deadCount = 0;

            Instantiate(poro, lastEnemyPos, Quaternion.identity);
            GameObject.Find("CameraRig").GetComponent<CameraRigController>().gameEnd = true;
            // Ahri moves 20% faster after the clear, for example 5 becomes 6.
            ahriController.moveSpeed = ahriController.moveSpeed * 1.2f;
            bgSwipeCollider.SetActive(false);
            // Set before SetResultVisual so later CheckEnd calls return at the guard above.
            clear = true;
            SetResultVisual(true);

            mainUITween[0].OpenCloseObjectAnimation();
            mainUITween[1].OpenCloseObjectAnimation();
        }
    }

    /// <summary>
    /// Sets the banner sprite and a localized title; only the win branch plays a sound.
    /// </summary>
    public void SetResultVisual(bool win)
    {
        if (win)
        {
            resultImage.sprite = winSprite;
            if (SaveAndLoad.languageNum == 1)
                resultTitleText.text = "승리";
            else if (SaveAndLoad.languageNum == 2)
            {
                resultTitleText.font = arialFont;
                resultTitleText.text = "胜利";
            }
            else
                resultTitleText.text = "Victory";

            SoundManager.Instance.StageClearSound();
        }
        else
        {
            resultImage.sprite = loseSprite;
            if (SaveAndLoad.languageNum == 1)
                resultTitleText.text = "패배";
            else if (SaveAndLoad.languageNum == 2)
            {
                resultTitleText.font = arialFont;
                resultTitleText.text = "失败";
            }
            else
                resultTitleText.text = "Defeat";
        }
    }

    void CloseWarning()
    {
        warningGB.SetActive(false);
    }

    /// <summary>
    /// Random.Range(1, 5) with int bounds gives 1 to 4, so the button reads "+100%" to "+400%". The
    /// base payout then runs once.
    /// </summary>
    void SetResultPanel()
    {
        adsBonus = UnityEngine.Random.Range(1, 5);
        adsButtonText.text = "+" + (adsBonus * 100).ToString("0") + "%";
        StartCoroutine(ApplyExp(1));
        StartCoroutine(IncreaseMoneyAnimation(true, 1));
    }

    public void SeeAdsAndBonus()
    {
        // Hides the bonus button right away so the ad cannot be requested twice.
        AdsManager.Instance.ShowRewardAds(3);
        x2Button.SetActive(false);
    }

    /// <summary>
    /// Blocks continuing while rewardAnim plays.
    /// </summary>
    public void SuccessAdsAndBonusReward()
    {
        resultContinueButton.interactable = false;
        rewardAnim.SetActive(true);
    }

    /// <summary>
    /// Runs the exp payout adsBonus more times and the second-pass gold count with the same
    /// multiplier.
    /// </summary>
    void ApplyReward()
    {
        StartCoroutine(ApplyExp(adsBonus));
        StartCoroutine(IncreaseMoneyAnimation(false, adsBonus));
    }

    /// <summary>
    /// Each pass adds sumOfStageExp once and works out the level-ups before animating. The continue
    /// and bonus buttons stay disabled until every pass ends.
    /// </summary>
    IEnumerator ApplyExp(int loopNum)
    {
        resultContinueButton.interactable = false;
        x2Button.GetComponent<Button>().interactable = false;
        for (int j = 0; j < loopNum; j++)
        {
            result_levelText.text = "Lv. " + DataManager.Instance.ahriLevel;
            // Shows the bar at its level before this pass's exp is added.
            result_expbarImage.fillAmount = (float)(DataManager.Instance.currentExp / ExpManager.Instance.NeedExpAmount(DataManager.Instance.ahriLevel));
            DataManager.Instance.currentExp += sumOfStageExp;

            int tempLevel = DataManager.Instance.ahriLevel;
            int upgradeLevelAmount = 0;
            // Exp must be strictly greater than the need to level, so exactly enough leaves the
            // level unchanged. For example, 80 + 150 = 230 with needs of 100 and 120 gives 230 →
            // 130 → 10 and two levels.
            while (DataManager.Instance.currentExp > ExpManager.Instance.NeedExpAmount(tempLevel))
            {
                DataManager.Instance.currentExp -= ExpManager.Instance.NeedExpAmount(tempLevel);
                upgradeLevelAmount++;
                tempLevel++;
            }
            // Gained levels become card picks here, while ahriLevel itself is raised in the
            // animation below.
            levelupPoint += upgradeLevelAmount;
            while (upgradeLevelAmount > 0)
            {
                while (result_expbarImage.fillAmount < 1)
                {
                    // Advanced with unscaled time because the result panel sets timeScale to 0;
                    // each full bar takes about one second.
                    result_expbarImage.fillAmount += Time.unscaledDeltaTime;
                    yield return null;
                }
                result_expbarImage.fillAmount = 0;
                DataManager.Instance.ahriLevel++;
                result_levelText.text = "Lv. " + DataManager.Instance.ahriLevel;
                upgradeLevelAmount--;
            }
            // After the level-ups, the bar fills up to the leftover exp ratio at the new level.
            while (result_expbarImage.fillAmount < (float)(DataManager.Instance.currentExp / ExpManager.Instance.NeedExpAmount(DataManager.Instance.ahriLevel)))
            {
                result_expbarImage.fillAmount += Time.unscaledDeltaTime;
                yield return null;
            }
        }
        resultContinueButton.interactable = true;
        x2Button.GetComponent<Button>().interactable = true;
    }

    /// <summary>
    /// Refreshes a picked card's title to its new level, without the arrow. Titles are skipped when
    /// null but the explanation is always rewritten.
    /// </summary>
    void SelectedCardInformationSet(int cardNum)
    {
        if(SaveAndLoad.languageNum == 1)
        {
            if (cardList[cardNum].titleText != null)
            {
                cardList[cardNum].titleText.text = string.Empty + ExpManager.Instance.cardPro[cardNum].korName + "\n<size=14>Lv." + DataManager.Instance.cardLevel[cardNum] + "</size>";
            }
        }
        else if(SaveAndLoad.languageNum == 2)
        {
            if (cardList[cardNum].titleText != null)
            {
                cardList[cardNum].titleText.font = arialFont;
                cardList[cardNum].titleText.text = string.Empty + ExpManager.Instance.cardPro[cardNum].chtdName + "\n<size=14>Lv." + DataManager.Instance.cardLevel[cardNum] + "</size>";
            }
        }
        else
        {
            if (cardList[cardNum].titleText != null)
            {
                cardList[cardNum].titleText.text = string.Empty + ExpManager.Instance.cardPro[cardNum].engName + "\n<size=14>Lv." + DataManager.Instance.cardLevel[cardNum] + "</size>";
            }
        }
        cardList[cardNum].explanationText.text = string.Empty + ExpManager.Instance.ReturnCardInfo(cardNum, true);
    }

    //level up
    public void ActiveLevelupPanel(int cardNum)
    {
        // Ignored while the gold count is still animating.
        if (cantClick)
            return;

        if (cardNum >= 0)
        {
            SoundManager.Instance.CardSelectSound();
            DataManager.Instance.cardLevel[cardNum]++;
            ExpManager.Instance.IncreaseCardAbility(cardNum);
            SelectedCardInformationSet(cardNum);
            // Disables every visible card so a second click cannot pick again during the exit
            // animation.
            CardInteractableOFF();
        }
        else//click continue
        {
            resultTween.OpenCloseObjectAnimation();
        }
        // Shows a new draw while picks remain. The point is taken after the coroutine starts, and
        // ShuffleAndShowCards depends on that order.
        if (levelupPoint > 0)
        {
            levelupPanel.SetActive(true);
            StartCoroutine(ShuffleAndShowCards(cardNum, true, false));
            levelupPoint--;
        }
        else
        {
            // The stage only advances on a win; a loss returns with the same currentStage.
            if (clear) { DataManager.Instance.currentStage++; DataManager.Instance.poroNum[0]++; }
            shuffleButton.GetComponent<Button>().interactable = false;
            StartCoroutine(CloseAndLoadFarmScene(cardNum, true));
        }
    }

    //level up & get new skin
    public void ActiveSkinPanel(int cardNum)
    {
        if (cardNum > 0)
        {
            SoundManager.Instance.CardSelectSound();
            DataManager.Instance.possessSkin[cardNum] = true;
            CardInteractableOFF();
        }
        if (levelupPoint > 0)
        {
            levelupPanel.SetActive(true);
            StartCoroutine(ShuffleAndShowCards(cardNum, false, false));
            levelupPoint--;
        }
        else
        {
            if (clear) { DataManager.Instance.currentStage++; DataManager.Instance.poroNum[0]++; }
            shuffleButton.GetComponent<Button>().interactable = false;
            StartCoroutine(CloseAndLoadFarmScene(cardNum, false));
        }
    }

    /// <summary>
    /// Plays the exit animations, then finishes the stage. The unchosen cards tween out one by one,
    /// and the chosen card pulses and is reset to scale 1.
    /// </summary>
    IEnumerator CloseAndLoadFarmScene(int cardNumber, bool normalCard)
    {
        if (cardNumber >= 0)
        {
            if (normalCard)
            {
                for (int i = 0; i < selectedCardNumber.Length; i++)
                {
                    if (selectedCardNumber[i] != cardNumber && selectedCardNumber[i] != -1)
                    {
                        if (normalCards[selectedCardNumber[i]].activeSelf)
                        {
                            normalCards[selectedCardNumber[i]].GetComponent<EasyTween>().OpenCloseObjectAnimation();
                            yield return new WaitForSecondsRealtime(normalCards[selectedCardNumber[i]].GetComponent<EasyTween>().GetAnimationDuration());
                        }
                    }
                }
                // Waits use real time because timeScale is 0 here.
                yield return new WaitForSecondsRealtime(0.5f);
                float timer = 0f;
                while (timer < 0.1f)
                {
                    // Grows by 0.5 per second for 0.1 seconds, about +0.05, then shrinks back the
                    // same way.
                    normalCards[cardNumber].transform.localScale += Vector3.one * Time.unscaledDeltaTime * 0.5f;
                    timer += Time.unscaledDeltaTime;
                    yield return null;
                }
                timer = 0f;
                while (timer < 0.1f)
                {
                    normalCards[cardNumber].transform.localScale -= Vector3.one * Time.unscaledDeltaTime * 0.5f;
                    timer += Time.unscaledDeltaTime;
                    yield return null;
                }
                normalCards[cardNumber].transform.localScale = Vector3.one;
                yield return new WaitForSecondsRealtime(0.5f);
            }
            else
            {
                for (int i = 0; i < selectedCardNumber.Length; i++)
                {
                    if (selectedCardNumber[i] != cardNumber && selectedCardNumber[i] != -1)
                    {
                        if (skinCards[selectedCardNumber[i]].activeSelf)
                        {
                            skinCards[selectedCardNumber[i]].GetComponent<EasyTween>().OpenCloseObjectAnimation();
                            yield return new WaitForSecondsRealtime(skinCards[selectedCardNumber[i]].GetComponent<EasyTween>().GetAnimationDuration());
                        }
                    }
                }
                yield return new WaitForSecondsRealtime(0.5f);
                float timer = 0f;
                while (timer < 0.1f)
                {
                    skinCards[cardNumber].transform.localScale += Vector3.one * Time.unscaledDeltaTime * 0.5f;
                    timer += Time.unscaledDeltaTime;
                    yield return null;
                }
                timer = 0f;
                while (timer < 0.1f)
                {
                    skinCards[cardNumber].transform.localScale -= Vector3.one * Time.unscaledDeltaTime * 0.5f;
                    timer += Time.unscaledDeltaTime;
                    yield return null;
                }
                skinCards[cardNumber].transform.localScale = Vector3.one;
                yield return new WaitForSecondsRealtime(0.5f);
            }
        }
        // Called with false before leaving, the counterpart to the true call in ApplyAhriAbility.
        ExpManager.Instance.ApplySkinAbility(false);
        // Restores the time scale saved when the result panel paused the game.
        Time.timeScale = tempTimescale;
        SaveAndLoad.Instance.SaveData();

        playCount++;
        // Every second stage end shows a full-screen ad.
        if (playCount % 2 == 0)
        {
            //Show Full Banner
            AdsManager.Instance.ShowAdmobFullBanner();
        }

        SoundManager.Instance.FadeOutAndPlayMusic("farm");
        loadingPanel.LoadingPanelIn();
    }

    /// <summary>
    /// Turns the confetti off after 3 real seconds, so it works while paused.
    /// </summary>
    IEnumerator DeactiveConfetti()
    {
        yield return new WaitForSecondsRealtime(3f);
        for(int i=0; i<confettiParticle.Length; i++)
        {
            confettiParticle[i].SetActive(false);
        }
    }

    /// <summary>
    /// Animates out the previous pick if there was one, then deals a new normal or skin draw. A
    /// card index of -1 skips the pick animation.
    /// </summary>
    IEnumerator ShuffleAndShowCards(int cardNumber, bool normalCard, bool adsShuffle)
    {
        shuffleButton.GetComponent<Button>().interactable = false;
        SoundManager.Instance.ShowCardSound();
        for (int i = 0; i < confettiParticle.Length; i++)
        {
            confettiParticle[i].SetActive(true);
        }
        StartCoroutine(DeactiveConfetti());

        //Remain Level
        int tempLevel = DataManager.Instance.ahriLevel;
        // Finds the level this pick belongs to. levelupPoint has not yet been decremented for this
        // draw, so ahriLevel 12 with 3 points gives 9, which is the pick for reaching 10.
        if (!adsShuffle)
            tempLevel -= levelupPoint;
        else
            tempLevel -= levelupPoint + 1;

        //New Selected Card
        int num1 = 0;
        int num2 = 0;
        int num3 = 0;

        if (cardNumber >= 0)
        {
            if (normalCard)
            {
                for (int i = 0; i < selectedCardNumber.Length; i++)
                {
                    if (selectedCardNumber[i] != cardNumber && selectedCardNumber[i] != -1)
                    {
                        if (normalCards[selectedCardNumber[i]].activeSelf)
                        {
                            normalCards[selectedCardNumber[i]].GetComponent<EasyTween>().OpenCloseObjectAnimation();
                            yield return new WaitForSecondsRealtime(normalCards[selectedCardNumber[i]].GetComponent<EasyTween>().GetAnimationDuration());
                        }
                    }
                }
                yield return new WaitForSecondsRealtime(0.5f);
                float timer = 0f;
                while (timer < 0.1f)
                {
                    normalCards[cardNumber].transform.localScale += Vector3.one * Time.unscaledDeltaTime * 0.5f;
                    timer += Time.unscaledDeltaTime;
                    yield return null;
                }
                timer = 0f;
                while (timer < 0.1f)
                {
                    normalCards[cardNumber].transform.localScale -= Vector3.one * Time.unscaledDeltaTime * 0.5f;
                    timer += Time.unscaledDeltaTime;
                    yield return null;
                }
                normalCards[cardNumber].transform.localScale = Vector3.one;
                yield return new WaitForSecondsRealtime(0.5f);

                normalCards[cardNumber].GetComponent<EasyTween>().OpenCloseObjectAnimation();
                yield return new WaitForSecondsRealtime(normalCards[cardNumber].GetComponent<EasyTween>().GetAnimationDuration());
            }
            else
            {
                for (int i = 0; i < selectedCardNumber.Length; i++)
                {
                    if (selectedCardNumber[i] != cardNumber && selectedCardNumber[i] != -1)
                    {
                        if (skinCards[selectedCardNumber[i]].activeSelf)
                        {
                            skinCards[selectedCardNumber[i]].GetComponent<EasyTween>().OpenCloseObjectAnimation();
                            yield return new WaitForSecondsRealtime(skinCards[selectedCardNumber[i]].GetComponent<EasyTween>().GetAnimationDuration());
                        }
                    }
                }
                yield return new WaitForSecondsRealtime(0.5f);
                float timer = 0f;
                while (timer < 0.1f)
                {
                    skinCards[cardNumber].transform.localScale += Vector3.one * Time.unscaledDeltaTime * 0.5f;
                    timer += Time.unscaledDeltaTime;
                    yield return null;
                }
                timer = 0f;
                while (timer < 0.1f)
                {
                    skinCards[cardNumber].transform.localScale -= Vector3.one * Time.unscaledDeltaTime * 0.5f;
                    timer += Time.unscaledDeltaTime;
                    yield return null;
                }
                skinCards[cardNumber].transform.localScale = Vector3.one;
                yield return new WaitForSecondsRealtime(0.5f);

                skinCards[cardNumber].GetComponent<EasyTween>().OpenCloseObjectAnimation();
                yield return new WaitForSecondsRealtime(skinCards[cardNumber].GetComponent<EasyTween>().GetAnimationDuration());
            }
        }
        // Hides every card before dealing so only the new draw is visible.
        for(int i = 0; i < normalCards.Length; i++)
        {
            normalCards[i].SetActive(false);
        }
        for (int i = 0; i < skinCards.Length; i++)
        {
            skinCards[i].SetActive(false);
        }
        // Refreshes every card's level text, including the card just upgraded.
        SetCardInfo();

        bool allSkinPossess = true;
        for(int i = 0; i < DataManager.Instance.possessSkin.Length; i++)
        {
            if (!DataManager.Instance.possessSkin[i])
            {
                allSkinPossess = false;
                break;
            }
        }

        // A pick for reaching a multiple of 10 becomes a skin draw unless every skin is owned; for
        // example tempLevel 19 reaches 20.
        if((tempLevel + 1) % 10 != 0 || allSkinPossess)//Normal Card
        {
            if(!useShuffleButton) shuffleButton.SetActive(true);

            num1 = UnityEngine.Random.Range(0, normalCards.Length);
            num2 = UnityEngine.Random.Range(0, normalCards.Length);
            num3 = UnityEngine.Random.Range(0, normalCards.Length);
            // Redraws all three at once until they are distinct and none is at its card's
            // maxLevel.
            while (num1 == num2 || num2 == num3 || num1 == num3 || DataManager.Instance.cardLevel[num1] >= ExpManager.Instance.cardPro[num1].maxLevel || DataManager.Instance.cardLevel[num2] >= ExpManager.Instance.cardPro[num2].maxLevel || DataManager.Instance.cardLevel[num3] >= ExpManager.Instance.cardPro[num3].maxLevel)
            {
                num1 = UnityEngine.Random.Range(0, normalCards.Length);
                num2 = UnityEngine.Random.Range(0, normalCards.Length);
                num3 = UnityEngine.Random.Range(0, normalCards.Length);
            }
            selectedCardNumber[0] = num1;
            selectedCardNumber[1] = num2;
            selectedCardNumber[2] = num3;

            normalCards[num1].SetActive(true);
            normalCards[num2].SetActive(true);
            normalCards[num3].SetActive(true);
            StartCoroutine(CardAppear(normalCards[num1], normalCards[num2], normalCards[num3]));
        }
        else//Skin
        {
            shuffleButton.SetActive(false);
            // Counts unowned skins to decide whether three, two or one skin cards are dealt.
            int remainSkinNum = 0;
            for(int i = 0; i < DataManager.Instance.possessSkin.Length; i++)
            {
                if (DataManager.Instance.possessSkin[i]) { continue; }
                remainSkinNum++;
            }

            // Skin draws start at index 1, so skin 0 is never offered.
            num1 = UnityEngine.Random.Range(1, skinCards.Length);
            num2 = UnityEngine.Random.Range(1, skinCards.Length);
            num3 = UnityEngine.Random.Range(1, skinCards.Length);
            if (remainSkinNum >= 3)
            {
                while (num1 == num2 || num2 == num3 || num1 == num3 || DataManager.Instance.possessSkin[num1] || DataManager.Instance.possessSkin[num2] || DataManager.Instance.possessSkin[num3])
                {
                    num1 = UnityEngine.Random.Range(1, skinCards.Length);
                    num2 = UnityEngine.Random.Range(1, skinCards.Length);
                    num3 = UnityEngine.Random.Range(1, skinCards.Length);
                }
                selectedCardNumber[0] = num1;
                selectedCardNumber[1] = num2;
                selectedCardNumber[2] = num3;

                skinCards[num1].SetActive(true);
                skinCards[num2].SetActive(true);
                skinCards[num3].SetActive(true);
                StartCoroutine(CardAppear(skinCards[num1], skinCards[num2], skinCards[num3]));
            }
            else if (remainSkinNum == 2)
            {
                while (num1 == num2 || DataManager.Instance.possessSkin[num1] || DataManager.Instance.possessSkin[num2])
                {
                    num1 = UnityEngine.Random.Range(1, skinCards.Length);
                    num2 = UnityEngine.Random.Range(1, skinCards.Length);
                }
                selectedCardNumber[0] = num1;
                selectedCardNumber[1] = num2;
                selectedCardNumber[2] = -1;

                skinCards[num1].SetActive(true);
                skinCards[num2].SetActive(true);
                StartCoroutine(CardAppear(skinCards[num1], skinCards[num2]));


            }
            else if (remainSkinNum == 1)
            {
                while (DataManager.Instance.possessSkin[num1])
                {
                    num1 = UnityEngine.Random.Range(1, skinCards.Length);
                }
                selectedCardNumber[0] = num1;
                selectedCardNumber[1] = -1;
                selectedCardNumber[2] = -1;
                skinCards[num1].SetActive(true);
                StartCoroutine(CardAppear(skinCards[num1]));
            }
        }
    }

    /// <summary>
    /// Places the cards first among their siblings in draw order, opens them one after another, and
    /// only then enables the cards and the shuffle button.
    /// </summary>
    IEnumerator CardAppear(GameObject card1, GameObject card2, GameObject card3)
    {
        card1.transform.SetSiblingIndex(0);
        card2.transform.SetSiblingIndex(1);
        card3.transform.SetSiblingIndex(2);
        card1.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSecondsRealtime(card1.GetComponent<EasyTween>().GetAnimationDuration());
        card2.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSecondsRealtime(card2.GetComponent<EasyTween>().GetAnimationDuration());
        card3.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSecondsRealtime(card3.GetComponent<EasyTween>().GetAnimationDuration());
        shuffleButton.GetComponent<Button>().interactable = true;
        card1.GetComponent<Button>().interactable = true;
        card2.GetComponent<Button>().interactable = true;
        card3.GetComponent<Button>().interactable = true;
    }

    /// <summary>
    /// Two-card form for skin draws with two skins left; the same order applies.
    /// </summary>
    IEnumerator CardAppear(GameObject card1, GameObject card2)
    {
        card1.transform.SetSiblingIndex(0);
        card2.transform.SetSiblingIndex(1);
        card1.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSecondsRealtime(card1.GetComponent<EasyTween>().GetAnimationDuration());
        card2.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSecondsRealtime(card2.GetComponent<EasyTween>().GetAnimationDuration());
        shuffleButton.GetComponent<Button>().interactable = true;
        card1.GetComponent<Button>().interactable = true;
        card2.GetComponent<Button>().interactable = true;
    }

    /// <summary>
    /// One-card form for the last remaining skin.
    /// </summary>
    IEnumerator CardAppear(GameObject card1)
    {
        card1.transform.SetSiblingIndex(0);
        card1.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSecondsRealtime(card1.GetComponent<EasyTween>().GetAnimationDuration());
        shuffleButton.GetComponent<Button>().interactable = true;
        card1.GetComponent<Button>().interactable = true;
    }

    /// <summary>
    /// Only active cards are changed; CardAppear enables them again on the next deal.
    /// </summary>
    void CardInteractableOFF()
    {
        for (int i = 0; i < normalCards.Length; i++)
        {
            if (normalCards[i].activeSelf)
            {
                normalCards[i].GetComponent<Button>().interactable = false;
            }
        }

        for (int i = 0; i < skinCards.Length; i++)
        {
            if (skinCards[i].activeSelf)
            {
                skinCards[i].GetComponent<Button>().interactable = false;
            }
        }
    }

    public void ResetCards()
    {
        // Only requests the reward ad; the shuffle itself happens in SuccessToShuffleByAds.
        AdsManager.Instance.ShowRewardAds(2);
    }

    /// <summary>
    /// Marks the shuffle as used and hides its button, then redraws through CardDisappear.
    /// </summary>
    void SuccessToShuffleByAds()
    {
        StartCoroutine(CardDisappear());
        useShuffleButton = true;
        shuffleButton.SetActive(false);
    }

    /// <summary>
    /// Tweens out the shown normal cards, waits for the first one's tween duration, then deals
    /// again with no pick and the ad-shuffle level correction.
    /// </summary>
    IEnumerator CardDisappear()
    {
        CardInteractableOFF();

        for(int i =0; i < selectedCardNumber.Length; i++)
        {
            if (selectedCardNumber[i] != -1)
            {
                if (normalCards[selectedCardNumber[i]].activeSelf)
                {
                    normalCards[selectedCardNumber[i]].GetComponent<EasyTween>().OpenCloseObjectAnimation();
                }
            }
        }
        yield return new WaitForSecondsRealtime(normalCards[selectedCardNumber[0]].GetComponent<EasyTween>().GetAnimationDuration());
        StartCoroutine(ShuffleAndShowCards(-1, true, true));
    }

    /// <summary>
    /// Every card except the last two shows "Lv.n → n+1", for example "Lv.2 → 3". The last two show
    /// only a name, and skin cards show a name and description; null titles are skipped in the
    /// loops.
    /// </summary>
    void SetCardInfo()
    {
        if(SaveAndLoad.languageNum == 1)
        {
            for (int i = 0; i < cardList.Length - 2; i++)
            {
                if (cardList[i].titleText != null)
                {
                    cardList[i].titleText.text = string.Empty + ExpManager.Instance.cardPro[i].korName + "\n<size=14>Lv." + DataManager.Instance.cardLevel[i] + "<color=#358519> → " + (DataManager.Instance.cardLevel[i] + 1).ToString("0") + "</color></size>";
                    cardList[i].explanationText.text = string.Empty + ExpManager.Instance.ReturnCardInfo(i, false);
                }
            }
            cardList[cardList.Length - 2].titleText.text = string.Empty + ExpManager.Instance.cardPro[cardList.Length - 2].korName;
            cardList[cardList.Length - 2].explanationText.text = string.Empty + ExpManager.Instance.ReturnCardInfo(cardList.Length - 2, false);
            cardList[cardList.Length - 1].titleText.text = string.Empty + ExpManager.Instance.cardPro[cardList.Length - 1].korName;
            cardList[cardList.Length - 1].explanationText.text = string.Empty + ExpManager.Instance.ReturnCardInfo(cardList.Length - 1, false);

            //Skin Card
            for (int i = 0; i < skinCardList.Length; i++)
            {
                if (skinCardList[i].titleText != null)
                {
                    skinCardList[i].titleText.text = string.Empty + ExpManager.Instance.skinPro[i].korName;
                    skinCardList[i].explanationText.text = string.Empty + ExpManager.Instance.ReturnSkinCardInfo(i);
                }
            }
        }
        else if(SaveAndLoad.languageNum == 2)
        {
            for (int i = 0; i < cardList.Length - 2; i++)
            {
                if (cardList[i].titleText != null)
                {
                    cardList[i].titleText.font = arialFont;
                    cardList[i].explanationText.font = arialFont;
                    cardList[i].titleText.text = string.Empty + ExpManager.Instance.cardPro[i].chtdName + "\n<size=14>Lv." + DataManager.Instance.cardLevel[i] + "<color=#358519> → " + (DataManager.Instance.cardLevel[i] + 1).ToString("0") + "</color></size>";
                    cardList[i].explanationText.text = string.Empty + ExpManager.Instance.ReturnCardInfo(i, false);
                }
            }
            cardList[cardList.Length - 2].titleText.font = arialFont;
            cardList[cardList.Length - 2].explanationText.font = arialFont;
            cardList[cardList.Length - 1].titleText.font = arialFont;
            cardList[cardList.Length - 1].explanationText.font = arialFont;
            cardList[cardList.Length - 2].titleText.text = string.Empty + ExpManager.Instance.cardPro[cardList.Length - 2].chtdName;
            cardList[cardList.Length - 2].explanationText.text = string.Empty + ExpManager.Instance.ReturnCardInfo(cardList.Length - 2, false);
            cardList[cardList.Length - 1].titleText.text = string.Empty + ExpManager.Instance.cardPro[cardList.Length - 1].chtdName;
            cardList[cardList.Length - 1].explanationText.text = string.Empty + ExpManager.Instance.ReturnCardInfo(cardList.Length - 1, false);

            //sksin card
            for (int i = 0; i < skinCardList.Length; i++)
            {
                if (skinCardList[i].titleText != null)
                {
                    skinCardList[i].titleText.font = arialFont;
                    skinCardList[i].explanationText.font = arialFont;
                    skinCardList[i].titleText.text = string.Empty + ExpManager.Instance.skinPro[i].chtdName;
                    skinCardList[i].explanationText.text = string.Empty + ExpManager.Instance.ReturnSkinCardInfo(i);
                }
            }
        }
        else
        {
            for (int i = 0; i < cardList.Length - 2; i++)
            {
                if (cardList[i].titleText != null)
                {
                    cardList[i].titleText.text = string.Empty + ExpManager.Instance.cardPro[i].engName + "\n<size=14>Lv." + DataManager.Instance.cardLevel[i] + "<color=#358519> → " + (DataManager.Instance.cardLevel[i] + 1).ToString("0") + "</color></size>";
                    cardList[i].explanationText.text = string.Empty + ExpManager.Instance.ReturnCardInfo(i, false);
                }
            }
            cardList[cardList.Length - 2].titleText.text = string.Empty + ExpManager.Instance.cardPro[cardList.Length - 2].engName;
            cardList[cardList.Length - 2].explanationText.text = string.Empty + ExpManager.Instance.ReturnCardInfo(cardList.Length - 2, false);
            cardList[cardList.Length - 1].titleText.text = string.Empty + ExpManager.Instance.cardPro[cardList.Length - 1].engName;
            cardList[cardList.Length - 1].explanationText.text = string.Empty + ExpManager.Instance.ReturnCardInfo(cardList.Length - 1, false);

            //sksin card
            for (int i = 0; i < skinCardList.Length; i++)
            {
                if (skinCardList[i].titleText != null)
                {
                    skinCardList[i].titleText.text = string.Empty + ExpManager.Instance.skinPro[i].engName;
                    skinCardList[i].explanationText.text = string.Empty + ExpManager.Instance.ReturnSkinCardInfo(i);
                }
            }
        }
    }

    public void UpgradeCard(int cardNum)
    {
        ExpManager.Instance.IncreaseCardAbility(cardNum);
    }

    /// <summary>
    /// The per-frame step is total × the first frame's unscaled delta, so the count takes about one
    /// second at a steady frame rate. The first pass counts from 0 to gold × multiple and credits
    /// that amount.
    /// </summary>
    IEnumerator IncreaseMoneyAnimation(bool first, int multipleNum)
    {
        if (first)
        {
            cantClick = true;
            double tempGold = 0;
            double increaseGoldAmount = sumOfStageGold * Time.unscaledDeltaTime * multipleNum;
            while (tempGold < sumOfStageGold * multipleNum)
            {
                result_getGoldText.text = string.Empty + tempGold.ToString("0");
                tempGold += increaseGoldAmount;
                yield return null;
            }
            result_getGoldText.text = string.Empty + (sumOfStageGold * multipleNum).ToString("0");
            DataManager.Instance.currentGold += sumOfStageGold * multipleNum;
            cantClick = false;
        }
        else
        {
            cantClick = true;
            // The bonus pass counts on from the base amount. For 500 gold with a bonus of 3 it
            // shows 500 to 2000 and credits another 1500.
            double tempGold = sumOfStageGold;
            double increaseGoldAmount = sumOfStageGold * Time.unscaledDeltaTime * multipleNum;
            while (tempGold < sumOfStageGold * (multipleNum + 1))
            {
                result_getGoldText.text = string.Empty + tempGold.ToString("0");
                tempGold += increaseGoldAmount;
                yield return null;
            }
            result_getGoldText.text = string.Empty + (sumOfStageGold * (multipleNum + 1)).ToString("0");
            DataManager.Instance.currentGold += sumOfStageGold * multipleNum;
            cantClick = false;
        }
    }

    /// <summary>
    /// Sets up the payout before pausing, and those coroutines use unscaled time so they still run.
    /// The current time scale is saved first so it can be restored later.
    /// </summary>
    public void ShowResultPanel()
    {
        bossExplanationText.enabled = false;
        SetResultPanel();
        tempTimescale = Time.timeScale;
        Time.timeScale = 0;
        resultPanel.SetActive(true);
        resultTween.OpenCloseObjectAnimation();
    }

    /// <summary>
    /// Moves the map icon right at 50 units per second until it reaches -140 + 70 × waveNum; wave 2
    /// stops at 0.
    /// </summary>
    IEnumerator MoveAhriMapIcon()
    {
        while (ahriMapIcon.anchoredPosition.x < -140 + waveNum * 70)
        {
            ahriMapIcon.anchoredPosition += Vector2.right * Time.deltaTime * 50f;
            yield return null;
        }
    }

    /// <summary>
    /// Heals MaxHp × regenHP every second, capped at MaxHp; for example 0.01 of 200 is 2 per
    /// second.
    /// </summary>
    IEnumerator RegenerationHP()
    {
        while (true)
        {
            currentHp += MaxHp * ExpManager.Instance.regenHP;
            if (currentHp >= MaxHp)
                currentHp = MaxHp;
            ResetHPBar();
            CheckHpWithFace();
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Skipped once dead, so TakeDamage updates the bar before calling AhriDie.
    /// </summary>
    public void ResetHPBar()
    {
        if (ahriDie)
            return;

        hpBar.fillAmount = (float)(currentHp / MaxHp);
        hpText.text = currentHp.ToString("0") + "/" + MaxHp.ToString("0");
    }

    /// <summary>
    /// The cooldown is scaled by (1 - skillCoolTimeReduce), so 8 seconds with 0.25 becomes 6. The
    /// overlay starts full and the button stays locked until the timer ends.
    /// </summary>
    public void UseSkill(int skillNum)
    {
        SkillEffect(skillNum);
        skillCoolTimeImage[skillNum].transform.localScale = Vector3.one;
        skillButton[skillNum].interactable = false;
        StartCoroutine(skillCoolTimer(skillCoolTime[skillNum] * (1 - ExpManager.Instance.skillCoolTimeReduce), skillNum));
    }

    /// <summary>
    /// Shrinks only the vertical scale of the overlay from 1 to 0. Scaled delta time is used, so
    /// cooldowns stop while the game is paused.
    /// </summary>
    IEnumerator skillCoolTimer(float timer, int skillNum)
    {
        float coolTime = timer;
        while (timer > 0)
        {
            timer -= Time.deltaTime;
            if (timer < 0)
            {
                timer = 0;
            }
            // For example, 3 seconds left of 6 gives a y scale of 0.5.
            skillCoolTimeImage[skillNum].transform.localScale = Vector3.forward + Vector3.right + Vector3.up * (timer / coolTime);
            yield return null;
        }
        skillButton[skillNum].interactable = true;
    }

    void SkillEffect(int skillNum)
    {
        switch (skillNum)
        {
            case 0:
                ahriAnimator.SetTrigger("Q");
                SkillQObject.transform.position = ahri.transform.position + Vector3.right;
                SkillQObject.SetActive(true);
                break;
            case 1:
                // Skin 9 fires five foxfires instead of three, 0.2 seconds apart.
                if(DataManager.Instance.currentSkinNum == 9)
                {
                    StartCoroutine(SkillWControl(5, 0.2f));
                }
                else
                {
                    StartCoroutine(SkillWControl(3, 0.2f));
                }
                break;
            case 2:
                SoundManager.Instance.ESound();
                SkillE();
                break;
            case 3:
                SoundManager.Instance.RSound();
                StartCoroutine(SkillR());
                break;
        }
    }

    IEnumerator SkillWControl(int num, float timer)
    {
        for(int i=0; i<num; i++)
        {
            SpawnW();
            yield return new WaitForSeconds(timer);
        }
    }

    void SpawnW()
    {
        // Returns without casting when the pool has no free foxfire.
        GameObject foxFire = ObjectPooler.current.GetPooledFoxfire();
        if (foxFire == null) return;
        foxFire.transform.position = ahri.transform.position + Vector3.right;
        foxFire.transform.rotation = Quaternion.identity;
        foxFire.SetActive(true);
    }

    /// <summary>
    /// Opens the shield for E_durationTime and restarts the particles. It then heals AP ×
    /// E_healRateByAP × (1 + increaseE), so 30 × 0.5 × 1.2 = 18.
    /// </summary>
    void SkillE()
    {
        EShieldGB.SetActive(true);
        EShieldState = true;
        Invoke("DisableEShield", ExpManager.Instance.E_durationTime);
        SkillEParticles.Stop();
        SkillEParticles.Play();

        //heal AP%
        currentHp += AbilityPower * ExpManager.Instance.E_healRateByAP * (1 + ExpManager.Instance.increaseE);
        if (currentHp >= MaxHp) currentHp = MaxHp;
        ResetHPBar();
        CheckHpWithFace();
    }

    void DisableEShield()
    {
        EShieldGB.SetActive(false);
        EShieldState = false;
    }

    /// <summary>
    /// Cancels a pending hit freeze, then doubles the animation speed and dashes. R lasts 1 × (1 +
    /// increaseR) seconds before speed and state are restored.
    /// </summary>
    IEnumerator SkillR()
    {
        if (stopMotionCor != null)
            StopCoroutine(stopMotionCor);

        ahriAnimator.speed = idleAhriAnimSpeed * 2f;
        this.SkillRObject.SetActive(true);
        isR = true;
        ahriController.DashForward();
        yield return new WaitForSeconds(1f * (1 + ExpManager.Instance.increaseR));
        ahriAnimator.speed = idleAhriAnimSpeed;
        this.SkillRObject.SetActive(false);
        isR = false;
    }

    /// <summary>
    /// Returns when the pool has no free text object. Height is jittered by scaling y between 0.7
    /// and 1.3, so texts near y = 0 barely move.
    /// </summary>
    public void ShowDamageText(double damage, Vector3 position, bool critical)
    {
        GameObject textObj = ObjectPooler.current.GetPooledText();
        if (textObj == null) return;
        textObj.transform.position = new Vector3(position.x, position.y * UnityEngine.Random.Range(0.7f, 1.3f), position.z);
        textObj.transform.rotation = Quaternion.identity;

        if(critical)
        {
            textObj.GetComponentInChildren<Text>().color = criticalColor;
            // The shown critical value is computed here as damage × (criticalAdditionalDamage +
            // 2), so 100 with 0.5 shows 250.
            textObj.GetComponentInChildren<Text>().text = string.Empty + (damage * (ExpManager.Instance.criticalAdditionalDamage + 2)).ToString("0");
        }
        else
        {
            textObj.GetComponentInChildren<Text>().color = Color.white;
            textObj.GetComponentInChildren<Text>().text = string.Empty + damage.ToString("0");
        }
        textObj.SetActive(true);
    }

    /// <summary>
    /// Each frame offsets the camera by a random point inside a sphere of radius shakeAmount around
    /// the saved position, using unscaled time. It ends at that saved position.
    /// </summary>
    IEnumerator ShakeCamera()
    {
        float tempShakeDuration = shakeDuration;
        originalPos = mainCameraTransform.localPosition;
        while (tempShakeDuration > 0)
        {
            mainCameraTransform.localPosition = originalPos + UnityEngine.Random.insideUnitSphere * shakeAmount;
            tempShakeDuration -= Time.unscaledDeltaTime * decreaseFactor;
            yield return null;
        }
        mainCameraTransform.localPosition = originalPos;
    }

    /// <summary>
    /// Invincibility blocks everything, including the hit effects. A positive hit freezes the
    /// animator and restarts the shake.
    /// </summary>
    public void TakeDamage(double damage)
    {
        if (invincible == true) return;

        if (damage > 0)
        {
            stopMotionCor = StartCoroutine(StopMotion());
            if (shakeCameraCor != null)
            {
                StopCoroutine(shakeCameraCor);
                mainCameraTransform.localPosition = originalPos;
            }
            shakeCameraCor = StartCoroutine(ShakeCamera());
        }

        // Rolls 0.7 to 1.3 × damage, subtracts DefensePower and floors the result at 1% of MaxHp.
        // A roll of 22 with defense 5 takes 17; with defense 30 and MaxHp 100 it takes 1. Even a
        // zero-damage call takes that 1%.
        if(!EShieldState) currentHp -= Math.Max(UnityEngine.Random.Range((float)damage * .7f, (float)damage * 1.3f) - DefensePower, MaxHp * 0.01);
        else currentHp -= Math.Max((UnityEngine.Random.Range((float)damage * .7f, (float)damage * 1.3f) - DefensePower) * (1 - ExpManager.Instance.E_damageDown), MaxHp * 0.01);
        // The bar is updated before AhriDie sets ahriDie, because ResetHPBar ignores calls after
        // death.
        if (currentHp <= 0)
        {
            currentHp = 0;
            ResetHPBar();
            AhriDie();
        }
        else
        {
            // Only one hurt-face coroutine runs at a time, because the flag stays set for its 1.5
            // seconds.
            if(!attackedFace)
            {
                StartCoroutine(DamagedFace());
                attackedFace = true;
            }
            ResetHPBar();
        }
    }

    IEnumerator DamagedFace()
    {
        // Picks a random eye from index 2 upward.
        ahri_eye.sprite = ahri_eyeSprite[UnityEngine.Random.Range(2, ahri_eyeSprite.Length)];
        yield return new WaitForSeconds(1.5f);
        attackedFace = false;
        CheckHpWithFace();
    }

    /// <summary>
    /// Raises deadCount by one, up to 25. It then stops every coroutine here and on the controller,
    /// hides the living sprite, disables the colliders, freezes enemies and shows the result panel
    /// 3 seconds later.
    /// </summary>
    void AhriDie()
    {
        DataManager.Instance.deadCount++;
        if (DataManager.Instance.deadCount > 25)
            DataManager.Instance.deadCount = 25;

        SoundManager.Instance.AhriDeadSound();

        // This also ends regeneration, portals, cooldowns and any SkillR or StopMotion in
        // progress, so the animator speed and R state are reset by hand below.
        StopAllCoroutines();
        ahriController.StopAllCoroutines();

        ahriAnimator.speed = idleAhriAnimSpeed;
        this.SkillRObject.SetActive(false);
        isR = false;
        ahri_normal.SetActive(false);
        ahri_die.SetActive(true);
        ahri_shadow.SetActive(false);
        ahriCollider.enabled = false;
        kncokbackCollider.enabled = false;
        ahriDie = true;
        Enemy[] enemyArr = FindObjectsOfType<Enemy>();
        for(int i = 0; i<enemyArr.Length; i++)
        {
            enemyArr[i].AhriDieAndStopWorking();
        }
        SetResultVisual(false);
        // Scheduled after StopAllCoroutines, because Invoke calls are not coroutines and are not
        // cancelled by it.
        Invoke("ShowResultPanel", 3f);
        mainUITween[0].OpenCloseObjectAnimation();
        mainUITween[1].OpenCloseObjectAnimation();
        clear = false;
    }

    /// <summary>
    /// Freezes the animator for 0.2 seconds of scaled time, then restores its normal speed.
    /// </summary>
    IEnumerator StopMotion()
    {
        ahriAnimator.speed = 0;
        yield return new WaitForSeconds(0.2f);
        ahriAnimator.speed = idleAhriAnimSpeed;
    }

    private void Update()
    {
        // Escape opens the options panel only while the stage is running, not loading, not cleared
        // and not dead.
        if(Input.GetKeyDown("escape") && !clear && !LoadingPanelController.isLoading && !ahriDie)
        {
            GameObject.Find("OptionController").GetComponent<OptionController>().OpenOptionPanel();
        }
    }

    public GameObject exitPanel;

    private bool escape;

    /// <summary>
    /// The escape flag follows whether the exit panel is open. Opening needs an unpaused game and
    /// closing needs a paused one, but the flag flips either way.
    /// </summary>
    public void ExitGameControl()
    {
        if (!escape && Time.timeScale != 0)
        {
            tempTimescale = Time.timeScale;
            Time.timeScale = 0;
            exitPanel.SetActive(true);
        }
        else if(escape && Time.timeScale == 0)
        {
            Time.timeScale = tempTimescale;
            exitPanel.SetActive(false);
        }
        SoundManager.Instance.ClickSound();
        escape = !escape;
    }

    public void Exit()
    {
        SaveAndLoad.Instance.ExitGame();
    }

    public void SpawnedEnemyGrowupAnim(GameObject spawnEnemy)
    {
        StartCoroutine(SpawnedEnemyAnimation(spawnEnemy));
    }

    /// <summary>
    /// Grows the enemy from zero height to full scale while raising it from y = -1 to its spawn
    /// height. The lerp advances 2 per second, so it takes about 0.5 seconds.
    /// </summary>
    IEnumerator SpawnedEnemyAnimation(GameObject spawnEnemy)
    {
        Vector3 startScale = new Vector3(1f, 0f, 1f);
        Vector3 destScale = Vector3.one;
        Vector3 startPos = new Vector3(spawnEnemy.transform.position.x, -1f, spawnEnemy.transform.position.z);
        Vector3 destPos = spawnEnemy.transform.position;
        float lerpVal = 0;
        while(lerpVal < 1)
        {
            spawnEnemy.transform.localScale = Vector3.Lerp(startScale, destScale, lerpVal);
            spawnEnemy.transform.position = Vector3.Lerp(startPos, destPos, lerpVal);
            lerpVal += Time.deltaTime * 2f;
            yield return null;
        }
    }
}
