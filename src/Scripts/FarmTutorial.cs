/*
 * Runs the farm scene's first-visit guide one step at a time, using flags on DataManager.Instance
 * to decide which hint panel to show and which farm buttons can be pressed. Start picks the
 * opening step: the rift hint before the stage tutorial is cleared, or the storage hint after it.
 * From there the UI callbacks chain storage, then shop, then fireroot, and closing the fireroot
 * hint sets farmTutorialClear and re-enables every button. Three one-off hints (poro, poro cookie,
 * skin) each set their own clear flag as soon as they show, and close themselves three seconds
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FarmTutorial : MonoBehaviour {

    /// <summary>
    /// Each hint has a panel to activate, an EasyTween to animate it, and a Text whose string and
    /// font depend on SaveAndLoad.languageNum.
    /// </summary>
    public GameObject riftTutorial;
    public EasyTween riftTutorialET;
    public Text riftTutorialText;

    public GameObject storageTutorial;
    public EasyTween storageTutorialET;
    public Text storageTutorialText;

    public GameObject shopTutorial;
    public EasyTween shopTutorialET;
    public Text shopTutorialText;

    public GameObject firerootTutorial;
    public EasyTween firerootTutorialET;
    public Text firerootTutorialText;

    public GameObject poroCookieTutorial;
    public EasyTween poroCookieTutorialET;
    public Text poroCookieTutorialText;

    /// <summary>
    /// Only the button for the current step is enabled, which keeps the player on the guided path
    /// until CloseFirerootInTutorial enables all four.
    /// </summary>
    public Button riftButton;
    public Button storageButton;
    public Button shopButton;
    public Button firerootButton;

    /// <summary>
    /// Assigned to the hint Text only when languageNum is 2; other language values keep the Text's
    /// existing font.
    /// </summary>
    public Font arialFont;

    void Start () {
		// If farmTutorialClear is already true, neither branch runs and the buttons keep whatever
		// enabled state they already have.
		if(DataManager.Instance.farmTutorialClear == false && DataManager.Instance.stageTutorialClear == false)
        {
            riftTutorial.SetActive(true);
            riftTutorialET.OpenCloseObjectAnimation();
            if(SaveAndLoad.languageNum == 1)
            {
                riftTutorialText.text = "협곡으로 납치된 포로들을 구출해주세요!";
            }
            else if(SaveAndLoad.languageNum == 2)
            {
                riftTutorialText.font = arialFont;
                riftTutorialText.text = "拯救被綁架在裂谷的魄罗!";
            }
            else
            {
                riftTutorialText.text = "Save the Poro kidnapped in the rift!";
            }

            riftButton.enabled = true;
            storageButton.enabled = false;
            shopButton.enabled = false;
            firerootButton.enabled = false;
        }
        else if(DataManager.Instance.farmTutorialClear == false && DataManager.Instance.stageTutorialClear == true)
        {
            storageTutorial.SetActive(true);
            storageTutorialET.OpenCloseObjectAnimation();
            if(SaveAndLoad.languageNum == 1)
            {
                storageTutorialText.text = "나무집에서 옷을 갈아입거나\n수집한 카드들을 볼 수 있어요.";
            }
            else if(SaveAndLoad.languageNum == 2)
            {
                storageTutorialText.font = arialFont;
                storageTutorialText.text = "去树屋查看.\n确认收集的卡片.";
            }
            else
            {
                storageTutorialText.text = "Change clothes in a tree house.\nThere are cards I have collected.";
            }

            riftButton.enabled = false;
            storageButton.enabled = true;
            shopButton.enabled = false;
            firerootButton.enabled = false;
        }

        // The one-off hints are checked every time the scene starts, and their own flags keep each
        // from showing twice.
        PoroTutorial();
        // Run as a coroutine so the cookie hint can wait a frame before searching for Poro
        // objects.
        StartCoroutine(PoroCookieTutorial());
        SkinTutorial();
	}

    /// <summary>
    /// Every Open/Close handler repeats the same guard, so outside the storage-to-fireroot stretch
    /// (farm tutorial unfinished, stage tutorial finished) these calls do nothing.
    /// </summary>
    public void OpenStorageInTutorial()
    {
        if (DataManager.Instance.farmTutorialClear == false && DataManager.Instance.stageTutorialClear == true)
        {
            // The same EasyTween call that opened the storage hint in Start is made again here,
            // when the storage is opened.
            storageTutorialET.OpenCloseObjectAnimation();
        }
    }
    /// <summary>
    /// Closing the storage moves the guide on to the shop, so only the shop button stays usable.
    /// </summary>
    public void CloseStorageInTutorial()
    {
        if (DataManager.Instance.farmTutorialClear == false && DataManager.Instance.stageTutorialClear == true)
        {
            shopTutorial.SetActive(true);
            shopTutorialET.OpenCloseObjectAnimation();
            if (SaveAndLoad.languageNum == 1)
            {
                shopTutorialText.text = "저쪽에 동면 중인 상점 주인한테 가볼까요?";
            }
            else if (SaveAndLoad.languageNum == 2)
            {
                shopTutorialText.font = arialFont;
                shopTutorialText.text = "让我们去找正在睡觉的店主。";
            }
            else
            {
                shopTutorialText.text = "Let's go to shopkeeper who's sleeping.";
            }

            riftButton.enabled = false;
            storageButton.enabled = false;
            shopButton.enabled = true;
            firerootButton.enabled = false;
        }
    }

    public void OpenShopInTutorial()
    {
        if (DataManager.Instance.farmTutorialClear == false && DataManager.Instance.stageTutorialClear == true)
        {
            shopTutorialET.OpenCloseObjectAnimation();
        }
    }
    /// <summary>
    /// Closing the shop hands the guide to the fireroot step, the last one before the farm tutorial
    /// counts as clear.
    /// </summary>
    public void CloseShopInTutorial()
    {
        if (DataManager.Instance.farmTutorialClear == false && DataManager.Instance.stageTutorialClear == true)
        {
            firerootTutorial.SetActive(true);
            firerootTutorialET.OpenCloseObjectAnimation();
            if (SaveAndLoad.languageNum == 1)
            {
                firerootTutorialText.text = "화염초에서 추가 보상을 획득할 수 있어요.";
            }
            else if (SaveAndLoad.languageNum == 2)
            {
                firerootTutorialText.font = arialFont;
                firerootTutorialText.text = "您可以在蜂蜜浆果获得额外的奖励.";
            }
            else
            {
                firerootTutorialText.text = "You can get additional rewards at Fire Root.";
            }

            riftButton.enabled = false;
            storageButton.enabled = false;
            shopButton.enabled = false;
            firerootButton.enabled = true;
        }
    }

    public void OpenFirerootInTutorial()
    {
        if (DataManager.Instance.farmTutorialClear == false && DataManager.Instance.stageTutorialClear == true)
        {
            firerootTutorialET.OpenCloseObjectAnimation();
        }
    }
    public void CloseFirerootInTutorial()
    {
        if (DataManager.Instance.farmTutorialClear == false && DataManager.Instance.stageTutorialClear == true)
        {
            // Set before PoroTutorial runs, because that method requires farmTutorialClear to be
            // true.
            DataManager.Instance.farmTutorialClear = true;
            PoroTutorial();

            riftButton.enabled = true;
            storageButton.enabled = true;
            shopButton.enabled = true;
            firerootButton.enabled = true;
        }
    }
    void PoroTutorial()
    {
        // Needs three things: the farm guide finished, poroNum[0] above zero, and the poro hint
        // not yet shown. With poroNum[0] at 0 the hint waits for a later Start or fireroot close.
        if (DataManager.Instance.farmTutorialClear == true && DataManager.Instance.poroNum[0] > 0 && DataManager.Instance.poroTutorialClear == false)
        {
            // The flag is set when the hint appears, not when it closes, so leaving before the
            // three seconds pass still counts it as seen.
            DataManager.Instance.poroTutorialClear = true;
            // Reuses the rift panel and its Text rather than a panel of its own.
            riftTutorial.SetActive(true);
            riftTutorialET.OpenCloseObjectAnimation();
            if (SaveAndLoad.languageNum == 1)
            {
                riftTutorialText.text = "고마워하는 포로들이 골드를 뱉어주고 있어요.\n포로들을 더 많이 찾아보아요!";
            }
            else if (SaveAndLoad.languageNum == 2)
            {
                riftTutorialText.font = arialFont;
                riftTutorialText.text = "魄罗感到开心生产黄金.\n让我们找到更多吧!";
            }
            else
            {
                riftTutorialText.text = "Poro feels happy and is spitting gold.\nLet's find them more!";
            }
            // Invoke finds the method by its string name, so renaming ClosePoroTutorial without
            // updating this string stops the hint from closing.
            Invoke("ClosePoroTutorial", 3);
        }
    }
    void ClosePoroTutorial()
    {
        riftTutorialET.OpenCloseObjectAnimation();
    }
    IEnumerator PoroCookieTutorial()
    {
        // Resumes after this frame's Update calls, so Poro objects already in the scene have run
        // their Start before the tag search; Poros spawned later are not found.
        yield return null;
        // Stage 4 and above qualify; with currentStage at 3 the hint is skipped.
        if(DataManager.Instance.poroCookieTutorialClear == false && DataManager.Instance.currentStage > 3)
        {
            GameObject[] poroArr = GameObject.FindGameObjectsWithTag("Poro");
            for(int i =0; i<poroArr.Length; i++)
            {
                // Every object tagged "Poro" must carry a PoroController, since GetComponent's
                // result is used without a check.
                poroArr[i].GetComponent<PoroController>().BurrowState();
            }
            poroCookieTutorial.SetActive(true);
            poroCookieTutorialET.OpenCloseObjectAnimation();
            if (SaveAndLoad.languageNum == 1)
            {
                poroCookieTutorialText.text = "잠든 사이에 포로들이 숨어버렸어요!\n일 안하는 노ㅇㅖ..아니 포로들에게 쿠키를 던져주세요!";
            }
            else if (SaveAndLoad.languageNum == 2)
            {
                poroCookieTutorialText.font = arialFont;
                poroCookieTutorialText.text = "魄罗会在我睡觉时躲起来\n把点心给哪些懒...我是说小可爱!";
            }
            else
            {
                poroCookieTutorialText.text = "Poros were hiding while i was asleep!\nThrow cookies to those slav..umm..I mean Cuties!";
            }
            // Closes after three seconds, while the flag below is set right away.
            Invoke("ClosePoroCookieTutorial", 3);
            DataManager.Instance.poroCookieTutorialClear = true;
        }
    }
    void ClosePoroCookieTutorial()
    {
        poroCookieTutorialET.OpenCloseObjectAnimation();
    }

    void SkinTutorial()
    {
        // Triggers once ahriLevel reaches 10, e.g. at level 10 but not at 9.
        if(DataManager.Instance.skinTutorialClear == false && DataManager.Instance.ahriLevel >= 10)
        {
            // Reuses the storage panel and Text from the storage step, replacing its text.
            storageTutorial.SetActive(true);
            storageTutorialET.OpenCloseObjectAnimation();
            if(SaveAndLoad.languageNum == 1)
            {
                storageTutorialText.text = "획득한 스킨을 나무집에서 입어볼 수 있어요!";
            }
            else if(SaveAndLoad.languageNum == 2)
            {
                storageTutorialText.font = arialFont;
                storageTutorialText.text = "你可以在树屋里选择皮肤!";
            }
            else
            {
                storageTutorialText.text = "You can select skin in the tree house!";
            }
            // Like the other delayed closes, this string must match the method name exactly.
            Invoke("CloseSkinTutorial", 3);
            DataManager.Instance.skinTutorialClear = true;
        }
    }

    void CloseSkinTutorial()
    {
        storageTutorialET.OpenCloseObjectAnimation();
    }
}
