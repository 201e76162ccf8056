/*
 * Runs the farm scene. On start it tallies the poros, works out the gold they made while the game
 * was closed and how many burrowed, then either shows that sum in a collect panel or credits it at
 * once. It then spawns poro prefabs, which consume the burrow count, and restores the snack
 * cooldown from elapsed time. When poroNum[0] exceeds maxPoroNumber it keeps adding gold on a
 * timer. The snack button adds cooldown and throws a snack that every Poro-tagged object walks to
 * and then leaves. Labels, eye sprites and panels are filled from the DataManager and SaveAndLoad
 * singletons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class FarmManager : MonoBehaviour
{
    public GameObject[] poro;                // 포로를 생성할 프리팹
    public GameObject shop;                    // 상점 창 
    public GameObject gallery;                // 항목별 달성도

    public Text ahriLevelText;                // 레벨 텍스트
    public Image ahriExpbarImage;            // 현재 경험치 바

    public Text currentGoldText;                // 현재 가지고 있는 골드
    public Text currentPoroText;                // 현재 가지고 있는 포로

    public Transform snackStartPos;            // 간식 시작 생성 좌표
    public Transform[] snackDestPos;            // 간식이 도착하는 좌표들의 구역
    public GameObject snack;                    // 떡밥
    public Button snackButton;                // 떡밥 버튼
    public Text snackTimerText;                // 떡밥 타이머

    public ShopManager shopManager;            // 상점 매니저
    public GameObject fireroot;                // 불장난 창 
    public ParticleSystem cookieEffect;        // 포로가 먹는 과자 이펙트

    public float snackCoolTime = 3600;        // 떡밥 쿨타임
    public int maxPoroNumber = 20;            // 생성 포로 최대 수
    public GameObject snackDialogGB;            // 떡밥 대화창
    public float JumpArcFactor = 0.5f;
    public float JumpHeightScale = 10f;
    public float cookieRotationSpeed = 180.0f;    // 떡밥 회전 속도

    private bool escape = false;
    public GameObject exitPanel;
    public PoroController poroSample;
    private int burrowPoroNum = 0;

    [HideInInspector]
    public double sumOfPoroGold = 0;
    public GameObject initPoroGoldPanel;
    public Text initPoroGoldText;
    float burrowRatio = 0;
    int overPoroNumber = 0;
    private int allPoroNumber = 0;

    public Text wakeupTitleText;
    public Text wakeupExplanatioNText;
    public Text collectText;
    public Text exitTitleText;
    public Text exitExplanationText;
    public Text exitButtonText;
    public Text cancelButtonText;

    public Image eyeImage;
    public Sprite idleEyeSprite;
    public Sprite sleepEyeSprite;
    public Sprite awakeEyeSprite;
    public GameObject awakeEffectGB;

    bool sleepState;

    public GameObject rateUsGB;
    public EasyTween rateUsTween;
    public Text rateTitleText;
    public Text yesRateText;
    public Text noRateText;

    public LoadingPanelController loadingPanel;

    public EasyTween firstGetGoldET;

    /// <summary>
    /// Static, so it keeps its value across scene loads in the same run: the first Start shows the
    /// collect panel, and later Starts credit offline gold directly.
    /// </summary>
    static bool firstConnectAndGetPoroGold;

    public Font arialFont;


    void Start()
    {
        // Only on return visits is the loading panel taken out here; the first entry skips this.
        if (firstConnectAndGetPoroGold)
            StartCoroutine(loadingPanel.LoadingPanelOut());

        SetLanguage();

        // 골드파밍!!!
        CalculateAllPoroNumber();
        InitGetPoroGold();

        // First entry with poros shows the sum without adding it, leaving collection to
        // GetPoroGold. First entry with none only sets the flag. Any later entry adds
        // sumOfPoroGold straight to currentGold.
        if (!firstConnectAndGetPoroGold && allPoroNumber != 0)
		{
            initPoroGoldPanel.SetActive(true);
            GameObject.Find("CollectFirstPoroGoldTween").GetComponent<EasyTween>().OpenCloseObjectAnimation();
            initPoroGoldText.text = sumOfPoroGold.ToString("#,##0");
            firstConnectAndGetPoroGold = true;
		}
        else if (!firstConnectAndGetPoroGold && allPoroNumber == 0)
        {
            firstConnectAndGetPoroGold = true;
        }
        else if(firstConnectAndGetPoroGold)
        {
            DataManager.Instance.currentGold += sumOfPoroGold;

            Debug.Log("get porogold :" + sumOfPoroGold);
        }
			

        ResetText();

        // 아리 키우기
        SpawnPoro();
        // The cooldown is reduced by offline time before the label and button are refreshed, so
        // they show the restored state.
        InitReduceTimerForShootFood();        
        ChangeFoodTimerText();        
        StartCoroutine(ReduceTimerForShootFood());
        if (DataManager.Instance.currentStage > 3)
            snackDialogGB.SetActive(true);
        else
            snackDialogGB.SetActive(false);

        // Only the first poro type is checked against the cap. CalculateBurrowRatio counts tagged
        // instances, so it needs SpawnPoro to have run first.
        if (DataManager.Instance.poroNum[0] > maxPoroNumber)
        {
            CalculateBurrowRatio();
            StartCoroutine(GetGoldByOverPoro());
        }
        ShowRateUs();
    }

    void SetLanguage()
	{
        if (SaveAndLoad.languageNum == 1)       // 한글
        {
            wakeupTitleText.text = "일어나!#@$";
            wakeupExplanatioNText.text = "아리가 잠든 동안\n포로들이 생산한 골드";
            collectText.text = "수거하기";
            exitTitleText.text = "나갈꺼야?";
            exitExplanationText.text = "정말?";
            exitButtonText.text = "나가기";
            cancelButtonText.text = "취소";
		}
        else if (SaveAndLoad.languageNum == 2)  // 중국어
        {
            // Only this branch swaps in arialFont; the other branches leave the fonts as they are.
            wakeupTitleText.font = arialFont;
            wakeupExplanatioNText.font = arialFont;
            collectText.font = arialFont;
            exitTitleText.font = arialFont;
            exitExplanationText.font = arialFont;
            exitButtonText.font = arialFont;
            cancelButtonText.font = arialFont;

            wakeupTitleText.text = "醒来!#@$";
		    wakeupExplanatioNText.text = "当阿里睡着时魄罗制造的金币";
			collectText.text = "搜集";
			exitTitleText.text = "离开?";
			exitExplanationText.text = "真的?";
			exitButtonText.text = "离开";
			cancelButtonText.text = "取消";
		}
		else
		{
			wakeupTitleText.text = "Wake Up!#@$";
			wakeupExplanatioNText.text = "Gold produced by Poro while Ahri fallen asleep";
			collectText.text = "Collect";
			exitTitleText.text = "Leave?";
			exitExplanationText.text = "Really?";
			exitButtonText.text = "Exit";
			cancelButtonText.text = "Cancel";
		}


	}

    void ShowRateUs()
	{
        // Opens once when stage is at least 12 and rateUs is false. The flag is set before
        // opening, so later Start calls in this data state skip it.
        if (DataManager.Instance.currentStage >= 12 && DataManager.Instance.rateUs == false)
        {
            if (SaveAndLoad.languageNum == 1)           // 한글
            {
                rateTitleText.text = "리뷰";
                yesRateText.text = "쓰기!";
                noRateText.text = "안쓰기";
            }
            else if (SaveAndLoad.languageNum == 2)      // 중국어
            {
                rateTitleText.font = arialFont;
                yesRateText.font = arialFont;
                noRateText.font = arialFont;
                rateTitleText.text = "评论?";
                yesRateText.text = "四!";
                noRateText.text = "没有";
            }
            else
            {
                rateTitleText.text = "Review?";
                yesRateText.text = "Rate!";
                noRateText.text = "Nope";
            }
            DataManager.Instance.rateUs = true;
            rateUsGB.SetActive(true);
            rateUsTween.OpenCloseObjectAnimation();
        }    
    }
    public void YesRateUs()
    {
        SoundManager.Instance.SuccessSound();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.FenbeRo.AhriFarm");
        // The same tween call that opened the popup closes it.
        rateUsTween.OpenCloseObjectAnimation();
    }
    public void NoRateUs()
    {
        SoundManager.Instance.ClickSound();
        rateUsTween.OpenCloseObjectAnimation();
    }

    public void CalculateAllPoroNumber()
	{
        // Reset first so repeated calls don't accumulate; every entry of poroNum is summed.
        allPoroNumber = 0;
        for (int i = 0; i < DataManager.Instance.poroNum.Length; i++)
            allPoroNumber += DataManager.Instance.poroNum[i];
    }
    public void InitGetPoroGold()
    {
        // Away longer than 5400 seconds takes a closed form capped at 1.5 hours. Gold per check is
        // sumAbility / pooTime * (1 + increaePoroGold), times the unburrowed count, times 5400 /
        // burrowCheckTime checks. Example: 10 / 5 = 2, with 4 unburrowed poros and burrowCheckTime
        // 60, gives 2 * 4 * 90 = 720. Every poro is then counted as burrowed and the eye shows
        // sleep.
        if (SaveAndLoad.Instance.CalculateDifferenceTime() > 3600 * 1.5)
        {
            // Setting this to the full count makes SpawnPoro burrow every spawned instance.
            burrowPoroNum = allPoroNumber;
            sumOfPoroGold += shopManager.shopPro[4].sumAbility / poroSample.pooTime * (1 + ExpManager.Instance.increaePoroGold) * Mathf.Max(allPoroNumber - DataManager.Instance.burrowedPoroNum, 0)
                * 3600 * 1.5 / poroSample.burrowCheckTime ;
            DataManager.Instance.burrowedPoroNum = allPoroNumber;
            eyeImage.sprite = sleepEyeSprite;
            eyeImage.SetNativeSize();
            sleepState = true;
        }
        else
        {
            // Shorter absences are simulated step by step: one step per unburrowed poro per
            // burrowCheckTime elapsed. Each step adds one unit of gold and burrows a poro with
            // burrowProbability. The loop stops early once every poro is burrowed. Example: 3
            // unburrowed poros, 125 s away and a 60 s check give at most 3 * 2 = 6 steps.
            float differenceTime = SaveAndLoad.Instance.CalculateDifferenceTime();
            int notBurrowPoroNumber = Mathf.Max(allPoroNumber - DataManager.Instance.burrowedPoroNum, 0);
            // Starts from poros already burrowed in saved data, so the early stop counts them too.
            burrowPoroNum += DataManager.Instance.burrowedPoroNum;
            for (int i = 0; i < notBurrowPoroNumber * (int)(differenceTime / poroSample.burrowCheckTime); i++)
            {
                sumOfPoroGold += shopManager.shopPro[4].sumAbility / poroSample.pooTime*(1 + ExpManager.Instance.increaePoroGold);     // 금 획득
                if (poroSample.burrowProbability > UnityEngine.Random.Range(0f, 1f))
                {
                    burrowPoroNum++;
                    DataManager.Instance.burrowedPoroNum++;
                }
                if (burrowPoroNum >= allPoroNumber)
                {
                    burrowPoroNum = allPoroNumber;
                    break;
                }
            }
        }
    }

    public void GetPoroGold(bool ads)
    {
        // Clicks within two seconds of Time.time are ignored.
        if (Time.time < 2.0f)
            return;
        SoundManager.Instance.ClickSound();
        // The ad path only requests a reward ad here; the doubled payout is in
        // SuccessAdsToAchievePoroGold.
        if (ads)
        {
            AdsManager.Instance.ShowRewardAds(1);
        }
        else
        {
            DataManager.Instance.currentGold += sumOfPoroGold;
            ResetText();
        }
    }

    /// <summary>
    /// Pays the offline sum twice over, refreshes labels and toggles the first-gold tween.
    /// </summary>
    private void SuccessAdsToAchievePoroGold()
    {
        SoundManager.Instance.SuccessSound();
        DataManager.Instance.currentGold += sumOfPoroGold * 2;
        ResetText();
        firstGetGoldET.OpenCloseObjectAnimation();
    }

    public void ResetText()
    {
        ahriLevelText.text = "Lv. " + DataManager.Instance.ahriLevel;
        // 경험치 바 조정
        ahriExpbarImage.fillAmount = (float)(DataManager.Instance.currentExp / ExpManager.Instance.NeedExpAmount(DataManager.Instance.ahriLevel));
        // Format "0" shows gold rounded to a whole number, and the poro label shows only the first
        // type's count.
        currentGoldText.text = string.Empty + DataManager.Instance.currentGold.ToString("0");
        currentPoroText.text = string.Empty + DataManager.Instance.poroNum[0];
    }

    private void SpawnPoro()
    {
        // 포로 생성
        for (int i = 0; i < DataManager.Instance.poroNum.Length; i++)
        {
            // Each type spawns at most maxPoroNumber instances, at random x in [-3, 3] and y in
            // [-2.7, 0]. Extras of type 0 are paid for by GetGoldByOverPoro instead.
            for (int j = 0; j < Mathf.Min(DataManager.Instance.poroNum[i], maxPoroNumber); j++)
            {
                GameObject instantiatePoro = Instantiate(poro[i], new Vector3(UnityEngine.Random.Range(-3f, 3f), 
                    UnityEngine.Random.Range(-2.7f, 0f), 0), Quaternion.identity);
                 // The first burrowPoroNum instances spawned, in type order, start burrowed.
                 if(burrowPoroNum > 0)
				{
                    instantiatePoro.GetComponent<PoroController>().BurrowState();
                    burrowPoroNum--;
				}
            }
        }
    }
    public void CalculateBurrowRatio()
	{
        int burrowedPoroNumber = 0;
        var gos = GameObject.FindGameObjectsWithTag("Poro");
        for(int i = 0; i < gos.Length; i++)
		{
            if(gos[i].GetComponent<PoroController>().isBurrow)
			{
                burrowedPoroNumber++;
			}
		}
        // Share of tagged poros that are burrowed; for example, 5 of 20 gives 0.25.
        burrowRatio = (float)burrowedPoroNumber / (float)gos.Length;
	}

    private IEnumerator GetGoldByOverPoro()
    {
        // At least 1, so the wait below is never divided by zero. Example: 25 poros, cap 20 and
        // pooTime 10 wait 10 / 5 = 2 s between payouts. burrowRatio is read each pass but only set
        // in Start.
        overPoroNumber = Mathf.Max(DataManager.Instance.poroNum[0] - maxPoroNumber, 1);
        while (true)
        {
            DataManager.Instance.currentGold += shopManager.shopPro[4].sumAbility * (1 + ExpManager.Instance.increaePoroGold) * (1 - burrowRatio);
            ResetText();
            yield return new WaitForSeconds(poroSample.pooTime / overPoroNumber);
        }
    }

    public void GotoStage()
    {
        SoundManager.Instance.EnterStageSound();
        // Game data and time are saved before the music fade and loading panel start the move to
        // the stage.
        SaveAndLoad.Instance.SaveData();
        SaveAndLoad.Instance.SaveTimeData();
        Debug.Log("StartCoroutine(SoundManager.Instance.FadeoutAndPlay)");
        SoundManager.Instance.FadeOutAndPlayMusic("stage");
        loadingPanel.LoadingPanelIn();
    }

    public void OpenShop()
    {
        SoundManager.Instance.ClickSound();
        shopManager.ResetShopText();
        shop.SetActive(true);
    }
    public void OpenGallery()
    {
        SoundManager.Instance.ClickSound();
        gallery.SetActive(true);
    }

    public void OpenFireroot()
    {
        SoundManager.Instance.ClickSound();
        fireroot.SetActive(true);
    }


    //  떡밥을 차례대로 줘보자!
    public void ClickSnackButton()
    {
        // Pressing the snack wakes a sleeping eye. The idle sprite returns after 1.5 s through
        // Invoke by method name, so renaming ReturnIdleState breaks that call.
        if(sleepState)
		{
            eyeImage.sprite = awakeEyeSprite;
            eyeImage.SetNativeSize();
            awakeEffectGB.SetActive(true);
            sleepState = false;
            Invoke("ReturnIdleState", 1.5f);
		}

        SoundManager.Instance.ClickSound();
        // 떡밥 버튼 누르면 시간 추가
        DataManager.Instance.foodLeftTime += snackCoolTime;
        // 쿠키 타이머 변경
        ChangeFoodTimerText();

        // ChangeFoodTimerText has just disabled the button because foodLeftTime is positive, which
        // keeps throws from overlapping until the cooldown runs out.
        StartCoroutine(ShootSnack());
    }

    void ReturnIdleState()
	{
        eyeImage.sprite = idleEyeSprite;
        eyeImage.SetNativeSize();
        awakeEffectGB.SetActive(false);
    }

    private IEnumerator ShootSnack()
    {
        // 스낵 쏘기
        snack.SetActive(true);
        float lerpVal = 0f;
        float maxTime = UnityEngine.Random.Range(0.87f, 0.96f);
        // Horizontal offset from the start position to a random landing x in [-2.8, 2.8].
        float x = UnityEngine.Random.Range(-2.8f, 2.8f) - snackStartPos.position.x;

        // 포물선 경로

        while (lerpVal <= maxTime)
        {
            lerpVal += Time.deltaTime;
            snack.transform.Rotate(Vector3.forward * cookieRotationSpeed * Time.deltaTime);
            // Horizontal motion reaches x exactly when lerpVal hits maxTime. Height is -(t² -
            // JumpArcFactor·t)·maxTime·JumpHeightScale, zero at t = 0 and t = JumpArcFactor.
            // Example: factor 0.5, maxTime 0.9, scale 10 give +0.5625 at t = 0.25 and -3.24 at t =
            // 0.9.
            snack.transform.position =
            new Vector3(x * lerpVal / maxTime, -((lerpVal * lerpVal) - JumpArcFactor * lerpVal) * maxTime * JumpHeightScale, 0) +
             snackStartPos.position;
            yield return null;
        }
        snack.transform.rotation = Quaternion.identity;
        yield return new WaitForSeconds(0.5f);

        // Poros are found once after landing, and the same array drives both the approach and the
        // scatter.
        var gos = GameObject.FindGameObjectsWithTag("Poro");
        for (int i = 0; i < gos.Length; i++)
        {
            StartCoroutine(gos[i].GetComponent<PoroController>().MoveToFood(snack.transform.position));
        }
        // Unlike the 0.5 s wait above, these realtime waits ignore Time.timeScale.
        yield return new WaitForSecondsRealtime(1f);
        cookieEffect.Play();
        yield return new WaitForSecondsRealtime(4f);
        cookieEffect.Stop();
        yield return new WaitForSecondsRealtime(0.5f);
        snack.SetActive(false);
        yield return new WaitForSecondsRealtime(0.3f);

        for (int i = 0; i < gos.Length; i++)
        {
            // Int Random.Range excludes its upper bound, so every index is a valid snackDestPos
            // entry.
            StartCoroutine(gos[i].GetComponent<PoroController>().MoveTo
                    (snackDestPos[UnityEngine.Random.Range(0, snackDestPos.Length)].position));
        }
    }


    void Update()
    {
        // Escape is ignored while the loading panel is active, and ExitTween is looked up by name
        // on each press.
        if (Input.GetKeyDown("escape") && !LoadingPanelController.isLoading)
        {
            ExitGameControl();
            GameObject.Find("ExitTween").GetComponent<EasyTween>().OpenCloseObjectAnimation();
        }
    }

    public void ExitGameControl()
    {
        // The escape flag alternates the exit panel between shown and hidden on each call.
        if (escape == false)
        {
            exitPanel.SetActive(true);
        }
        else
        {
            exitPanel.SetActive(false);
        }
        SoundManager.Instance.ClickSound();
        escape = !escape;
    }
    public void Exit()
    {
        SaveAndLoad.Instance.ExitGame();
    }
    public void InitReduceTimerForShootFood()
    {
        // Offline seconds come off the cooldown, clamped so it never goes negative.
        DataManager.Instance.foodLeftTime -= SaveAndLoad.Instance.CalculateDifferenceTime();
        if (DataManager.Instance.foodLeftTime < 0)
            DataManager.Instance.foodLeftTime = 0;
    }
    private IEnumerator ReduceTimerForShootFood()
    {
        while (true)
        {
            yield return new WaitForSecondsRealtime(1);
            // Ticks on real time once per second, clamping at zero and refreshing the label.
            DataManager.Instance.foodLeftTime -= 1;
            if (DataManager.Instance.foodLeftTime < 0)
                DataManager.Instance.foodLeftTime = 0;
            ChangeFoodTimerText();
        }
    }
    private void ChangeFoodTimerText()
    {
        if (DataManager.Instance.foodLeftTime > 0)
        {
            SetHoursAndMinutes(DataManager.Instance.foodLeftTime);
            snackButton.interactable = false;
            snackTimerText.enabled = true;
            snackTimerText.text = string.Empty + minutes + ":" + seconds.ToString("D2");
        }
        else
        {
            snackButton.interactable = true;
            snackTimerText.enabled = false;
        }
    }

    int minutes;
    int seconds;
    private void SetHoursAndMinutes(float restTime)
    {
        minutes = (int)restTime / 60;
        // Minutes are not wrapped at the hour, so 3725 s gives 62 minutes and 5 seconds and shows
        // as 62:05.
        seconds = ((int)restTime % 3600) % 60;
    }

    public void ClickSound()
    {
        // Lets UI elements play the click sound without other logic.
        SoundManager.Instance.ClickSound();
    }
}
