/*
 * Drives the farm scene through the host's command strings and checks the player's data, the
 * scene's UI and the console output the host writes. Each test begins with Start or with Restart.
 * Restart saves what a setup lambda put into DataManager, then boots again so the farm reads those
 * values as a loaded save. AwayFor moves the saved clock back, so the next boot counts an absence.
 * Commands go through Do as text such as "send Object Method args" or "key escape". Effects
 * outside the game, such as opened links and watched ads, are checked as lines in the captured
 * output.
 */
using System;
using System.Globalization;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// What the farm's and the saves' tests share.
public abstract class FarmPlay : Play
{
    /// <summary>
    /// Looked up again on every read, so a value read after another Start comes from the farm scene
    /// that is active then, not from an earlier boot.
    /// </summary>
    protected static FarmManager Farm => Find<FarmManager>("FarmManager");
    /// <summary>
    /// Gathers every active poro object in the scene, so tests can compare its length with poroNum
    /// to see that the farm spawned one object per owned poro.
    /// </summary>
    protected static PoroController[] Poros => UnityEngine.Object.FindObjectsOfType<PoroController>();

    // A start whose local save holds what setup put in the player's data.
    protected void Restart(Action setup)
    {
        // The first boot creates the DataManager that setup writes into.
        Start();
        setup();
        SaveAndLoad.Instance.SaveData();
        // Booting again loads the save, so start-up code such as poro spawning, offline gold and
        // the tutorial checks reads setup's values as if they had been saved in an earlier
        // session.
        Start();
    }

    // The saved clock, as if the player had left the farm that long ago.
    protected static void AwayFor(TimeSpan time) =>
        ObscuredPrefs.SetString("sysString", DateTime.Now.Subtract(time).ToBinary().ToString());
}

public class FarmTests : FarmPlay
{
    [Fact]
    public void PorosMakeGoldOverTime()
    {
        // Two plain poros are saved before the second boot, so the farm spawns both at start.
        Restart(() => Data.poroNum[0] = 2);
        Assert.Equal(2, Poros.Length);
        double gold = Data.currentGold;
        // Twenty seconds of play is long enough for drops from both poros; gold is read before and
        // compared after, so drops during start-up do not matter.
        Wait(20);
        Assert.True(Data.currentGold > gold);
        Assert.Equal(0, Data.currentGold % 10);    // a plain poro's 10 gold a drop
        // The text uses the "0" format, so a total of 40 shows as "40", with no decimals and no
        // grouping.
        Assert.Equal(Data.currentGold.ToString("0"), Farm.currentGoldText.text);
    }

    [Fact]
    public void SnackStartsTheCoolTimeAndWakesThePorosHappy()
    {
        Restart(() => { Data.poroNum[0] = 2; Data.currentStage = 4; });    // the cookie tutorial burrows them all
        FarmManager farm = Farm;
        // Saving stage 4 makes the start burrow every poro, which gives the snack something to
        // wake.
        Assert.All(Poros, p => Assert.True(p.isBurrow));
        Do("send FarmManager ClickSnackButton");
        // The cool time counts down from snackCoolTime as frames pass, so the range allows up to
        // one second spent between the click and the check.
        Assert.InRange(Data.foodLeftTime, farm.snackCoolTime - 1, farm.snackCoolTime);
        Assert.False(farm.snackButton.interactable);
        // isHappy is private and is read by reflection; up to 6 s of play is allowed for every
        // poro to react.
        Assert.True(WaitUntil(() => Poros.All(p => (bool)Field(p, "isHappy")), 6));
        Assert.All(Poros, p => Assert.False(p.isBurrow));
        // The burrow counter drops back to zero together with the poros.
        Assert.Equal(0, Data.burrowedPoroNum);
    }

    [Fact]
    public void SnackCoolTimeRunsDownAlsoWhileAwayThenFreesTheButton()
    {
        Start();
        Do("send FarmManager ClickSnackButton");
        Wait(3);
        // The 3600 s cool time minus 3 s of play is about 3597, and the timer text shows minutes
        // and seconds as 59:5x.
        Assert.InRange(Data.foodLeftTime, 3596, 3598);
        Assert.StartsWith("59:5", Farm.snackTimerText.text);
        // Shortened to 10 minutes so that an 8-minute absence leaves about 600 - 480 = 120 s; the
        // range allows up to 5 s spent by the reboot.
        Data.foodLeftTime = 600;
        // Exit saves, so the next boot loads the shortened time along with the clock that AwayFor
        // rewinds.
        Do("send FarmManager Exit");
        AwayFor(TimeSpan.FromMinutes(8));
        Start();
        Assert.InRange(Data.foodLeftTime, 115, 120);
        Assert.False(Farm.snackButton.interactable);
        // With 2 s left and 3 s of play, the count stops at exactly 0 instead of going negative;
        // the button is then freed and the timer text hidden.
        Data.foodLeftTime = 2;
        Wait(3);
        Assert.Equal(0f, Data.foodLeftTime);
        Assert.True(Farm.snackButton.interactable);
        Assert.False(Farm.snackTimerText.enabled);
    }

