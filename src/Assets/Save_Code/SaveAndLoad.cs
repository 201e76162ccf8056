/*
 * Keeps game progress in ObscuredPrefs in two forms: one key per field, and a single '%'-separated
 * string that serves as the fallback. A persistent singleton loads once per process on its first
 * Awake, and saves on exit and when the app is paused in the "farm" scene. It also stamps the time
 * in the farm scene; on resume it computes offline gold through FarmManager and adds it.
 * CalculateDifferenceTime measures the time since the last stamp. GetSaveString and LoadFromString
 * must keep the same field order.
 */
using UnityEngine;
using System;
using System.Globalization;
using CodeStage.AntiCheat.ObscuredTypes;

public class SaveAndLoad : MonoBehaviour
{
    #region variables

    /// <summary>
    /// Read by ShopManager: 1 selects Korean text, 2 Chinese text with Arial, anything else
    /// English.
    /// </summary>
    public static int languageNum; // 0 : 영어 1 : 한국어 2 : 중문번체

    /// <summary>
    /// Static, so it survives scene reloads and new instances; loading and language setup happen
    /// once per process.
    /// </summary>
    private static bool isNotFirst;
    private static SaveAndLoad instance;
    public static SaveAndLoad Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        // The first instance persists across scenes. Later copies are destroyed, and because
        // isNotFirst is already set they do not reload.
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else
        {
            DestroyObject(gameObject);
        }

