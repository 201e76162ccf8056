// A stage entered from the farm and left for it: its waves, Ahri's skills, the portal,
// the result, the level-up cards, the stage's ads, the back key, the music and the tutorial; then the rules they
// rest on (critical hits, E and Venshi, knockback, card choice, bosses, mini champions).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StageTests : Play
{
    /// <summary>
    /// The console line the host writes for a full-screen ad.
    /// </summary>
    const string FullScreenAd = "Ad: full-screen ad shown";

    static GameManager Gm => Find<GameManager>("GameManager");
    static Enemy[] Enemies => UnityEngine.Object.FindObjectsOfType<Enemy>();
    /// <summary>
    /// currentHp is private and read by reflection as a double.
    /// </summary>
    static double Hp(Enemy enemy) => (double)Field(enemy, "currentHp");
    /// <summary>
    /// Picks the expected text by the game's language index: 1 gives the Korean text, 2 the Chinese
    /// text, and anything else the English text.
    /// </summary>
    static string Lang(string ko, string zh, string en) => SaveAndLoad.languageNum == 1 ? ko : SaveAndLoad.languageNum == 2 ? zh : en;
    /// <summary>
    /// Indexes of the cards that are active, in ascending order.
    /// </summary>
    static int[] Shown(GameObject[] cards) => Enumerable.Range(0, cards.Length).Where(i => cards[i].activeSelf).ToArray();
    /// <summary>
    /// Counts as dealt only when exactly three cards are shown and all three can be clicked, so a
    /// hand that is cleared or not yet clickable does not count.
    /// </summary>
    static bool Dealt(GameObject[] cards) => Shown(cards).Length == 3 && Shown(cards).All(i => cards[i].GetComponent<Button>().interactable);

    // The ExpManager ability each normal card raises (12, Poro Friends, gives poros instead).
    static readonly string[] CardAbility =
    {
        "multipleAD", "criticalProbability", "criticalAdditionalDamage", "multipleAP", "skillCoolTimeReduce", "multipleHP",
        "regenHP", "multipleDP", "increaseMovespeed", "reduceKnockback", "increaseEnemyGold", "increaseExp", null,
        "increaePoroGold", "magicPortal0", "magicPortal1", "magicPortal2", "magicPortal3", "magicPortal4",
        "increaseQ", "increaseW", "increaseE", "increaseR"
    };

    // Plays the stage until the result panel opens, then until its gold and exp have been counted in.
    static void ToResult()
    {
        GameManager gm = Gm;
        // Allows up to 150 s of game time, enough for a whole stage here.
        Assert.True(WaitUntil(() => gm.resultPanel.activeSelf, 150));
    }

    static void ResultCounted()
    {
        GameManager gm = Gm;
        // Waits until the Continue button is clickable and the private cantClick flag is false.
        Assert.True(WaitUntil(() => gm.resultContinueButton.interactable && !(bool)Field(gm, "cantClick"), 20));
    }

    // From a won stage (no level-up pending) back to the farm through the result's Continue.
    void BackToFarm()
    {
        ToResult();
        ResultCounted();
        // Card -1 acts as Continue with no card chosen; with no level pending, it leads straight
        // to the farm.
        Do("send GameManager ActiveLevelupPanel -1");
        Assert.True(WaitUntil(() => Scene == "farm", 10));
        Wait(1);
    }

    // The waves fought, each killed once it has come in, up to the boss wave; the names of every enemy seen.
    static List<string> ToBossWave()
    {
        GameManager gm = Gm;
        var seen = new HashSet<Enemy>();
        var names = new List<string>();
        // The 3000-frame cap ends the loop if the boss wave never comes, and the assert below then
        // fails.
        for (int frame = 1; gm.waveNum < 4 && frame < 3000; frame++)
        {
            // The HashSet keeps each enemy's name once, however many frames it lives.
            foreach (Enemy enemy in Enemies) if (seen.Add(enemy)) names.Add(enemy.name);
            // Every 75 frames all present enemies take 1e9 damage, enough to kill any of them, so
            // each wave clears soon after it arrives.
            if (frame % 75 == 0) foreach (Enemy enemy in Enemies) enemy.TakeDamage(1e9);
            EngineHost.Step();
        }
        Assert.Equal(4, gm.waveNum);
        return names;
    }

    // The hp the enemies lose in the time after a command (an enemy killed counts its whole hp).
    double DamageDealtBy(string command, float seconds = 0.5f)
    {
        // Every enemy's hp before the command; enemies that appear later are not in the dictionary
        // and add nothing.
        Dictionary<Enemy, double> hp = Enemies.ToDictionary(e => e, Hp);
        Do(command);
        Wait(seconds);
        // A destroyed enemy equals null under the engine's rules, so its whole starting hp counts;
        // negative hp is read as 0, so overkill adds nothing.
        return hp.Sum(p => p.Value - (p.Key == null ? 0 : Math.Max(0, Hp(p.Key))));
    }

    // ------------------------------------------------------------------ play

    [Fact]
    public void FromTheFarmIntoAStageAndBackOneStageOn()
    {
        Start();
        Data.ahriLevel = 5; // the stage's exp makes no level: Continue leads straight back
        ToStage();
        BackToFarm();
        // A won stage moves currentStage from 1 to 2 and rescues one plain poro.
        Assert.Equal(2, Data.currentStage);
        Assert.Equal(1, Data.poroNum[0]);
        // Time is frozen on the result, so it must be back at 1 on the farm.
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void AKilledWaveBringsTheNextOne()
    {
        Start();
        ToStage();
        GameManager gm = Gm;
        Enemy[] first = Enemies;
        Assert.NotEmpty(first);
        // Killing the whole first wave by hand makes the next wave come, and the kills add to the
        // stage's gold and exp.
        foreach (Enemy enemy in first) enemy.TakeDamage(1e9);
        Assert.True(WaitUntil(() => gm.waveNum == 1, 10));
        Assert.All(first, enemy => Assert.True(enemy == null));
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Enemy"));
        Assert.True(gm.sumOfStageGold > 0 && gm.sumOfStageExp > 0);
    }

    [Fact]
    public void QThrowsTheOrbIntoTheEnemiesAndItsButtonCoolsDown()
    {
        Start();
        ToStage();
        GameManager gm = Gm;
        // the orb flies about 2.5 ahead and comes back: thrown once the first enemy is near, before it reaches Ahri
        Assert.True(WaitUntil(() => Enemies.Min(e => e.transform.position.x) - gm.ahri.transform.position.x < 3.3f, 10));
        // At least one orb hit of AbilityPower x QRatio; a return pass or several enemies can add
        // more.
        Assert.True(DamageDealtBy("send GameManager UseSkill 0") >= gm.AbilityPower * ExpManager.Instance.QRatio);
        Assert.Equal(gm.MaxHp, gm.currentHp); // no enemy has reached Ahri: the orb did it
        Assert.False(gm.skillButton[0].interactable);
        // After the full cool time, the button is usable again.
        Wait(gm.skillCoolTime[0]);
        Assert.True(gm.skillButton[0].interactable);
    }

    [Fact]
    public void WSendsFoxfiresIntoTheEnemies()
    {
        Start();
        ToStage();
        GameManager gm = Gm;
        // At least two foxfire hits of AbilityPower x WRatio within one second.
        Assert.True(DamageDealtBy("send GameManager UseSkill 1", 1) >= 2 * gm.AbilityPower * ExpManager.Instance.WRatio);
        Assert.Equal(gm.MaxHp, gm.currentHp);
        Assert.False(gm.skillButton[1].interactable);
        // a foxfire that hit is used again: the first shot's four seconds do not end the new one
        GameObject foxfire = ObjectPooler.current.GetPooledFoxfire();
        // Placed far above the field so it hits nothing and only runs its timer.
        foxfire.transform.position = new Vector3(0, 100, 0);
        foxfire.SetActive(true);
        // Fired about 1 s earlier, the first shot's 4 s would end within 3 more; 3.2 s crosses
        // that point, so still being active shows the new activation has its own timer.
        Wait(3.2f);
        Assert.True(foxfire.activeSelf);
    }

    [Fact]
    public void EHealsAhriAndRaisesHerShieldForAWhile()
    {
        Start();
        ToStage();
        GameManager gm = Gm;
        // Set below max so the heal can be seen: AbilityPower x E_healRateByAP is added at the
        // cast.
        gm.currentHp = 50;
        Do("send GameManager UseSkill 2");
        Assert.Equal(50 + gm.AbilityPower * ExpManager.Instance.E_healRateByAP, gm.currentHp, 3);
        Assert.True(gm.EShieldGB.activeSelf);
        Wait(ExpManager.Instance.E_durationTime + 0.1f);
        Assert.False(gm.EShieldGB.activeSelf);
    }

    [Fact]
    public void RMakesAhriRushForward()
    {
        Start();
        ToStage();
        GameManager gm = Gm;
        Transform ahri = gm.ahri.transform;
        float x = ahri.position.x;
        Wait(0.3f);
        // Walking speed is measured over 0.3 s first; during R the same span must cover more than
        // twice that distance.
        float walked = ahri.position.x - x;
        Do("send GameManager UseSkill 3");
        Assert.True(gm.isR);
        x = ahri.position.x;
        Wait(0.3f);
        Assert.True(ahri.position.x - x > 2 * walked);
        Wait(1);
        // R is over within a second.
        Assert.False(gm.isR);
    }

    [Fact]
    public void ATouchedPortalOpensIntoASkill()
    {
        Start();
        Data.currentStage = 2; // no portal on stage 1
        ToStage();
        GameManager gm = Gm;
        // A probability of 1 makes the portal spawn at the next check, so one check time plus a
        // second is enough to wait.
        gm.portalSpawnProbability = 1;
        Assert.True(WaitUntil(() => GameObject.Find("Portal(Clone)") != null, gm.portalSpawnCheckTime + 1));
        Do("touch Portal(Clone)");
        Assert.Null(GameObject.Find("Portal(Clone)"));
        // Invincibility or an object from one of the four other skills shows that the portal
        // fired.
        Assert.True(gm.invincible || new[] { "Arrow", "Rainbow", "Bomb", "Rock" }.Any(s => GameObject.Find(s + "(Clone)") != null));
    }

    [Fact]
    public void TheBossFallsAPoroIsRescuedAndTheResultAddsGoldAndExp()
    {
        Start();
        ToStage();
        GameManager gm = Gm;
        // The rescued poro appears after the boss falls and before the result panel opens.
        Assert.True(WaitUntil(() => GameObject.Find("RescuedPoro(Clone)") != null, 150));
        Assert.Equal(4, gm.waveNum);
        Assert.False(gm.resultPanel.activeSelf);
        ToResult();
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(Lang("승리", "胜利", "Victory"), gm.resultTitleText.text);
        ResultCounted();
        Assert.True(gm.sumOfStageGold > 0);
        Assert.Equal(gm.sumOfStageGold, Data.currentGold, 3);
        Assert.Equal(2, Data.ahriLevel); // a new player's first stage gives one level
        // Exp past level 1's need is carried over: for example, 150 stage exp against a need of
        // 100 leaves 50.
        Assert.Equal(gm.sumOfStageExp - ExpManager.Instance.NeedExpAmount(1), Data.currentExp, 3);
    }

    [Fact]
    public void AhriFallsTheEnemiesStopAndTheResultShowsADefeat()
    {
        Start();
        ToStage();
        GameManager gm = Gm;
        // Ten times max hp is enough to kill at once.
        gm.TakeDamage(gm.MaxHp * 10);
        Assert.True(gm.ahriDie);
        Assert.Equal(1, Data.deadCount);
        // Positions of every enemy and of Ahri; after a second, none has moved.
        Dictionary<Transform, float> x = Enemies.Select(e => e.transform).Append(gm.ahri.transform).ToDictionary(t => t, t => t.position.x);
        Wait(1);
        Assert.All(x, p => Assert.Equal(p.Value, p.Key.position.x));
        ToResult();
        Assert.Equal(Lang("패배", "失败", "Defeat"), gm.resultTitleText.text);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void GivingUpEndsTheStageAsADefeatWithoutAdvancing()
    {
        Start();
        // Giving up is done from the option panel, which opens only once the stage tutorial is
        // cleared.
        Data.stageTutorialClear = true;
        ToStage();
        Wait(2);
        GameManager gm = Gm;
        Do("send OptionController OpenOptionPanel");
        Do("send OptionController ClickGiveUpButton");
        Assert.True(gm.resultPanel.activeSelf);
        Assert.Equal(Lang("패배", "失败", "Defeat"), gm.resultTitleText.text);
        Assert.Equal(0f, Time.timeScale);
        BackToFarm();
        // The defeat leaves the stage at 1 and brings time back to 1.
        Assert.Equal(1, Data.currentStage);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ContinueDealsThreeCardsAndTheChosenOneRaisesItsAbility()
    {
        // Seeds the engine's random numbers at boot, so the same hand is dealt on each run.
        Start(1);
        ToStage();
        ToResult();
        ResultCounted();
        GameManager gm = Gm;
        Do("send GameManager ActiveLevelupPanel -1");
        Assert.True(WaitUntil(() => Dealt(gm.normalCards), 5));
        // First shown card with an ability field; card 12 and any index past the table are
        // skipped.
        int card = Shown(gm.normalCards).First(i => i < CardAbility.Length && CardAbility[i] != null);
        float before = (float)Field(ExpManager.Instance, CardAbility[card]);
        Do("send GameManager ActiveLevelupPanel " + card);
        Assert.Equal(1, Data.cardLevel[card]);
        // The ability rises by the card's increaseAmount, compared to 4 decimals because the
        // values are floats.
        Assert.Equal(before + ExpManager.Instance.cardPro[card].increaseAmount, (float)Field(ExpManager.Instance, CardAbility[card]), 4);
        Assert.True(WaitUntil(() => Scene == "farm", 10));
    }

    [Fact]
    public void TheShuffleAdDealsNewCardsOnce()
    {
        Start();
        ToStage();
        ToResult();
        ResultCounted();
        GameManager gm = Gm;
        Do("send GameManager ActiveLevelupPanel -1");
        Assert.True(WaitUntil(() => Dealt(gm.normalCards), 5));
        Assert.True(gm.shuffleButton.activeSelf);
        // ResetCards plays a rewarded ad and deals again; the shuffle button stays hidden for the
        // new hand.
        Do("send GameManager ResetCards");
        Assert.Contains("Ad: rewarded video watched", output.ToString());
        Assert.False(gm.shuffleButton.activeSelf);
        Assert.False(Dealt(gm.normalCards)); // the old cards go
        Assert.True(WaitUntil(() => Dealt(gm.normalCards), 5));
        Assert.False(gm.shuffleButton.activeSelf);
    }

    [Fact]
    public void TheBonusAdAddsTheBonusGold()
    {
        Start();
        ToStage();
        ToResult();
        ResultCounted();
        GameManager gm = Gm;
        Do("send GameManager SeeAdsAndBonus");
        Assert.False(gm.x2Button.activeSelf);
        Assert.True(gm.rewardAnim.activeSelf);
        // adsBonus is private; the total is stage gold x (1 + adsBonus), so 100 gold with an
        // adsBonus of 1 gives 200.
        double gold = gm.sumOfStageGold * (1 + (int)Field(gm, "adsBonus"));
        // The reward counts up over time, so the wait allows 0.001 for double rounding.
        Assert.True(WaitUntil(() => Data.currentGold >= gold - 0.001, 10));
        Assert.False(gm.rewardAnim.activeSelf);
        Assert.Equal(gold, Data.currentGold, 3);
    }

    [Fact]
    public void EverySecondStageEndsWithAFullScreenAd()
    {
        Start();
        // Level 5 means no level-up cards hold up Continue after either stage.
        Data.ahriLevel = 5;
        ToStage();
        BackToFarm();
        // The first stage shows no full-screen ad, and the second one does.
        Assert.DoesNotContain(FullScreenAd, output.ToString());
        ToStage();
        BackToFarm();
        Assert.Contains(FullScreenAd, output.ToString());
    }

    [Fact]
    public void TheBackKeyPausesTheStageInTheOptionsOnceTheTutorialIsDone()
    {
        Start();
        ToStage();
        Wait(2); // the loading panel has gone
        OptionController option = Find<OptionController>("OptionController");
        Do("key escape");
        // Before the stage tutorial is cleared, the back key does nothing and time keeps running.
        Assert.False(option.optionPanel.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Data.stageTutorialClear = true;
        Do("key escape");
        Assert.True(option.optionPanel.activeSelf);
        Assert.True(option.giveupButton.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Do("send OptionController CloseOptionPanel");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TheStageExitPanelPausesThePlayAndCancelResumesIt()
    {
        Start();
        ToStage();
        GameManager gm = Gm;
        // The same call opens and then closes the exit panel, freezing time and then restoring it.
        Do("send GameManager ExitGameControl");
        Assert.True(gm.exitPanel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Do("send GameManager ExitGameControl");
        Assert.False(gm.exitPanel.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TheStagePlaysItsThemesMusic()
    {
        Start();
        Data.currentStage = 10; // theme (10 - 1) / 5 % 5 = 1
        ToStage();
        Assert.True(WaitUntil(() => SoundManager.Instance.BGMSource.clip.name == "stageBGMClip[1]", 5));
    }

    [Fact]
    public void ANewPlayersFirstStageTeachesTheSkillsAndTheBoss()
    {
        Start();
        ToStage();
        StageTutorial tutorial = Gm.stageTutorial;
        Assert.False(Data.stageTutorialClear);
        ToResult();
        // By the end of the first stage all four tutorial parts have been shown, and the flag is
        // then set.
        Assert.True(tutorial.qTutorial.activeSelf && tutorial.wTutorial.activeSelf && tutorial.erTutorial.activeSelf && tutorial.bossTutorial.activeSelf);
        Assert.Contains("Q", tutorial.qTutorialText.text);
        Assert.Contains("W", tutorial.wTutorialText.text);
        Assert.Contains("E", tutorial.erTutorialText.text);
        Assert.Contains("R", tutorial.erTutorialText.text);
        Assert.NotEmpty(tutorial.bossTutorialText.text);
        Assert.True(Data.stageTutorialClear);
    }

    // ------------------------------------------------------------------ rules

    [Fact]
    public void OnlyBasicAttacksCanBeCritical()
    {
        Start();
        ToStage();
        ExpManager.Instance.criticalProbability = 1;
        // With the critical chance at 1, a basic attack always crits: 10 becomes 10 x 2.5 = 25.
        ExpManager.Instance.criticalAdditionalDamage = 0.5f;
        Enemy enemy = Enemies[0];
        double hp = Hp(enemy);
        enemy.TakeDamage(10, true);
        Assert.Equal(hp - 10 * 2.5, Hp(enemy), 3);
        enemy.TakeDamage(10); // a skill's hit
        // The skill hit after it deals exactly 10, never critical, so 35 is lost in all.
        Assert.Equal(hp - 10 * 3.5, Hp(enemy), 3);
    }

    [Fact]
    public void EHalvesTheDamageAhriTakesAndVenshiMakesHerInvincible()
    {
        Start();
        ToStage();
        GameManager gm = Gm;
        // Sets hp to 150 before each hit, so every loss is measured from the same start.
        double Loss() { gm.currentHp = 150; gm.TakeDamage(50); return 150 - gm.currentHp; }
        // A hit of 50 lands somewhere from 35 to 65 less defense; the 0.01 allows for rounding.
        double low = 35 - gm.DefensePower - 0.01, high = 65 - gm.DefensePower + 0.01;
        Assert.InRange(Loss(), low, high);
        Do("send GameManager UseSkill 2");
        // While E is up, the loss is scaled by 1 - E_damageDown.
        Assert.InRange(Loss(), low * (1 - ExpManager.Instance.E_damageDown), high * (1 - ExpManager.Instance.E_damageDown));
        Wait(ExpManager.Instance.E_durationTime + 0.1f);
        Assert.InRange(Loss(), low, high);
        // Portal skill 2 gives invincibility, so nothing is lost until invincibleDurationTime
        // passes.
        gm.SpawnPortalSkill(2);
        Assert.True(gm.portalSkill[2].activeSelf);
        Assert.Equal(0, Loss());
        Wait(gm.invincibleDurationTime + 0.1f);
        Assert.InRange(Loss(), low, high);
    }

    [Fact]
    public void HitsInQuickSuccessionLeaveTheCameraWhereItWas()
    {
        Start();
        ToStage();
        GameManager gm = Gm;
        gm.ahriCollider.enabled = gm.kncokbackCollider.enabled = false; // no enemy strikes in between
        Transform camera = Camera.main.transform;
        Vector3 at = camera.localPosition;
        gm.TakeDamage(1);
        Wait(0.1f);
        gm.TakeDamage(1);
        Wait(1);
        // Two hits 0.1 s apart overlap their shakes; a second later the camera must be back where
        // it started, not left at the position the first shake had reached.
        Assert.Equal(at, camera.localPosition);
    }

    [Fact]
    public void KnockbackResistancePushesAhriLessAndSpiritRushNotAtAll()
    {
        Start();
        ToStage();
        GameManager gm = Gm;
        gm.ahriCollider.enabled = gm.kncokbackCollider.enabled = false; // no enemy strikes in between
        Transform ahri = gm.ahri.transform;
        // Measures 0.3 s of motion after a knockback of the given power; a power of 0 gives the
        // plain walk.
        float Moved(float power) { float x = ahri.position.x; gm.ahriController.Knockback(power); Wait(0.3f); return ahri.position.x - x; }
        float walked = Moved(0);
        // How much less ground is covered under a knockback of 10.
        float pushed = walked - Moved(10);
        ExpManager.Instance.reduceKnockback = 0.5f;
        float resisted = walked - Moved(10);
        Assert.True(pushed > 0.5f);
        // A resistance of 0.5 halves the push.
        Assert.Equal(pushed / 2, resisted, 3);
        Do("send GameManager UseSkill 3");
        float rushed = Moved(0);
        // During R, a knockback of 10 changes nothing.
        Assert.Equal(rushed, Moved(10), 3);
    }

    [Fact]
    public void CardsAtMaxLevelAreNotDealtAndEveryTenthLevelDealsSkins()
    {
        Start();
        int[] open = { 0, 5, 9 };
        // Every card except 0, 5 and 9 is set to its max level, so only those three can be dealt.
        for (int i = 0; i < 25; i++) if (!open.Contains(i)) Data.cardLevel[i] = ExpManager.Instance.cardPro[i].maxLevel;
        Data.ahriLevel = 8; // the stage's exp makes levels 9 and 10
        // Exp 50 short of the needs of levels 8 and 9 together, so the stage's exp brings two
        // level-ups.
        Data.currentExp = ExpManager.Instance.NeedExpAmount(8) + ExpManager.Instance.NeedExpAmount(9) - 50;
        ToStage();
        ToResult();
        ResultCounted();
        GameManager gm = Gm;
        Assert.Equal(10, Data.ahriLevel);
        Do("send GameManager ActiveLevelupPanel -1");
        Assert.True(WaitUntil(() => Dealt(gm.normalCards), 5));
        Assert.Equal(open, Shown(gm.normalCards));
        // Choosing card 0 for the first level-up moves on to the skin cards of the tenth level.
        Do("send GameManager ActiveLevelupPanel 0");
        Assert.True(WaitUntil(() => Dealt(gm.skinCards), 10));
        Assert.Empty(Shown(gm.normalCards));
        Assert.DoesNotContain(0, Shown(gm.skinCards)); // skin 0 is owned
        Assert.False(gm.shuffleButton.activeSelf);
        int[] skins = Shown(gm.skinCards);
        Do("send GameManager ActiveSkinPanel " + skins[0]);
        // Once one skin is chosen, every shown skin card is disabled.
        Assert.All(skins, i => Assert.False(gm.skinCards[i].GetComponent<Button>().interactable)); // one skin a card
    }

    [Fact]
    public void TheFourthWaveBringsTheMinionBossAndEveryFifthStageAChampion()
    {
        string[] Bosses(int stage)
        {
            Start();
            Data.currentStage = stage;
            ToStage();
            ToBossWave();
            // Only enemies marked isBoss, by clone name.
            return Enemies.Where(e => e.isBoss).Select(e => e.name).ToArray();
        }
        Assert.Equal(new[] { "MinionBoss0(Clone)" }, Bosses(2));
        Assert.Equal(new[] { "MinionBoss2(Clone)", "MinionBoss2(Clone)" }, Bosses(11)); // theme 2: two
        Assert.Equal(new[] { "Nasus(Clone)" }, Bosses(5));
        Assert.Equal(new[] { "Karthus(Clone)" }, Bosses(15));
        Wait(0.5f);
        Assert.NotNull(GameObject.Find("SpawnEffect(Clone)")); // Karthus summons minions
        Assert.True(Enemies.Count(e => !e.isBoss) >= 2);
    }

    [Fact]
    public void MiniChampionsJoinOneWaveFromStage26()
    {
        int MiniChampions(int stage)
        {
            Start();
            Data.currentStage = stage;
            ToStage();
            // Counts every enemy seen through the boss wave whose name starts with either mini
            // champion's name.
            return ToBossWave().Count(name => name.StartsWith("MiniGaren") || name.StartsWith("MiniAnnie"));
        }
        Assert.Equal(0, MiniChampions(25));
        // Stage 25 has none, and stage 26 has exactly one.
        Assert.Equal(1, MiniChampions(26));
    }
}