    [Fact]
    public void ShopUpgradeRaisesTheLevelTakesTheGoldAndRaisesThePrice()
    {
        Start();
        // Set after Start so that start-up leaves it alone; item 0 is still at level 0 and costs
        // the price read below.
        Data.currentGold = 1000;
        ShopManager shop = Find<ShopManager>("ShopManager");
        double price = shop.shopPro[0].currentPrice;
        Do("send FarmManager OpenShop");
        Do("send ShopManager UpgradeItem 0");
        Assert.Equal(1, Data.itemLevel[0]);
        // The gold text checked below is 900, so item 0's level-0 price is 100, which fits the
        // next test's formula: 100 x 1.057^0 + 0 x 50.
        Assert.Equal(1000 - price, Data.currentGold);
        Assert.True(shop.shopPro[0].currentPrice > price);
        Assert.Equal("Lv. 1", shop.shopList[0].shopLevelText.text);
        // The price text uses the #,##0 format, with thousands grouped and no decimals.
        Assert.Equal(shop.shopPro[0].currentPrice.ToString("#,##0"), shop.shopList[0].priceText.text);
        Assert.Equal("900", Farm.currentGoldText.text);
    }

    [Fact]
    public void ShopRefusesWithoutGoldAndSlowsItsPriceRisePastLevels150And200()
    {
        // Levels set through the save so the shop prices them at start: 150 and 200 are the last
        // levels of the first two weights, and 151 and 201 the first levels past them.
        Restart(() => { Data.itemLevel[0] = 150; Data.itemLevel[1] = 151; Data.itemLevel[2] = 200; Data.itemLevel[3] = 201; });
        ShopManager shop = Find<ShopManager>("ShopManager");
        // 1000 gold is far below the level-150 price, so the upgrade is refused and neither the
        // level nor the gold changes.
        Data.currentGold = 1000;
        Do("send FarmManager OpenShop");
        Do("send ShopManager UpgradeItem 0");
        Assert.Equal(150, Data.itemLevel[0]);
        Assert.Equal(1000, Data.currentGold);
        // basicPrice 100 x weight + level x basicPrice x 0.5; weight 1.057 to level 150, then 1.03 to 200, then 1.01
        double top = Math.Pow(1.057, 150), second = top * Math.Pow(1.03, 50);
        // For example, level 151 weighs 1.057^150 x 1.03, so its expected price is 100 x that +
        // 151 x 50.
        double[] weight = { top, top * 1.03, second, second * 1.01 };
        for (int i = 0; i < 4; i++)
        {
            // Parsed with the current culture's grouping so that the #,##0 format is undone.
            double shown = double.Parse(shop.shopList[i].priceText.text, NumberStyles.Number, CultureInfo.CurrentCulture);
            // Compared as a ratio to 4 decimals, because the text is rounded to whole gold while
            // the expected value is an unrounded double.
            Assert.Equal(1, shown / (100 * weight[i] + Data.itemLevel[i] * 50), 4);
        }
    }

    [Fact]
    public void TreeHouseShowsItemAndSkinStatsAndTheWornSkin()
    {
        Start();
        StorageManager storage = Find<StorageManager>("StorageManager");
        // Refreshes the storage panel; on a fresh save skin 0 is the one worn.
        Do("send StorageManager ResetStorageInfo");
        Assert.True(storage.skinCardList[0].wearImage.activeSelf);
        Data.currentGold = 1000;
        Do("send ShopManager UpgradeItem 0");       // attack +2
        Do("send ShopManager UpgradeItem 2");       // health +10
        Do("send StorageManager WearSkin 2");       // an ability power skin, +10 %
        Do("send StorageManager ResetStorageInfo");
        // Attack 12 and health 110 after one level each of items 0 and 2 imply bases of 10 and
        // 100; ability power 11 is a base of 10 raised by the skin's 10 %.
        Assert.Equal(new[] { "12", "11", "110", "0" }, new[] { storage.adText.text, storage.apText.text, storage.hpText.text, storage.dpText.text });
        Assert.True(storage.skinCardList[2].wearImage.activeSelf);
        Assert.False(storage.skinCardList[0].wearImage.activeSelf);
    }