        if (!isNotFirst)
        {
            // Writes straight into DataManager.Instance, so DataManager must already be available
            // when this first Awake runs.
            LoadData();
            SetLanguage();

            isNotFirst = true;
        }

    }


    /// <summary>
    /// Set by LoadFromString on an empty or unparsable string; nothing in this class clears it.
    /// </summary>
    public static bool errorOccur;

    #endregion

    /// <summary>
    /// Sets the static languageNum from Application.systemLanguage; it runs only on the first
    /// Awake, after loading.
    /// </summary>
    private void SetLanguage()
    {
        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            languageNum = 2;
        }
        else if(Application.systemLanguage == SystemLanguage.ChineseTraditional || 
            Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            languageNum = 2;
        }
        else
        {
            languageNum = 2;
        }
    }

    public void ExitGame()
    {
        // In the farm scene the time stamp is written before the data, so offline time is measured
        // from this exit.
        if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "farm")
        {
            SaveTimeData();
        }    
        
            SaveData();

        Application.Quit();
    }

    #region Calculate Time From First
    #region pausestatus
    DateTime currentDate;
    TimeSpan difference;
    /// <summary>
    /// Makes the first resume notification only clear the flag, so offline catch-up runs from the
    /// second resume on.
    /// </summary>
    bool isFirst = true;

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus == true)
        {
            // Pauses within the first 10 seconds of play time, or outside "farm", save nothing.
            if (Time.time > 10f)
            {
                if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "farm")
                {
                    SaveData();
                    SaveTimeData();
                }    
            }
        }
        else
        {
            if (!isFirst && Time.time > 10f)
            {
                if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "farm")
                {
                    FarmManager farmManager = GameObject.Find("FarmManager").GetComponent<FarmManager>();

                    GameObject.Find("FirerootManager").GetComponent<FirerootManager>().InitReduceTimerForFeed();

                    // Cleared first so that only the gold the following calls put into it is added
                    // to currentGold.
                    farmManager.sumOfPoroGold = 0;

                    farmManager.InitReduceTimerForShootFood();

                    farmManager.CalculateAllPoroNumber();

                    farmManager.InitGetPoroGold();

                    DataManager.Instance.currentGold += farmManager.sumOfPoroGold;

                    farmManager.ResetText();

                    // Restamps the time so later difference calculations start from this resume,
                    // not from the earlier pause.
                    SaveTimeData();
                }
            }
            isFirst = false;
        }
    }
    #endregion

    /// <summary>
    /// Returns the seconds between the stored stamp and UnbiasedTime now, or 0 when no stamp
    /// exists. A stamp taken 90 seconds ago gives 90.
    /// </summary>
    public float CalculateDifferenceTime()
    {
        if (ObscuredPrefs.HasKey("sysString"))
        {
            currentDate = UnbiasedTime.Instance.Now();

            long tempOld = Convert.ToInt64(ObscuredPrefs.GetString("sysString"));
            DateTime oldDate = System.DateTime.FromBinary(tempOld);

            difference = currentDate.Subtract(oldDate);

            // A stamp later than now, e.g. after a clock change, gives 0 instead of a negative
            // value.
            return Mathf.Max((float)difference.TotalSeconds, 0f);
        }

        return 0f;
    }

    public void SaveTimeData()
    {
        // DateTime.ToBinary is stored as a decimal string; CalculateDifferenceTime reverses it
        // with Convert.ToInt64 and FromBinary.
        ObscuredPrefs.SetString("sysString", UnbiasedTime.Instance.Now().ToBinary().ToString());
    }
    #endregion



    #region 문자열 저장/불러오기
    public void SaveDataByString()
    {
        // Stores the whole state as one string, which LoadData uses when the per-key data is
        // absent or fails to load.
        ObscuredPrefs.SetString("SaveString", GetSaveString());
    }
    public void LoadDataByString()
    {
        LoadFromString(ObscuredPrefs.GetString("SaveString"));
    }
    #endregion

    #region 저장하기
    /// <summary>
    /// Each scalar goes under a numeric string key that LoadData reads back with the same key and
    /// type, so keys and types must stay paired across both methods.
    /// </summary>
    public void SaveData()
    {
        ObscuredPrefs.SetInt("0", DataManager.Instance.currentStage);
        ObscuredPrefs.SetDouble("1", DataManager.Instance.currentGold);
        ObscuredPrefs.SetDouble("2", DataManager.Instance.currentExp);
        ObscuredPrefs.SetInt("3", DataManager.Instance.ahriLevel);
        ObscuredPrefs.SetBool("4", DataManager.Instance.getBonusAhri);
        ObscuredPrefs.SetBool("5", DataManager.Instance.getBonusSlime);
        ObscuredPrefs.SetBool("6", DataManager.Instance.getBonusCookie);
        ObscuredPrefs.SetBool("7", DataManager.Instance.getBonusFishing);

        ObscuredPrefs.SetFloat("8", DataManager.Instance.foodLeftTime);
        ObscuredPrefs.SetFloat("9", DataManager.Instance.foodAdsLeftTime);

        ObscuredPrefs.SetInt("10", DataManager.Instance.currentSkinNum);

        ObscuredPrefs.SetInt("11", DataManager.Instance.burrowedPoroNum);
        ObscuredPrefs.SetBool("12", DataManager.Instance.bgmOff);
        ObscuredPrefs.SetBool("13", DataManager.Instance.sfxOff);
        ObscuredPrefs.SetBool("14", DataManager.Instance.farmTutorialClear);
        ObscuredPrefs.SetBool("15", DataManager.Instance.stageTutorialClear);
        ObscuredPrefs.SetBool("16", DataManager.Instance.poroTutorialClear);
        ObscuredPrefs.SetBool("17", DataManager.Instance.poroCookieTutorialClear);
        ObscuredPrefs.SetBool("18", DataManager.Instance.skinTutorialClear);

        ObscuredPrefs.SetBool("19", DataManager.Instance.rateUs);

        ObscuredPrefs.SetFloat("20", DataManager.Instance.sumOfPlayTime);

        for (int i = 0; i < DataManager.Instance.poroNum.Length; i++)
        {
            // Array keys are the index followed by the name, e.g. "0poroNum", "1poroNum".
            ObscuredPrefs.SetInt(i + "poroNum", DataManager.Instance.poroNum[i]);
        }

        for (int i = 0; i < DataManager.Instance.itemLevel.Length; i++)
        {
            ObscuredPrefs.SetInt(i + "itemLevel", DataManager.Instance.itemLevel[i]);
        }

        for (int i = 0; i < DataManager.Instance.cardLevel.Length; i++)
        {
            ObscuredPrefs.SetInt(i + "cardLevel", DataManager.Instance.cardLevel[i]);
        }

        for (int i = 0; i < DataManager.Instance.possessSkin.Length; i++)
        {
            ObscuredPrefs.SetBool(i + "possessSkin", DataManager.Instance.possessSkin[i]);
        }
        ObscuredPrefs.SetInt("21", DataManager.Instance.deadCount);

        ObscuredPrefs.SetBool("22", DataManager.Instance.getBonusLab);

        // Also writes the combined string, so both forms hold the same state after every save.
        SaveDataByString();
    }
    #endregion

    #region 불러오기
    public void LoadData()
    {
        try
        {
            // If key "0" reads back as an empty string, the per-key load is skipped and the
            // combined string is loaded instead.
            if (ObscuredPrefs.GetString("0") == string.Empty)
            {
                LoadDataByString();
                return;
            }

            DataManager.Instance.currentStage = ObscuredPrefs.GetInt("0");
            DataManager.Instance.currentGold = ObscuredPrefs.GetDouble("1");
            DataManager.Instance.currentExp = ObscuredPrefs.GetDouble("2");
            DataManager.Instance.ahriLevel = ObscuredPrefs.GetInt("3");
            DataManager.Instance.getBonusAhri = ObscuredPrefs.GetBool("4");
            DataManager.Instance.getBonusSlime = ObscuredPrefs.GetBool("5");
            DataManager.Instance.getBonusCookie = ObscuredPrefs.GetBool("6");
            DataManager.Instance.getBonusFishing = ObscuredPrefs.GetBool("7");
            DataManager.Instance.foodLeftTime = ObscuredPrefs.GetFloat("8");
            DataManager.Instance.foodAdsLeftTime = ObscuredPrefs.GetFloat("9");
            DataManager.Instance.currentSkinNum = ObscuredPrefs.GetInt("10");
            DataManager.Instance.burrowedPoroNum = ObscuredPrefs.GetInt("11");
            DataManager.Instance.bgmOff = ObscuredPrefs.GetBool("12");
            DataManager.Instance.sfxOff = ObscuredPrefs.GetBool("13");
            DataManager.Instance.farmTutorialClear = ObscuredPrefs.GetBool("14");
            DataManager.Instance.stageTutorialClear = ObscuredPrefs.GetBool("15");
            DataManager.Instance.poroTutorialClear = ObscuredPrefs.GetBool("16");
            DataManager.Instance.poroCookieTutorialClear = ObscuredPrefs.GetBool("17");
            DataManager.Instance.skinTutorialClear = ObscuredPrefs.GetBool("18");
            DataManager.Instance.rateUs = ObscuredPrefs.GetBool("19");
            DataManager.Instance.sumOfPlayTime = ObscuredPrefs.GetFloat("20");

            for (int i = 0; i < DataManager.Instance.poroNum.Length; i++)
            {
                DataManager.Instance.poroNum[i] = ObscuredPrefs.GetInt(i + "poroNum");
            }
            for (int i = 0; i < DataManager.Instance.itemLevel.Length; i++)
            {
                DataManager.Instance.itemLevel[i] = ObscuredPrefs.GetInt(i + "itemLevel");
            }

            for (int i = 0; i < DataManager.Instance.cardLevel.Length; i++)
            {
                DataManager.Instance.cardLevel[i] = ObscuredPrefs.GetInt(i + "cardLevel");
            }

            for (int i = 0; i < DataManager.Instance.possessSkin.Length; i++)
            {
                DataManager.Instance.possessSkin[i] = ObscuredPrefs.GetBool(i + "possessSkin");
            }
            DataManager.Instance.deadCount = ObscuredPrefs.GetInt("21");

            DataManager.Instance.getBonusLab = ObscuredPrefs.GetBool("22");
        }
        catch (Exception e)
        {
            // Any exception falls back to the combined string. Fields assigned before the failure
            // keep their per-key values unless the string load overwrites them.
            Debug.Log(e.Message);
            LoadDataByString();
        }
    }
    #endregion

    /// <summary>
    /// Parses the format from GetSaveString by fixed token positions. An empty string sets
    /// errorOccur and changes nothing.
    /// </summary>
    public void LoadFromString(string savedData)
    {
        if (savedData == string.Empty)
        {
            errorOccur = true;
            Debug.Log("load error");
            return;
        }

        try
        {
            // The trailing '%' leaves an extra empty last token, which is never read.
            string[] tempStr = savedData.Split('%');

            #region main load
            DataManager.Instance.currentStage = Int32.Parse(tempStr[0]);
            // Invariant culture matches GetSaveString, so '.' is the decimal separator on every
            // device locale.
            DataManager.Instance.currentGold = Double.Parse(tempStr[1], CultureInfo.InvariantCulture);
            DataManager.Instance.currentExp = Double.Parse(tempStr[2], CultureInfo.InvariantCulture);
            DataManager.Instance.ahriLevel = Int32.Parse(tempStr[3]);
            DataManager.Instance.getBonusAhri = Boolean.Parse(tempStr[4]);
            DataManager.Instance.getBonusSlime = Boolean.Parse(tempStr[5]);
            DataManager.Instance.getBonusCookie = Boolean.Parse(tempStr[6]);
            DataManager.Instance.getBonusFishing = Boolean.Parse(tempStr[7]);

            DataManager.Instance.foodLeftTime = float.Parse(tempStr[8], CultureInfo.InvariantCulture);
            DataManager.Instance.foodAdsLeftTime = float.Parse(tempStr[9], CultureInfo.InvariantCulture);

            DataManager.Instance.currentSkinNum = Int32.Parse(tempStr[10]);

            DataManager.Instance.burrowedPoroNum = Int32.Parse(tempStr[11]);
            DataManager.Instance.bgmOff = Boolean.Parse(tempStr[12]);
            DataManager.Instance.sfxOff = Boolean.Parse(tempStr[13]);
            DataManager.Instance.farmTutorialClear = Boolean.Parse(tempStr[14]);
            DataManager.Instance.stageTutorialClear = Boolean.Parse(tempStr[15]);
            DataManager.Instance.poroTutorialClear = Boolean.Parse(tempStr[16]);
            DataManager.Instance.poroCookieTutorialClear = Boolean.Parse(tempStr[17]);
            DataManager.Instance.skinTutorialClear = Boolean.Parse(tempStr[18]);
            DataManager.Instance.rateUs = Boolean.Parse(tempStr[19]);
            DataManager.Instance.sumOfPlayTime = float.Parse(tempStr[20], CultureInfo.InvariantCulture);

            // The fixed offsets line up with GetSaveString only if poroNum has 5 entries (21–25),
            // itemLevel 6 (26–31), cardLevel 40 (32–71) and possessSkin 12 (72–83).
            for (int i = 0; i < DataManager.Instance.poroNum.Length; i++)
            {
                DataManager.Instance.poroNum[i] = Int32.Parse(tempStr[i + 21]);
            }

            for (int i = 0; i < DataManager.Instance.itemLevel.Length; i++)
            {
                DataManager.Instance.itemLevel[i] = Int32.Parse(tempStr[i + 26]);
            }

            for (int i = 0; i < DataManager.Instance.cardLevel.Length; i++)
            {
                DataManager.Instance.cardLevel[i] = Int32.Parse(tempStr[i + 32]);
            }

            for (int i = 0; i < DataManager.Instance.possessSkin.Length; i++)
            {
                DataManager.Instance.possessSkin[i] = Boolean.Parse(tempStr[i + 72]);
            }

            // A short string or a bad token throws here, or earlier, into the catch below; fields
            // parsed before that point are already overwritten.
            DataManager.Instance.deadCount = Int32.Parse(tempStr[84]);

            DataManager.Instance.getBonusLab = Boolean.Parse(tempStr[85]);
            #endregion main load
        }
        catch (Exception e)
        {
            // A parse failure or an index out of range ends up here; errorOccur marks the load as
            // failed.
            Debug.Log(e.Message);
            Debug.Log("load error111");
            errorOccur = true;
        }
    }

    /// <summary>
    /// Builds one '%'-terminated token per value, in the order LoadFromString reads them.
    /// bool.ToString yields "True" or "False", which Boolean.Parse accepts.
    /// </summary>
    public string GetSaveString()
    {
        string saveString = string.Empty;

        // 1 0
        saveString += DataManager.Instance.currentStage.ToString() + '%';

        // 2 1
        saveString += DataManager.Instance.currentGold.ToString(CultureInfo.InvariantCulture) + '%';

        // 3 2
        saveString += DataManager.Instance.currentExp.ToString(CultureInfo.InvariantCulture) + '%';

        // 4 3
        saveString += DataManager.Instance.ahriLevel.ToString() + '%';

        // 5 4
        saveString += DataManager.Instance.getBonusAhri.ToString() + '%';

        // 6 5
        saveString += DataManager.Instance.getBonusSlime.ToString() + '%';

        // 7 6
        saveString += DataManager.Instance.getBonusCookie.ToString() + '%';

        // 8 7
        saveString += DataManager.Instance.getBonusFishing.ToString() + '%';

        // 9 8
        saveString += DataManager.Instance.foodLeftTime.ToString(CultureInfo.InvariantCulture) + '%';

        // 10 9
        saveString += DataManager.Instance.foodAdsLeftTime.ToString(CultureInfo.InvariantCulture) + '%';

        // 11 10
        saveString += DataManager.Instance.currentSkinNum.ToString() + '%';

        // 12 11
        saveString += DataManager.Instance.burrowedPoroNum.ToString() + '%';

        // 13 12
        saveString += DataManager.Instance.bgmOff.ToString() + '%';

        // 14 13
        saveString += DataManager.Instance.sfxOff.ToString() + '%';

        // 15 14 
        saveString += DataManager.Instance.farmTutorialClear.ToString() + '%';

        // 16 15
        saveString += DataManager.Instance.stageTutorialClear.ToString() + '%';

        // 17 16
        saveString += DataManager.Instance.poroTutorialClear.ToString() + '%';

        // 18 17
        saveString += DataManager.Instance.poroCookieTutorialClear.ToString() + '%';

        // 19 18
        saveString += DataManager.Instance.skinTutorialClear.ToString() + '%';

        // 20 19
        saveString += DataManager.Instance.rateUs.ToString() + '%';

        // 21. 20
        saveString += DataManager.Instance.sumOfPlayTime.ToString(CultureInfo.InvariantCulture) + '%';

        // Arrays are written back to back with no length prefix, so their lengths must match the
        // offsets in LoadFromString.
        for (int i = 0; i < DataManager.Instance.poroNum.Length; i++)
        {
            saveString += DataManager.Instance.poroNum[i].ToString() + '%';
        }

        for (int i = 0; i < DataManager.Instance.itemLevel.Length; i++)
        {
            saveString += DataManager.Instance.itemLevel[i].ToString() + '%';
        }

        for (int i = 0; i < DataManager.Instance.cardLevel.Length; i++)
        {
            saveString += DataManager.Instance.cardLevel[i].ToString() + '%';
        }

        for (int i = 0; i < DataManager.Instance.possessSkin.Length; i++)
        {
            saveString += DataManager.Instance.possessSkin[i].ToString() + '%';
        }

        saveString += DataManager.Instance.deadCount.ToString() + '%';

        saveString += DataManager.Instance.getBonusLab.ToString() + '%';

        return saveString;
    }
}
