/*
 * Drives a panel of six entries. Entry 0 offers reward ad 0 behind a countdown, and entries 1 to 5
 * each grant one bonus poro once a matching Android package is found installed, or open its store
 * link if it is not. Start first shrinks the countdown by the time SaveAndLoad reports, then
 * writes the texts for the chosen language, sets entry 0's text and button, and hides claimed
 * bonus buttons. After that, a coroutine ticks the countdown once per real second. Claimed flags,
 * the countdown and poro counts live on DataManager.Instance, so this component keeps only the
 * minutes and seconds it caches for display.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;


public class FirerootManager : MonoBehaviour
{
    /// <summary>
    /// UI handles for one entry, filled in the Inspector. The methods below index firerootList from
    /// 0 to 5, so it needs at least six elements in that order.
    /// </summary>
    [Serializable]
    public class FirerootList
    {
        public Text titleText;
        public Text explanationText;
        public GameObject button;
        public Text buttonText;
    }

    public FirerootList[] firerootList;
    /// <summary>
    /// Looked up by name in Awake and used to refresh the farm's texts after a bonus poro is added.
    /// </summary>
    private FarmManager farmManager;
    public Button feedAdsButton;
    public Image feedAdsImage;
    public Text feedAdsText;
    /// <summary>
    /// Tint for the ad button's image and text while it is locked. activeColor, which is white,
    /// restores them.
    /// </summary>
    public Color disableColor;
    private Color activeColor = Color.white;

    /// <summary>
    /// Prefab spawned at (0, -2, 0) each time a bonus is claimed.
    /// </summary>
    public GameObject specialPoro;

    public Text firerootTitleText;

    /// <summary>
    /// Only language 2 assigns this font, and it does so before writing those texts.
    /// </summary>
    public Font arialFont;

    void Awake()
    {
        // Done in Awake so the reference exists before Start's calls and any button press. It
        // requires a scene object named FarmManager that carries that component.
        farmManager = GameObject.Find("FarmManager").GetComponent<FarmManager>();
    }

    void Start()
    {
        // The countdown is reduced for the time away before any text shows it. ChangeFoodAdsText
        // runs after ChangeFirerootLanguage because only it writes entry 0's explanation text.
        InitReduceTimerForFeed();
        ChangeFirerootLanguage();
        ChangeFoodAdsText();
        ChangeButtonState();

        // From here on, the countdown and entry 0's text update every real second while this
        // object is active.
        StartCoroutine(ReduceTimerForFeed());
    }

    /// <summary>
    /// num is the entry index from the button. 0 asks AdsManager for reward ad 0, and 1 to 5 each
    /// pair a package id with its own DataManager flag. If the package is installed and the flag is
    /// unset, a sound plays, the flag is set, poroNum[1] grows by one, a special poro spawns and
    /// the farm text refreshes. If the package is missing and the flag is unset, the store link
    /// opens. Once the flag is set, a press does nothing but refresh the buttons.
    /// </summary>
    public void ClickInhouseButton(int num)
    {
        if (num == 0)
        {
			AdsManager.Instance.ShowRewardAds(0);
        }
        else if (num == 2)
        {
            if (IsAppInstalled("com.Quatavia.SlimeEvolution") && DataManager.Instance.getBonusSlime == false)
            {
                SoundManager.Instance.SuccessSound();
                // The flag is set before spawning. Both branches require it to be false, so a
                // later press cannot grant a second poro.
                DataManager.Instance.getBonusSlime = true;
                DataManager.Instance.poroNum[1] += 1;

                // Vector3.down * 2 puts the new poro at (0, -2, 0) in world space.
                Instantiate(specialPoro, Vector3.down * 2, Quaternion.identity);
                farmManager.ResetText();
            }
            else if (!IsAppInstalled("com.Quatavia.SlimeEvolution") && DataManager.Instance.getBonusSlime == false)
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.Quatavia.SlimeEvolution");
            }
        }
        else if (num == 4)
        {
            if (IsAppInstalled("com.Quatavia.FishingGame") && DataManager.Instance.getBonusFishing == false)
            {
                SoundManager.Instance.SuccessSound();
                DataManager.Instance.getBonusFishing = true;
                DataManager.Instance.poroNum[1] += 1;

                Instantiate(specialPoro, Vector3.down * 2, Quaternion.identity);
                farmManager.ResetText();
            }
            else if (!IsAppInstalled("com.Quatavia.FishingGame") && DataManager.Instance.getBonusFishing == false)
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.Quatavia.FishingGame");
            }
        }
        else if (num == 1)
        {
            if (IsAppInstalled("com.FenbeRo.AhriRPG") && DataManager.Instance.getBonusAhri == false)
            {
                SoundManager.Instance.SuccessSound();
                DataManager.Instance.getBonusAhri = true;
                DataManager.Instance.poroNum[1] += 1;

                Instantiate(specialPoro, Vector3.down * 2, Quaternion.identity);
                farmManager.ResetText();
            }
            else if (!IsAppInstalled("com.FenbeRo.AhriRPG") && DataManager.Instance.getBonusAhri == false)
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.FenbeRo.AhriRPG");
            }
        }
        else if (num == 3)
        {
            if (IsAppInstalled("com.PelriFen.GoDownGame") && DataManager.Instance.getBonusCookie == false)
            {
                SoundManager.Instance.SuccessSound();
                DataManager.Instance.getBonusCookie = true;
                DataManager.Instance.poroNum[1] += 1;

                Instantiate(specialPoro, Vector3.down * 2, Quaternion.identity);
                farmManager.ResetText();
            }
            else if (!IsAppInstalled("com.PelriFen.GoDownGame") && DataManager.Instance.getBonusCookie == false)
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.PelriFen.GoDownGame");
            }
        }
        else if (num == 5)
        {
            if (IsAppInstalled("com.FenbeRo.LabEscape") && DataManager.Instance.getBonusLab == false)
            {
                SoundManager.Instance.SuccessSound();
                DataManager.Instance.getBonusLab = true;
                DataManager.Instance.poroNum[1] += 1;

                Instantiate(specialPoro, Vector3.down * 2, Quaternion.identity);
                farmManager.ResetText();
            }
            else if (!IsAppInstalled("com.FenbeRo.LabEscape") && DataManager.Instance.getBonusLab == false)
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.FenbeRo.LabEscape");
            }
        }



        // Runs for every num, so a just-claimed entry's button is hidden at once.
        ChangeButtonState();
    }

    /// <summary>
    /// Maps each bonus flag to its entry's button: a claimed entry is hidden, an unclaimed one is
    /// shown. Entry 0's button is not handled here; ChangeFoodAdsText sets its state.
    /// </summary>
    void ChangeButtonState()
    {
        if (DataManager.Instance.getBonusSlime == true)
        {
            firerootList[2].button.SetActive(false);
        }
        else
        {
            firerootList[2].button.SetActive(true);
        }

        if (DataManager.Instance.getBonusFishing == true)
        {
            firerootList[4].button.SetActive(false);
        }
        else
        {
            firerootList[4].button.SetActive(true);
        }

        if (DataManager.Instance.getBonusAhri == true)
        {
            firerootList[1].button.SetActive(false);
        }
        else
        {
            firerootList[1].button.SetActive(true);
        }

        if (DataManager.Instance.getBonusCookie == true)
        {
            firerootList[3].button.SetActive(false);
        }
        else
        {
            firerootList[3].button.SetActive(true);
        }

        if (DataManager.Instance.getBonusLab == true)
        {
            firerootList[5].button.SetActive(false);
        }
        else
        {
            firerootList[5].button.SetActive(true);
        }
    }

    /// <summary>
    /// Writes title, explanation and button texts for language 1, for language 2, or for any other
    /// value as the default. Entry 0's explanation is left out because ChangeFoodAdsText writes it.
    /// </summary>
    private void ChangeFirerootLanguage()
    {


        if (SaveAndLoad.languageNum == 1) //특정 언어로 설정해두었다면
        {
            firerootTitleText.text = "화염초";

            firerootList[0].titleText.text = "간식 만들기";
            firerootList[1].titleText.text = "아리 키우기";
            firerootList[2].titleText.text = "슬라임 키워봤니";
            firerootList[3].titleText.text = "내려가는 게임: 2인용";
            firerootList[4].titleText.text = "물고기 잡아봤니";
            firerootList[5].titleText.text = "실험실 탈출!";

            firerootList[1].explanationText.text = "협곡에 갇힌 아리를 키우세요";
            firerootList[2].explanationText.text = "귀여운 슬라임들을 모아보세요!";
            firerootList[3].explanationText.text = "내려가기 게임!";
            firerootList[4].explanationText.text = "물고기를 잡고 또 잡고 잡아보세요!";
            firerootList[5].explanationText.text = "로크라이크 러닝 게임임";

            firerootList[0].buttonText.text = "간식 획득";
            firerootList[1].buttonText.text = "포로 획득";
            firerootList[2].buttonText.text = "포로 획득";
            firerootList[3].buttonText.text = "포로 획득";
            firerootList[4].buttonText.text = "포로 획득";
            firerootList[5].buttonText.text = "포로 획득";
        }
        else if (SaveAndLoad.languageNum == 2) //특정 언어로 설정해두었다면
        {
            // Only this branch switches fonts. The other branches keep whatever fonts the scene
            // already assigned.
            firerootTitleText.font = arialFont;
            firerootList[0].titleText.font = arialFont;
            firerootList[1].titleText.font = arialFont;
            firerootList[2].titleText.font = arialFont;
            firerootList[3].titleText.font = arialFont;
            firerootList[4].titleText.font = arialFont;
            firerootList[5].titleText.font = arialFont;

            firerootList[1].explanationText.font = arialFont;
            firerootList[2].explanationText.font = arialFont;
            firerootList[3].explanationText.font = arialFont;
            firerootList[4].explanationText.font = arialFont;
            firerootList[5].explanationText.font = arialFont;

            firerootList[0].buttonText.font = arialFont;
            firerootList[1].buttonText.font = arialFont;
            firerootList[2].buttonText.font = arialFont;
            firerootList[3].buttonText.font = arialFont;
            firerootList[4].buttonText.font = arialFont;
            firerootList[5].buttonText.font = arialFont;

            firerootTitleText.text = "蜂蜜浆果";

            firerootList[0].titleText.text = "厨师小吃";
            firerootList[1].titleText.text = "九尾妖狐 RPG";
            firerootList[2].titleText.text = "史莱姆进化";
            firerootList[3].titleText.text = "去下游戏:两个玩家";
            firerootList[4].titleText.text = "钓鱼冒险";
            firerootList[5].titleText.text = "实验室逃逸!";

            firerootList[1].explanationText.text = "九尾妖狐在无尽峡谷";
            firerootList[2].explanationText.text = "收集可爱的史莱姆!";
            firerootList[3].explanationText.text = "下载游戏!";
            firerootList[4].explanationText.text = "捕捉更多更多的魚";
            firerootList[5].explanationText.text = "这是跑步游戏";

            firerootList[0].buttonText.text = "获得点心";
            firerootList[1].buttonText.text = "得到魄罗";
            firerootList[2].buttonText.text = "得到魄罗";
            firerootList[3].buttonText.text = "得到魄罗";
            firerootList[4].buttonText.text = "得到魄罗";
            firerootList[5].buttonText.text = "得到魄罗";
        }
        else
        {
            firerootTitleText.text = "Fireroot";

            firerootList[0].titleText.text = "Cook Snack";
            firerootList[1].titleText.text = "Ahri RPG";
            firerootList[2].titleText.text = "Slime Evolution";
            firerootList[3].titleText.text = "Go Down Game: 2 Player";
            firerootList[4].titleText.text = "Fishing Adventure";
            firerootList[5].titleText.text = "Lab Escape!";

            firerootList[1].explanationText.text = "Ahri in the endless Rift";
            firerootList[2].explanationText.text = "Collect cute slimes!";
            firerootList[3].explanationText.text = "Go Down!";
            firerootList[4].explanationText.text = "Catch more Fish and more! and more...an..";
            firerootList[5].explanationText.text = "This is Roguelike Running Game";

            firerootList[0].buttonText.text = "Get Snack";
            firerootList[1].buttonText.text = "Get Poro";
            firerootList[2].buttonText.text = "Get Poro";
            firerootList[3].buttonText.text = "Get Poro";
            firerootList[4].buttonText.text = "Get Poro";
            firerootList[5].buttonText.text = "Get Poro";
        }
    }

    /// <summary>
    /// Applies the time passed while away by subtracting SaveAndLoad's CalculateDifferenceTime
    /// result. It then floors the countdown at zero, so a long absence leaves 0 rather than a
    /// negative count.
    /// </summary>
    public void InitReduceTimerForFeed()
    {
        DataManager.Instance.foodAdsLeftTime -= SaveAndLoad.Instance.CalculateDifferenceTime();
        
        if (DataManager.Instance.foodAdsLeftTime < 0)
        {
            DataManager.Instance.foodAdsLeftTime = 0;
        }
    }

    IEnumerator ReduceTimerForFeed()
    {
        while (true)
        {
            // WaitForSecondsRealtime ignores Time.timeScale, so the countdown keeps wall-clock
            // pace even when time is scaled.
            yield return new WaitForSecondsRealtime(1);

            // One unit per tick: 90 becomes 89, and 0 stays 0 after the clamp.
            DataManager.Instance.foodAdsLeftTime--;
            if (DataManager.Instance.foodAdsLeftTime < 0)
            {
                DataManager.Instance.foodAdsLeftTime = 0;
            }

            ChangeFoodAdsText();
        }
    }

    /// <summary>
    /// Each language branch runs the same logic and differs only in strings and font. While the
    /// countdown is above zero, the ad button is locked and dimmed and the text shows the remaining
    /// time as m:ss. At zero the timer is dropped from the text and the colors return to white. The
    /// button then unlocks only when currentStage is above 3.
    /// </summary>
    private void ChangeFoodAdsText()
    {
        if (SaveAndLoad.languageNum == 1)
        {
            if (DataManager.Instance.foodAdsLeftTime > 0)
            {
                // With 90 left, minutes is 1 and seconds is 30, shown as 1:30 through the D2
                // format.
                SetHoursAndMinutes(DataManager.Instance.foodAdsLeftTime);
                firerootList[0].explanationText.text = "숨겨진 간식을 찾아옵니다\n" + this.minutes + ":" + seconds.ToString("D2");

                feedAdsButton.interactable = false;
    
                feedAdsImage.color = disableColor;
                feedAdsText.color = disableColor;
            }
            else
            {
                firerootList[0].explanationText.text = "숨겨진 간식을 찾아옵니다";
                // Stages 3 and below keep the button locked even with no countdown left, although
                // its colors are already reset to active.
                if (DataManager.Instance.currentStage <= 3)
                {
                    feedAdsButton.interactable = false;
                }
                else
                {
                    feedAdsButton.interactable = true;
                }
                

                feedAdsImage.color = activeColor;
                feedAdsText.color = activeColor;
            }
        }
        else if (SaveAndLoad.languageNum == 2)
        {
            if (DataManager.Instance.foodAdsLeftTime > 0)
            {
                SetHoursAndMinutes(DataManager.Instance.foodAdsLeftTime);

                // The font is set on every tick here because the language pass in
                // ChangeFirerootLanguage skips entry 0's explanation text.
                firerootList[0].explanationText.font = arialFont;
                firerootList[0].explanationText.text = "找到隐藏的点心\n" + this.minutes + ":" + seconds.ToString("D2");

                feedAdsButton.interactable = false;

                feedAdsImage.color = disableColor;
                feedAdsText.color = disableColor;
            }
            else
            {
                firerootList[0].explanationText.font = arialFont;
                firerootList[0].explanationText.text = "找到隐藏的点心";
                if (DataManager.Instance.currentStage <= 3)
                {
                    feedAdsButton.interactable = false;
                }
                else
                {
                    feedAdsButton.interactable = true;
                }


                feedAdsImage.color = activeColor;
                feedAdsText.color = activeColor;
            }
        }
        else
        {
            if (DataManager.Instance.foodAdsLeftTime > 0)
            {
                SetHoursAndMinutes(DataManager.Instance.foodAdsLeftTime);
                firerootList[0].explanationText.text = "Find hidden snack\n" + this.minutes + ":" + seconds.ToString("D2");

                feedAdsButton.interactable = false;

                feedAdsImage.color = disableColor;
                feedAdsText.color = disableColor;
            }
            else
            {
                firerootList[0].explanationText.text = "Find hidden snack";
                if (DataManager.Instance.currentStage <= 3)
                {
                    feedAdsButton.interactable = false;
                }
                else
                {
                    feedAdsButton.interactable = true;
                }


                feedAdsImage.color = activeColor;
                feedAdsText.color = activeColor;
            }
        }
    }

    /// <summary>
    /// Filled by SetHoursAndMinutes just before each timed text is built. They are only read while
    /// the countdown is above zero.
    /// </summary>
    private int minutes, seconds;

    /// <summary>
    /// Truncates restTime to whole seconds and strips whole hours first. For example, 3725 gives
    /// 3725 % 3600 = 125, so minutes is 2 and seconds is 5; any value of an hour or more shows only
    /// the part past the full hours.
    /// </summary>
    private void SetHoursAndMinutes(float restTime)
    {
        minutes = ((int)restTime % 3600) / 60;
        seconds = ((int)restTime % 3600) % 60;
    }

    /// <summary>
    /// Asks Android's PackageManager, through Unity's current activity, for a launch intent for
    /// bundleID. A null intent, or an exception from that call, returns false. The using
    /// declarations dispose the Java wrappers, and the intent wrapper is disposed before returning
    /// true. The Android Java bridge it relies on is available only in an Android player.
    /// </summary>
    public bool IsAppInstalled(string bundleID)
    {
        using AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        using AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
        Debug.Log(" ********LaunchOtherApp ");

        AndroidJavaObject launchIntent = null;

        try
        {
            // getLaunchIntentForPackage returns null when the package has no launchable activity,
            // and that counts as not installed.
            launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleID);
        }
        catch (Exception e)
        {
            Debug.Log("exception" + e.Message);
        }

        if (launchIntent == null)
            return false;

        launchIntent.Dispose();
        return true;
    }
}