    [Fact]
    public void WornSkinIsTheAhriOfTheStage()
    {
        Start();
        Do("send StorageManager WearSkin 3");
        Assert.Equal(3, Data.currentSkinNum);
        ToStage();
        // The stage builds the worn skin's prefab under the object named Ahri, so only the clone
        // with the worn number exists.
        GameObject skin = GameObject.Find("AhriSkin3(Clone)");
        Assert.NotNull(skin);
        Assert.Equal("Ahri", skin.transform.parent.name);
        Assert.Null(GameObject.Find("AhriSkin0(Clone)"));
    }

    [Fact]
    public void FirerootGivesOneBonusPoroWhenTheAppIsInstalled()
    {
        // The host reads installed apps from this variable; the Play constructor resets it to
        // empty before every test.
        Environment.SetEnvironmentVariable("AHRI_INSTALLED_APPS", "com.Quatavia.SlimeEvolution");
        Start();
        Do("send FarmManager OpenFireroot");
        Do("send FirerootManager ClickInhouseButton 2");
        // Clicking a second time gives no second bonus: poroNum[1] stays 1 and one poro appears.
        Do("send FirerootManager ClickInhouseButton 2");
        Assert.True(Data.getBonusSlime);
        Assert.Equal(1, Data.poroNum[1]);
        Assert.Single(Poros);
        Assert.False(Find<FirerootManager>("FirerootManager").firerootList[2].button.activeSelf);
        // With the app present, the click opens no link.
        Assert.DoesNotContain("OpenURL", output.ToString());
    }

    [Fact]
    public void FirerootOpensTheStorePageWithoutTheApp()
    {
        Start();
        Do("send FarmManager OpenFireroot");
        // Without the app, the click opens its store page and gives neither the flag nor a poro.
        Do("send FirerootManager ClickInhouseButton 2");
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.Quatavia.SlimeEvolution", output.ToString());
        Assert.False(Data.getBonusSlime);
        Assert.Equal(0, Data.poroNum[1]);
        Assert.Empty(Poros);
    }

    static void OnlyEnabled(FarmTutorial t, Button on)
    {
        // Of the four farm buttons, only the one passed as on may be enabled; b == on compares
        // references.
        Assert.All(new[] { t.riftButton, t.storageButton, t.shopButton, t.firerootButton }, b => Assert.Equal(b == on, b.enabled));
    }

    [Fact]
    public void FarmTutorialLeadsThroughStorageShopAndFireroot()
    {
        // With the stage tutorial cleared, the farm tutorial starts at boot with its storage step.
        Restart(() => Data.stageTutorialClear = true);
        FarmTutorial t = Find<FarmTutorial>("FarmTutorial");
        Assert.True(t.storageTutorial.activeSelf);
        OnlyEnabled(t, t.storageButton);
        Do("send FarmTutorial OpenStorageInTutorial");
        Do("send FarmTutorial CloseStorageInTutorial");
        Assert.True(t.shopTutorial.activeSelf);
        OnlyEnabled(t, t.shopButton);
        Do("send FarmTutorial OpenShopInTutorial");
        Do("send FarmTutorial CloseShopInTutorial");
        Assert.True(t.firerootTutorial.activeSelf);
        OnlyEnabled(t, t.firerootButton);
        Do("send FarmTutorial OpenFirerootInTutorial");
        Do("send FarmTutorial CloseFirerootInTutorial");
        // Closing the last step marks the farm tutorial cleared and enables all four buttons
        // again.
        Assert.True(Data.farmTutorialClear);
        Assert.All(new[] { t.riftButton, t.storageButton, t.shopButton, t.firerootButton }, b => Assert.True(b.enabled));
    }

    [Fact]
    public void RateUsShowsOnceFromStage12AndOpensTheStorePage()
    {
        // Stage 11 is one below the threshold, so the panel stays shut.
        Restart(() => Data.currentStage = 11);
        Assert.False(Farm.rateUsGB.activeSelf);
        Data.currentStage = 12;
        SaveAndLoad.Instance.SaveData();
        // Saving stage 12 and booting again makes the next start show the panel.
        Start();
        Assert.True(Farm.rateUsGB.activeSelf);
        // Yes opens the store page and Exit saves; after the third boot the panel stays shut, so
        // it is shown once only.
        Do("send FarmManager YesRateUs");
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.FenbeRo.AhriFarm", output.ToString());
        Do("send FarmManager Exit");
        Start();
        Assert.False(Farm.rateUsGB.activeSelf);
    }

    [Fact]
    public void BackKeyOpensAndClosesTheExitPanel()
    {
        Start();
        // The back key is sent as a key command: the first press opens the exit panel and the
        // second closes it.
        Do("key escape");
        Assert.True(Farm.exitPanel.activeSelf);
        Do("key escape");
        Assert.False(Farm.exitPanel.activeSelf);
    }

