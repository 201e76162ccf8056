/*
 * Shows localized tutorial popups during the stage. Both coroutines activate a panel, play its
 * tween to open it, pick text by SaveAndLoad.languageNum, wait closeTime, then play the same tween
 * again to close it. The boss tutorial also records in DataManager that the stage tutorial is
 * done.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class StageTutorial : MonoBehaviour {

    public GameObject qTutorial;
    public EasyTween qTutorialET;
    public Text qTutorialText;

    public GameObject wTutorial;
    public EasyTween wTutorialET;
    public Text wTutorialText;

    public GameObject erTutorial;
    public EasyTween erTutorialET;
    public Text erTutorialText;

    public GameObject bossTutorial;
    public EasyTween bossTutorialET;
    public Text bossTutorialText;

    public float closeTime = 3f;

    public Font arialFont;

    public IEnumerator OpenSkillTutorial(int waveNum, float delay)
    {
        yield return new WaitForSeconds(delay);

        EasyTween tutorialET;
        // Wave 1 shows Q and wave 2 shows W. Any other number, including 0 or a negative, shows
        // the E and R panel.
        if (waveNum == 1)
        {
            tutorialET = qTutorialET;
            ShowTutorial(qTutorial, qTutorialET, qTutorialText,
                "Q를 눌러보세요!\n기만의 구슬이 적을 꿰뚫고 되돌아와요.",
                "按Q!\n欺诈宝珠穿过敌人再飞回来.",
                "Tap Q!\nOrb of Deception pierces enemies and comes back.");
        }
        else if (waveNum == 2)
        {
            tutorialET = wTutorialET;
            ShowTutorial(wTutorial, wTutorialET, wTutorialText,
                "W를 눌러보세요!\n여우불이 적을 공격하고 밀어내요.",
                "按W!\n狐火攻击敌人并击退他们.",
                "Tap W!\nFoxfire strikes enemies and pushes them back.");
        }
        else
        {
            tutorialET = erTutorialET;
            ShowTutorial(erTutorial, erTutorialET, erTutorialText,
                "E: 매혹으로 체력을 회복하고 받는 피해를 줄여요.\nR: 혼령 질주! 돌진 중에는 밀려나지 않아요.",
                "E: 魅惑恢复生命并减少伤害.\nR: 灵魄突袭! 冲刺时不会被击退.",
                "E: Charm heals Ahri and reduces damage.\nR: Spirit Rush! While rushing, Ahri is immune to knockback.");
        }

        yield return new WaitForSeconds(closeTime);
        tutorialET.OpenCloseObjectAnimation();
    }

    public IEnumerator OpenBossTutorial()
    {
        ShowTutorial(bossTutorial, bossTutorialET, bossTutorialText,
            "보스가 나타났어요!\n보스를 물리치고 포로를 구출하세요!",
            "首领来了!\n打败它, 救出魄罗!",
            "The boss is coming!\nDefeat it and rescue the Poro!");
        // The flag is set as the popup opens, before it closes.
        DataManager.Instance.stageTutorialClear = true;

        yield return new WaitForSeconds(closeTime);
        bossTutorialET.OpenCloseObjectAnimation();
    }

    void ShowTutorial(GameObject tutorial, EasyTween tutorialET, Text tutorialText, string korText, string chtText, string engText)
    {
        tutorial.SetActive(true);
        tutorialET.OpenCloseObjectAnimation();
        // 1 is Korean and 2 is Chinese with arialFont; anything else is English. The font changes
        // only for Chinese, so that text object keeps arialFont afterwards.
        if (SaveAndLoad.languageNum == 1)
        {
            tutorialText.text = korText;
        }
        else if (SaveAndLoad.languageNum == 2)
        {
            tutorialText.font = arialFont;
            tutorialText.text = chtText;
        }
        else
        {
            tutorialText.text = engText;
        }
    }
}
