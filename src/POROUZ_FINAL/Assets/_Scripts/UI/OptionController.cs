/*
 * Drives the in-game options and help overlays: it sets localized labels once at start, toggles
 * music and effects on and off, pages through a seven-page help panel, and forwards give-up, rank
 * and social-link button clicks. Opening the options panel in the "stage" scene saves the current
 * time scale and freezes time, and closing it restores the saved value, so the two calls must be
 * paired. Sound state lives in DataManager's bgmOff and sfxOff flags, which the button sprites
 * mirror. SaveAndLoad.languageNum selects the text and, for value 2, swaps every label to
 * arialFont.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class OptionController : MonoBehaviour
{
    public GameObject optionPanel;
    public GameObject giveupButton;
    public Image bgmImage;
    public Image sfxImage;
    public Sprite onSprite;
    public Sprite offSprite;

    public GameObject helpPanel;
    public Image helpImage;
    public Text helpTitleText;
    public Text helpExplanationText;
    /// <summary>
    /// Indexed directly by page number, so it must hold at least seven sprites for pages 0 through
    /// 6.
    /// </summary>
    public Sprite[] helpSprite;
    /// <summary>
    /// Current help page, kept between 0 and 6 by ChangeHelpPage's wraparound; starts at 0.
    /// </summary>
    int helpPageNum;

    public Text settingText;
    public Text helpText;
    public Text rankText;
    public Text giveupText;
    public Text facebookText;
    public Text helpPanelTitleText;

    public EasyTween optionTween;
    public EasyTween helpTween;

    public Font arialFont;

    /// <summary>
    /// Time scale saved when the stage is paused by OpenOptionPanel and written back by
    /// CloseOptionPanel; 1 until the first pause.
    /// </summary>
    float tempTimescale = 1f;

    private void Start()
    {
        // Language Setting
        SetLanguage();
    }

    /// <summary>
    /// Private and called only from Start, so a language change made later does not relabel these
    /// texts until this component starts again.
    /// </summary>
    void SetLanguage()
    {
        // Any languageNum other than 1 or 2 falls through to the English labels.
        if (SaveAndLoad.languageNum == 1)
        {
            settingText.text = "설정";
            helpText.text = "도움말";
            rankText.text = "랭크";
            giveupText.text = "포기";
            facebookText.text = "팔로우하시고 묘한게임들을 찾아보세요 :)";
            helpPanelTitleText.text = "도움말";
        }
        else if(SaveAndLoad.languageNum == 2)
        {
            // Fonts are replaced only in this branch, so the assigned fonts must be set before the
            // text for the characters to render.
            settingText.font = arialFont;
            helpText.font = arialFont;
            rankText.font = arialFont;
            giveupText.font = arialFont;
            facebookText.font = arialFont;
            helpPanelTitleText.font = arialFont;

            settingText.text = "设定";
            helpText.text = "说明";
            rankText.text = "等级";
            giveupText.text = "放弃";
            facebookText.text = "寻找更多的游戏 :)";
            helpPanelTitleText.text = "说明";
        }
        else
        {
            settingText.text = "Setting";
            helpText.text = "Help";
            rankText.text = "Rank";
            giveupText.text = "Give up";
            facebookText.text = "Follow to seek out more games :)";
            helpPanelTitleText.text = "Help";
        }
    }

    /// <summary>
    /// Refuses to open while the stage tutorial is not cleared or while time is already stopped;
    /// the second check also means the value saved below is never 0.
    /// </summary>
    public void OpenOptionPanel()
    {
        // Oasis tutorial 진행 중 or 게임 정지 상태 시 옵션 창 비활성화
        if (!DataManager.Instance.stageTutorialClear || Time.timeScale == 0)
            return;

        optionTween.OpenCloseObjectAnimation();

        SoundManager.Instance.ClickSound();

        // 옵션 패널 사운드 버튼 상태 세팅
        SetSoundButton();

        // Oasis : 포기 버튼 비활성화 / stage : 일시정지 후 포기 버튼 활성화
        if (SceneManager.GetActiveScene().name == "farm")
        {
            optionPanel.SetActive(true);
            giveupButton.SetActive(false);
        }
        else if (SceneManager.GetActiveScene().name == "stage")
        {
            // Stage 일시정지
            tempTimescale = Time.timeScale;
            Time.timeScale = 0;
            
            optionPanel.SetActive(true);
            giveupButton.SetActive(true);
        }
    }

    /// <summary>
    /// Unlike OpenOptionPanel this has no guard, so it runs the tween and sound in any state; only
    /// "stage" touches the time scale.
    /// </summary>
    public void CloseOptionPanel()
    {
        optionTween.OpenCloseObjectAnimation();

        SoundManager.Instance.ClickSound();

        // Stage : tempTimescale 복구
        if (SceneManager.GetActiveScene().name == "farm")
        {
        }
        else if (SceneManager.GetActiveScene().name == "stage")
        {
            // Restores whatever OpenOptionPanel saved; if called without a prior stage pause it
            // writes the default 1.
            Time.timeScale = tempTimescale;
        }
    }

    /// <summary>
    /// Refreshes both sprites from DataManager each time the panel opens, so changes made elsewhere
    /// show up correctly.
    /// </summary>
    void SetSoundButton()
    {
        //bool가 아닐 때 true ~> on
        if (!DataManager.Instance.bgmOff)
            bgmImage.sprite = onSprite;
        else
            bgmImage.sprite = offSprite;

        if (!DataManager.Instance.sfxOff)
            sfxImage.sprite = onSprite;
        else
            sfxImage.sprite = offSprite;
    }

    //true : bgm / false : sfx
    public void ChangeSoundState(bool bgm)
    {
        // Each branch flips its flag and applies the matching volume and sprite together, keeping
        // the flag, the audio source and the button in step.
        if (bgm)
        {
            if (!DataManager.Instance.bgmOff)
            {
                DataManager.Instance.bgmOff = true;
                // Muting sets volume to 0 and unmuting always sets it to 1, so any earlier volume
                // level other than full is not kept.
                SoundManager.Instance.BGMSource.volume = 0f;
                bgmImage.sprite = offSprite;
            }
            else
            {
                DataManager.Instance.bgmOff = false;
                SoundManager.Instance.BGMSource.volume = 1f;
                bgmImage.sprite = onSprite;
            }
        }
        else
        {
            if (!DataManager.Instance.sfxOff)
            {
                DataManager.Instance.sfxOff = true;
                SoundManager.Instance.SFXSource.volume = 0f;
                sfxImage.sprite = offSprite;
            }
            else
            {
                DataManager.Instance.sfxOff = false;
                SoundManager.Instance.SFXSource.volume = 1f;
                sfxImage.sprite = onSprite;
            }
        }
    }

    public void OpenHelpPanel()
    {
        // Shows the first page each time the panel opens; helpPageNum itself is not changed here.
        helpTween.OpenCloseObjectAnimation();

        SetHelpPage(0);
        SoundManager.Instance.ClickSound();
        helpPanel.SetActive(true);
    }

    public void CloseHelpPanel()
    {
        helpTween.OpenCloseObjectAnimation();

        SoundManager.Instance.ClickSound();
        helpPanel.SetActive(false);
    }

    /// <summary>
    /// Steps one page forward or back with wraparound: from 6, next gives 7, which becomes 0; from
    /// 0, previous gives -1, which becomes 6.
    /// </summary>
    public void ChangeHelpPage(bool next)
    {
        SoundManager.Instance.ClickSound();

        if (next)
        {
            helpPageNum++;
            if (helpPageNum > 6)
            {
                helpPageNum = 0;
            }
            SetHelpPage(helpPageNum);
        }
        else
        {
            helpPageNum--;
            if (helpPageNum < 0)
            {
                helpPageNum = 6;
            }
            SetHelpPage(helpPageNum);
        }
    }

    /// <summary>
    /// Sets the sprite first, then the title, explanation and image size for the current language;
    /// a pageNum outside 0 to 6 that still fits helpSprite reaches the default case and leaves the
    /// old texts and size in place.
    /// </summary>
    void SetHelpPage(int pageNum)
    {
        // Indexes the array without a range check, so pageNum must be inside helpSprite's bounds
        // or this throws before any text changes.
        helpImage.sprite = helpSprite[pageNum];
        if (SaveAndLoad.languageNum == 1)
        {
            // 한국어
            switch (pageNum)
            {
                case 0:
                    helpTitleText.text = "목표";
                    helpExplanationText.text = "보스를 처치하고 포로를 구출하세요!";
                    // Pages 0 and 6 use a 100 by 100 image and pages 1 to 5 use 100 by 136, the
                    // same in every language.
                    helpImage.rectTransform.sizeDelta = new Vector2(100, 100);
                    break;
                case 1:
                    helpTitleText.text = "할퀴기";
                    helpExplanationText.text = "적과 부딪히면 공격력의 100% 피해를 입힙니다.";
                    helpImage.rectTransform.sizeDelta = new Vector2(100, 136);
                    break;
                case 2:
                    helpTitleText.text = "현혹의 구슬";
                    // Ratios from ExpManager are turned into percentages rounded to whole numbers,
                    // e.g. a QRatio of 0.75 shows as 75 and 0.333 as 33.
                    helpExplanationText.text = "구슬이 왕복하며 주문력의 " + (ExpManager.Instance.QRatio * 100).ToString("0") + "% 피해를 입힙니다.";
                    helpImage.rectTransform.sizeDelta = new Vector2(100, 136);
                    break;
                case 3:
                    helpTitleText.text = "여우불";
                    helpExplanationText.text = "여우불을 발사합니다.\n여우불 하나 당 주문력의 " + (ExpManager.Instance.WRatio * 100).ToString("0") + "% 피해를 입힙니다.";
                    helpImage.rectTransform.sizeDelta = new Vector2(100, 136);
                    break;
                case 4:
                    helpTitleText.text = "매혹";
                    // Duration uses format "0.#", so 2.5 seconds shows as 2.5 and 3 seconds as 3,
                    // while heal rate and damage reduction are whole percentages.
                    helpExplanationText.text = "주문력의 " + (ExpManager.Instance.E_healRateByAP * 100).ToString("0") + "% 만큼 체력을 회복합니다.\n" + ExpManager.Instance.E_durationTime.ToString("0.#") + "초 동안 입는 피해가 " + (ExpManager.Instance.E_damageDown*100).ToString("0") + "% 감소합니다";
                    helpImage.rectTransform.sizeDelta = new Vector2(100, 136);
                    break;
                case 5:
                    helpTitleText.text = "혼령 질주";
                    helpExplanationText.text = "전방으로 질주하며 모든 투사체를 파괴합니다.\n질주하는 동안 넉백을 당하지 않습니다.";
                    helpImage.rectTransform.sizeDelta = new Vector2(100, 136);
                    break;
                case 6:
                    helpTitleText.text = "마법 공학 포탈";
                    helpExplanationText.text = "낮은 확률로 마법 공학 포탈이 등장합니다.\n포탈을 눌러 무작위 아군의 지원을 받으세요!";
                    helpImage.rectTransform.sizeDelta = new Vector2(100, 100);
                    break;
                default:
                    break;
            }
        }
        else if(SaveAndLoad.languageNum == 2)
        {
            // Only this language branch swaps the help fonts, matching the label font swap in
            // SetLanguage.
            helpTitleText.font = arialFont;
            helpExplanationText.font = arialFont;

            // 中文
            switch (pageNum)
            {
                case 0:
                    helpTitleText.text = "击败";
                    helpExplanationText.text = "击败boss并拯救魄罗!";
                    helpImage.rectTransform.sizeDelta = new Vector2(100, 100);
                    break;
                case 1:
                    helpTitleText.text = "抓";
                    helpExplanationText.text = "100%普攻伤害.";
                    helpImage.rectTransform.sizeDelta = new Vector2(100, 136);
                    break;
                case 2:
                    helpTitleText.text = "宝珠";
                    helpExplanationText.text = "造成 " + (ExpManager.Instance.QRatio * 100).ToString("0") + "% 的魔法伤害.";
                    helpImage.rectTransform.sizeDelta = new Vector2(100, 136);
                    break;
                case 3:
                    helpTitleText.text = "狐火";
                    helpExplanationText.text = "魅火对附近敌人造成伤害.\n每股造成 " + (ExpManager.Instance.WRatio * 100).ToString("0") + "% 魔法伤害.";
                    helpImage.rectTransform.sizeDelta = new Vector2(100, 136);
                    break;
                case 4:
                    helpTitleText.text = "魅惑";
                    // Same values as the other languages but in a different order, with damage
                    // reduction before duration.
                    helpExplanationText.text = "恢复 " + (ExpManager.Instance.E_healRateByAP * 100).ToString("0") + "% 能力的生命值.\n并抵挡 " + (ExpManager.Instance.E_damageDown * 100).ToString("0") + "%伤害, 持续 " + ExpManager.Instance.E_durationTime.ToString("0.#") + "秒.";
                    helpImage.rectTransform.sizeDelta = new Vector2(100, 136);
                    break;
                case 5:
                    helpTitleText.text = "灵魂突袭";
                    helpExplanationText.text = "阿狸不受[炮弹\n,不被击退.";
                    helpImage.rectTransform.sizeDelta = new Vector2(100, 136);
                    break;
                case 6:
                    helpTitleText.text = "海克斯科技传送门";
                    helpExplanationText.text = "低几率海克斯科技传送门\n点击并获得强力的辅助!";
                    helpImage.rectTransform.sizeDelta = new Vector2(100, 100);
                    break;
                default:
                    break;
            }
        }
        else
        {
            // 영어
            switch (pageNum)
            {
                case 0:
                    helpTitleText.text = "Objective";
                    helpExplanationText.text = "Defeat boss and rescue Poro!";
                    helpImage.rectTransform.sizeDelta = new Vector2(100, 100);
                    break;
                case 1:
                    helpTitleText.text = "Scratch";
                    helpExplanationText.text = "Deals 100% Attack Damage when you hit an enemy.";
                    helpImage.rectTransform.sizeDelta = new Vector2(100, 136);
                    break;
                case 2:
                    helpTitleText.text = "Orb of Deception";
                    helpExplanationText.text = "Send returning orb dealing " + (ExpManager.Instance.QRatio * 100).ToString("0") + "% Magic Damage.";
                    helpImage.rectTransform.sizeDelta = new Vector2(100, 136);
                    break;
                case 3:
                    helpTitleText.text = "Foxfire";
                    helpExplanationText.text = "Fire Fox fires to nearest enemy.\nEach Fox fire deals " + (ExpManager.Instance.WRatio * 100).ToString("0") + "% Magic Damage.";
                    helpImage.rectTransform.sizeDelta = new Vector2(100, 136);
                    break;
                case 4:
                    helpTitleText.text = "Charm";
                    // Damage reduction is read from E_damageDown times 100, so 0.3 appears as 30.
                    helpExplanationText.text = "Heal Health equal to " + (ExpManager.Instance.E_healRateByAP * 100).ToString("0") + "% Ability Point.\nDamage reduced by " + (ExpManager.Instance.E_damageDown * 100).ToString("0") + "%" + " for " + ExpManager.Instance.E_durationTime.ToString("0.#") + " seconds.";
                    helpImage.rectTransform.sizeDelta = new Vector2(100, 136);
                    break;
                case 5:
                    helpTitleText.text = "Spirit Rush";
                    helpExplanationText.text = "Ahri rushes destroying projectiles.\nWhile rushing, Ahri is immune to knockback.";
                    helpImage.rectTransform.sizeDelta = new Vector2(100, 136);
                    break;
                case 6:
                    helpTitleText.text = "Hex-Tech Portal";
                    helpExplanationText.text = "Hex-Tech Portal appears with low probability.\nPress portal to get support from random ally!";
                    helpImage.rectTransform.sizeDelta = new Vector2(100, 100);
                    break;
                default:
                    break;
            }
        }
        
    }

    /// <summary>
    /// Hides both panels and forces time back to 1 rather than restoring tempTimescale, since the
    /// stage ends here instead of resuming.
    /// </summary>
    public void ClickGiveUpButton()
    {
        // 전부 비활성화
        helpPanel.SetActive(false);
        optionPanel.SetActive(false);

        // 게임 속도 다시 1로
        Time.timeScale = 1;

        // 클릭 사운드 재생
        SoundManager.Instance.ClickSound();

        //GameManager의 GameOver 호출
        if(GameObject.Find("GameManager") != null)
        {
            // Looks the object up by name three times; the null check above skips the result
            // screen in scenes without a GameManager object, and SetResultVisual(false) is called
            // before ShowResultPanel.
            GameObject.Find("GameManager").GetComponent<GameManager>().SetResultVisual(false);
            GameObject.Find("GameManager").GetComponent<GameManager>().ShowResultPanel();
        }
    }

    public void ClickRankButton()
    {
        SoundManager.Instance.ClickSound();

        // Plays the click sound before handing off to the leaderboard posting call.
        GPGSManager.Instance.PostRankScoreToLeaderBoard();
    }

    /// <summary>
    /// The flag picks which of two fixed external pages opens; true opens the first, false the
    /// second.
    /// </summary>
    public void ClickFacebookButton(bool quatavia)
    {
        // 클릭 사운드 재생
        SoundManager.Instance.ClickSound();

        if(quatavia){
            Application.OpenURL("https://social.example/developer-page");
        }
        else{
            Application.OpenURL("https://social.example/studio-page");
        }
        
    }
}