    [Fact]
    public void SnackAdReadiesTheSnackAndStartsTheAdCoolTime()
    {
        Start();
        // The snack is clicked first so that it is cooling; the rewarded ad in Fireroot slot 0
        // then clears the snack's cool time.
        Do("send FarmManager ClickSnackButton");
        Do("send FarmManager OpenFireroot");
        Do("send FirerootManager ClickInhouseButton 0");
        Assert.Contains("Ad: rewarded video watched", output.ToString());
        Assert.Equal(0f, Data.foodLeftTime);
        float cool = AdsManager.Instance.foodAdsCoolTime;
        // The ad's own cool time starts from foodAdsCoolTime; the range allows up to a second
        // already spent.
        Assert.InRange(Data.foodAdsLeftTime, cool - 1, cool);
        Wait(1.1f);
        Assert.True(Farm.snackButton.interactable);
        // The ad's button stays disabled while its cool time runs, while the snack button is
        // usable again.
        Assert.False(Find<FirerootManager>("FirerootManager").feedAdsButton.interactable);
    }

    [Fact]
    public void OptionSoundTogglesSilenceMusicAndEffects()
    {
        Start();
        OptionController option = Find<OptionController>("OptionController");
        Do("send OptionController OpenOptionPanel");
        Assert.False(option.optionPanel.activeSelf);    // locked until the stage tutorial is cleared
        Data.stageTutorialClear = true;
        Do("send OptionController OpenOptionPanel");
        Assert.True(option.optionPanel.activeSelf);
        Do("send OptionController ChangeSoundState true");
        // After the true and then false toggles, both flags are set and both audio sources are
        // silent.
        Do("send OptionController ChangeSoundState false");
        Assert.True(Data.bgmOff && Data.sfxOff);
        Assert.Equal(0f, SoundManager.Instance.BGMSource.volume);
        Assert.Equal(0f, SoundManager.Instance.SFXSource.volume);
        Assert.Same(option.offSprite, option.bgmImage.sprite);
        // A single true toggle brings the music back to full volume and the on sprite.
        Do("send OptionController ChangeSoundState true");
        Assert.False(Data.bgmOff);
        Assert.Equal(1f, SoundManager.Instance.BGMSource.volume);
        Assert.Same(option.onSprite, option.bgmImage.sprite);
    }

    [Fact]
    public void RankPostsTheStageUnlessItLooksForgedAndTheLinksOpenTheStudioPages()
    {
        // Stage 120 reached after 20000 s of play passes the check, so the score is posted.
        Restart(() => { Data.currentStage = 120; Data.sumOfPlayTime = 20000; });
        Do("send OptionController ClickRankButton");
        Assert.Contains("Leaderboard LEADERBOARD_ID_PLACEHOLDER: 120", output.ToString());
        Restart(() => { Data.currentStage = 121; Data.sumOfPlayTime = 100; });    // over stage 100 in under 3 hours
        Do("send OptionController ClickRankButton");
        // Checked by the ": 121" suffix that a posted score line would carry after the leaderboard
        // id.
        Assert.DoesNotContain(": 121", output.ToString());
        Do("send OptionController ClickFacebookButton true");
        // The two arguments open the two pages; the checks do not tie an argument to a particular
        // page.
        Do("send OptionController ClickFacebookButton false");
        Assert.Contains("OpenURL: https://social.example/developer-page", output.ToString());
        Assert.Contains("OpenURL: https://social.example/studio-page", output.ToString());
    }

    [Fact]
    public void HelpPagesWrapAroundBothWays()
    {
        Start();
        OptionController option = Find<OptionController>("OptionController");
        Do("send OptionController OpenHelpPanel");
        Assert.True(option.helpPanel.activeSelf);
        Do("send OptionController ChangeHelpPage false");
        // Going back from the first page wraps to the last, 6; helpPageNum is private and read by
        // reflection.
        Assert.Equal(6, (int)Field(option, "helpPageNum"));
        Assert.Same(option.helpSprite[6], option.helpImage.sprite);
        // Going forward from page 6 wraps to 0.
        Do("send OptionController ChangeHelpPage true");
        Assert.Equal(0, (int)Field(option, "helpPageNum"));
        Assert.Same(option.helpSprite[0], option.helpImage.sprite);
    }

    [Fact]
    public void FarmPlaysAFarmTune()
    {
        Start();
        AudioSource bgm = SoundManager.Instance.BGMSource;
        // Any one of the farm clips may play; the clip's name and isPlaying show it was started on
        // the farm.
        Assert.Contains(bgm.clip, SoundManager.Instance.farmBGMClip);
        Assert.StartsWith("farmBGMClip[", bgm.clip.name);
        Assert.True(bgm.isPlaying);
    }
}
