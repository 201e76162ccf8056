/*
 * Checks that the player's data survives the local save, the save string, Exit and the cloud, and
 * how the farm counts gold earned while away. Values are written into DataManager after one Start,
 * saved, and read back after the next Start loads them. AwayFor moves the saved clock back to fake
 * an absence. The offline tests trace the farm's sum: a plain poro's 10 gold per 5 s drop, over an
 * absence capped at 1.5 h and divided by a 10 s burrow check, with burrowed poros adding nothing.
 */
using System;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class SaveTests : FarmPlay
{
    [Fact]
    public void SavedDataIsLoadedOnTheNextStart()
    {
        Start();
        // Covers an int, a double and a float, so each kind of field is shown to survive the save.
        Data.currentStage = 7; Data.currentGold = 1234.5; Data.ahriLevel = 9; Data.foodAdsLeftTime = 99.5f;
        // Array slots near the end of their arrays and flags, so whole arrays are saved and not
        // only their first entries.
        Data.itemLevel[5] = 3; Data.cardLevel[39] = 4; Data.possessSkin[11] = true; Data.getBonusLab = true;
        SaveAndLoad.Instance.SaveData();
        Start();
        Assert.Equal(7, Data.currentStage);
        Assert.Equal(1234.5, Data.currentGold);
        Assert.Equal(9, Data.ahriLevel);
        Assert.InRange(Data.foodAdsLeftTime, 95, 99.5f);    // less the time since
        Assert.Equal(3, Data.itemLevel[5]);
        Assert.Equal(4, Data.cardLevel[39]);
        Assert.True(Data.possessSkin[11] && Data.getBonusLab);
    }

    [Fact]
    public void SaveStringRoundTrip()
    {
        Start();
        Data.currentStage = 9; Data.currentExp = 55.5; Data.foodLeftTime = 12.5f; Data.rateUs = true;
        Data.poroNum[4] = 2; Data.itemLevel[5] = 6; Data.cardLevel[39] = 3; Data.possessSkin[11] = true; Data.deadCount = 4; Data.getBonusLab = true;
        // The data as one string; the next Start begins fresh at stage 1, so any change made by
        // the load is visible.
        string saved = SaveAndLoad.Instance.GetSaveString();
        Start();
        Assert.Equal(1, Data.currentStage);
        SaveAndLoad.Instance.LoadFromString(saved);
        Assert.False(SaveAndLoad.errorOccur);
        // Serialising again gives the identical string, so every field round-trips, not only the
        // ones checked below.
        Assert.Equal(saved, SaveAndLoad.Instance.GetSaveString());
        Assert.Equal(9, Data.currentStage);
        Assert.Equal(2, Data.poroNum[4]);
        Assert.Equal(3, Data.cardLevel[39]);
        Assert.True(Data.possessSkin[11] && Data.getBonusLab);
        Assert.Equal(4, Data.deadCount);
    }

    [Fact]
    public void BrokenSaveStringSetsErrorOccur()
    {
        Start();
        string good = SaveAndLoad.Instance.GetSaveString();
        // If the string ends with '%', searching back from the second-last character skips that
        // final one, so cut ends at the '%' before it and the last field is gone.
        string cut = good.Substring(0, good.LastIndexOf('%', good.Length - 2) + 1);     // the last field gone
        // An empty string, a stray leading character and a missing last field must each set
        // errorOccur.
        foreach (string bad in new[] { "", "x" + good, cut })
        {
            // The flag is static, so it is cleared before each try and an earlier failure cannot
            // pass the check.
            SaveAndLoad.errorOccur = false;
            SaveAndLoad.Instance.LoadFromString(bad);
            Assert.True(SaveAndLoad.errorOccur, "'" + bad + "'");
        }
        SaveAndLoad.errorOccur = false;
        SaveAndLoad.Instance.LoadFromString(good);
        Assert.False(SaveAndLoad.errorOccur);
    }

    [Fact]
    public void ExitSavesAndQuits()
    {
        Start();
        Data.currentStage = 3; Data.currentGold = 500; Data.itemLevel[1] = 2;
        Do("send FarmManager Exit");
        // Exit requests the quit after saving; the next Start shows what it wrote.
        Assert.True(EngineHost.QuitRequested);
        Start();
        Assert.Equal(3, Data.currentStage);
        Assert.Equal(500, Data.currentGold);
        Assert.Equal(2, Data.itemLevel[1]);
    }

    [Fact]
    public void OfflineGoldOnStartIsShownThenCollected()
    {
        // Two poros and a 20-minute absence are saved before the boot that counts the offline
        // gold.
        Restart(() => { Data.poroNum[0] = 2; AwayFor(TimeSpan.FromMinutes(20)); });
        FarmManager farm = Farm;
        double sum = farm.sumOfPoroGold;
        Assert.True(sum > 0);
        Assert.True(farm.initPoroGoldPanel.activeSelf);
        // The start-up popup shows the offline sum in the #,##0 format.
        Assert.Equal(sum.ToString("#,##0"), farm.initPoroGoldText.text);
        double gold = Data.currentGold;
        Assert.InRange(gold, 0, 20);                // only the two poros' first drops since the start
        // Collected without an ad, the sum is added once.
        Do("send FarmManager GetPoroGold false");
        Assert.Equal(gold + sum, Data.currentGold);
    }

    [Fact]
    public void CollectingOfflineGoldWithAnAdDoublesIt()
    {
        Restart(() => { Data.poroNum[0] = 2; AwayFor(TimeSpan.FromHours(2)); });
        double sum = Farm.sumOfPoroGold;
        Assert.True(sum > 0);
        Do("send FarmManager GetPoroGold true");
        Assert.Contains("Ad: rewarded video watched", output.ToString());
        // Collected with the ad, the offline sum is added twice.
        Assert.Equal(2 * sum, Data.currentGold);
    }

    [Fact]
    public void OfflineGoldOnResumeCountsEachPoroOnce()
    {
        Restart(() => Data.poroNum[0] = 2);
        Wait(8);                                    // the farm saves on pause only after 10 s of play
        Do("pause");
        AwayFor(TimeSpan.FromHours(2));
        // Poros already burrowed before the pause earn nothing, so only the awake ones count.
        int awake = 2 - Data.burrowedPoroNum;
        double gold = Data.currentGold;
        Do("resume");
        // With both poros awake: 2 gold/s x 2 x 5400 s / 10 = 2160.
        double sum = 10.0 / 5 * awake * 3600 * 1.5 / 10;      // poro gold / drop time x awake poros x 1.5 h / burrow check
        Assert.Equal(sum, Farm.sumOfPoroGold, 6);
        Assert.InRange(Data.currentGold - gold, sum, sum + 20);    // and a drop or two of the frame
        // After the long absence, both poros are burrowed.
        Assert.Equal(2, Data.burrowedPoroNum);
    }

    [Fact]
    public void OfflineGoldLongAbsenceBurrowsAllShortOneCountsChecks()
    {
        Restart(() => { Data.poroNum[0] = 3; AwayFor(TimeSpan.FromHours(2)); });
        // Three awake poros over the capped 1.5 h: 2 x 3 x 5400 / 10 = 3240, and all three burrow.
        Assert.Equal(10.0 / 5 * 3 * 3600 * 1.5 / 10, Farm.sumOfPoroGold, 6);
        Assert.Equal(3, Data.burrowedPoroNum);
        Assert.All(Poros, p => Assert.True(p.isBurrow));
        // The counter is cleared and saved so the short absence starts with no poro counted as
        // burrowed.
        Data.burrowedPoroNum = 0;
        SaveAndLoad.Instance.SaveData();
        AwayFor(TimeSpan.FromMinutes(5));
        Start();
        double sum = Farm.sumOfPoroGold;
        Assert.InRange(sum, 2, 2 * 3 * 30);        // 2 gold a check, at most 30 checks of 10 s for each of 3 poros
        Assert.Equal(0, sum % 2);
        // The poros that burrowed during the short absence appear burrowed, matching the counter.
        Assert.Equal(Data.burrowedPoroNum, Poros.Count(p => p.isBurrow));
    }

    [Fact]
    public void OfflineGoldLongAbsenceNeverNegativeWhenMoreBurrowedThanPoros()
    {
        // Six burrowed against three owned would make the awake count negative; the sum is held at
        // 0, and collecting it adds nothing.
        Restart(() => { Data.poroNum[0] = 3; Data.burrowedPoroNum = 6; AwayFor(TimeSpan.FromHours(2)); });
        Assert.Equal(0, Farm.sumOfPoroGold);
        Assert.Equal("0", Farm.initPoroGoldText.text);
        double gold = Data.currentGold;
        Do("send FarmManager GetPoroGold false");
        Assert.Equal(gold, Data.currentGold);
    }

    [Fact]
    public void CloudSaveComesBackToAnEmptyDeviceAndTheGameQuits()
    {
        Start();
        Data.currentStage = 8; Data.currentGold = 777; Data.cardLevel[5] = 2;
        // SaveCloud writes into the temporary cloud folder; deleting the prefs file then leaves
        // the device with no local save.
        Do("send GPGSManager SaveCloud");
        File.Delete(EngineHost.PrefsPath);
        Start();
        Wait(3);
        Assert.Equal(8, Data.currentStage);
        Assert.Equal(777, Data.currentGold);
        Assert.Equal(2, Data.cardLevel[5]);
        // After restoring from the cloud, the game requests a quit.
        Assert.True(EngineHost.QuitRequested);
        // The restored stage is also back in the local prefs under key "0".
        Assert.Equal(8, ObscuredPrefs.GetInt("0"));
    }
}
