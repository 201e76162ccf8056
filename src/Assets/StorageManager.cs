/*
 * Shows the tree-house storage screen: the four stat totals, the owned collection cards and skin
 * cards, and which skin is worn. Awake finds the ShopManager before Start runs; Start then sets
 * the title language, fills card texts and shows owned cards, in that order. ResetStorageInfo
 * refreshes the stat texts and the worn-skin marker when it is called. WearSkin only records the
 * chosen skin, so the display changes on the next ResetStorageInfo call. Language, skin and card
 * data are read from the static SaveAndLoad and the DataManager and ExpManager singletons.
 */
using UnityEngine;
using UnityEngine.UI;

public class StorageManager : MonoBehaviour
{
	/// <summary>
	/// Looked up by object name in Awake, so the scene must hold an object called "ShopManager"
	/// with that component, or this stays null and ResetStorageInfo fails.
	/// </summary>
	ShopManager shopManager;
	//나무 집의 각 정보들
	public Text adText;
	public Text apText;
	public Text hpText;
	public Text dpText;

	//수집품 카드
	public GameObject[] cardGB;
	[System.Serializable]
	public class CardList
	{
		public Text titleText;
		public Text explanationText;
	}
	/// <summary>
	/// Each entry's index matches the index into ExpManager.Instance.cardPro and
	/// DataManager.Instance.cardLevel used by SetCardInfo.
	/// </summary>
	public CardList[] cardList;

	//스킨카드
	public GameObject[] skinCardGB;
	[System.Serializable]
	public class SkinCardList
	{
		public Text titleText;
		public Text explanationText;
        public GameObject wearImage;
	}
	/// <summary>
	/// Indexed by skin number, the same index used for skinPro, possessSkin and currentSkinNum.
	/// </summary>
	public SkinCardList[] skinCardList;

    //EN-KO-CHT
    public Text storageTitleText;
    /// <summary>
    /// Set on the Chinese texts in place of their default font.
    /// </summary>
    public Font arialFont;

    /// <summary>
    /// Awake runs before any Start, so shopManager is set before other scripts can call
    /// ResetStorageInfo from their own Start.
    /// </summary>
    private void Awake()
	{
		shopManager = GameObject.Find("ShopManager").GetComponent<ShopManager>();
	}

	void Start()
	{
		SetLanguage();
		SetCardInfo();
		ActivePossessCard ();
	}
    void SetLanguage()
    {
        // languageNum 1 selects Korean, 2 selects Chinese, and any other value falls through to
        // English.
        if (SaveAndLoad.languageNum == 1)//한국어
        {
            storageTitleText.text = "통나무 집";
        }
        else if (SaveAndLoad.languageNum == 2)//중국어
        {
            storageTitleText.font = arialFont;
            storageTitleText.text = "树屋";
        }
        else//영어
        {
            storageTitleText.text = "Tree House";
        }
    }
    /// <summary>
    /// Recomputes each shown stat as ApplyItemAbility(index) times (1 + its multiplier), adding the
    /// worn skin's increaseAmount to the multiplier only for the stats that skin boosts. Skins 1,
    /// 2, 5, 7 and 8 add a bonus; every other skin number uses the first branch with no bonus.
    /// </summary>
    public void ResetStorageInfo()
	{
		// Runs before any stat is read, so the values returned by ApplyItemAbility reflect the
		// shop items.
		shopManager.SetItemAbilityToIngame ();

        
        //스킨 적용을 고려하지 않는 경우
        if (DataManager.Instance.currentSkinNum != 1 && DataManager.Instance.currentSkinNum != 2 && DataManager.Instance.currentSkinNum != 5 && DataManager.Instance.currentSkinNum != 8 && DataManager.Instance.currentSkinNum != 7)
        {
            // Indexes 0 to 3 map to AD, AP, HP and DP. The format rounds to a whole number and
            // groups thousands by the current culture, e.g. 1234.6 shows as "1,235".
            adText.text = "" + (ExpManager.Instance.ApplyItemAbility(0) * (1 + ExpManager.Instance.multipleAD)).ToString("#,##0");
            apText.text = "" + (ExpManager.Instance.ApplyItemAbility(1) * (1 + ExpManager.Instance.multipleAP)).ToString("#,##0");
            hpText.text = "" + (ExpManager.Instance.ApplyItemAbility(2) * (1 + ExpManager.Instance.multipleHP)).ToString("#,##0");
            dpText.text = "" + (ExpManager.Instance.ApplyItemAbility(3) * (1 + ExpManager.Instance.multipleDP)).ToString("#,##0");

        }

        //ad스킨
        else if (DataManager.Instance.currentSkinNum == 1)
        {
            // Worked case: base AD 200, multipleAD 0.5, skin increaseAmount 0.25 gives 200 × 1.75
            // = 350.
            adText.text = "" + (ExpManager.Instance.ApplyItemAbility(0) * (1 + ExpManager.Instance.multipleAD + ExpManager.Instance.skinPro[DataManager.Instance.currentSkinNum].increaseAmount)).ToString("#,##0");
            apText.text = "" + (ExpManager.Instance.ApplyItemAbility(1) * (1 + ExpManager.Instance.multipleAP)).ToString("#,##0");
            hpText.text = "" + (ExpManager.Instance.ApplyItemAbility(2) * (1 + ExpManager.Instance.multipleHP)).ToString("#,##0");
            dpText.text = "" + (ExpManager.Instance.ApplyItemAbility(3) * (1 + ExpManager.Instance.multipleDP)).ToString("#,##0");
        }
        //ap스킨
        else if (DataManager.Instance.currentSkinNum == 2)
        {
            adText.text = "" + (ExpManager.Instance.ApplyItemAbility(0) * (1 + ExpManager.Instance.multipleAD)).ToString("#,##0");
            apText.text = "" + (ExpManager.Instance.ApplyItemAbility(1) * (1 + ExpManager.Instance.multipleAP + ExpManager.Instance.skinPro[DataManager.Instance.currentSkinNum].increaseAmount)).ToString("#,##0");
            hpText.text = "" + (ExpManager.Instance.ApplyItemAbility(2) * (1 + ExpManager.Instance.multipleHP)).ToString("#,##0");
            dpText.text = "" + (ExpManager.Instance.ApplyItemAbility(3) * (1 + ExpManager.Instance.multipleDP)).ToString("#,##0");
        }
        //리히티스킨
        else if (DataManager.Instance.currentSkinNum == 5)
        {
            // Skin 5 applies the same increaseAmount to AD, AP and HP, but not to DP.
            adText.text = "" + (ExpManager.Instance.ApplyItemAbility(0) * (1 + ExpManager.Instance.multipleAD + ExpManager.Instance.skinPro[DataManager.Instance.currentSkinNum].increaseAmount)).ToString("#,##0");
            apText.text = "" + (ExpManager.Instance.ApplyItemAbility(1) * (1 + ExpManager.Instance.multipleAP + ExpManager.Instance.skinPro[DataManager.Instance.currentSkinNum].increaseAmount)).ToString("#,##0");
            hpText.text = "" + (ExpManager.Instance.ApplyItemAbility(2) * (1 + ExpManager.Instance.multipleHP + ExpManager.Instance.skinPro[DataManager.Instance.currentSkinNum].increaseAmount)).ToString("#,##0");
            dpText.text = "" + (ExpManager.Instance.ApplyItemAbility(3) * (1 + ExpManager.Instance.multipleDP)).ToString("#,##0");
        }

        //빌드스킨
        else if (DataManager.Instance.currentSkinNum == 7)
        {
            adText.text = "" + (ExpManager.Instance.ApplyItemAbility(0) * (1 + ExpManager.Instance.multipleAD)).ToString("#,##0");
            apText.text = "" + (ExpManager.Instance.ApplyItemAbility(1) * (1 + ExpManager.Instance.multipleAP)).ToString("#,##0");
            hpText.text = "" + (ExpManager.Instance.ApplyItemAbility(2) * (1 + ExpManager.Instance.multipleHP)).ToString("#,##0");
            // Skin 7 raises only DP.
            dpText.text = "" + (ExpManager.Instance.ApplyItemAbility(3) * (1 + ExpManager.Instance.multipleDP + ExpManager.Instance.skinPro[DataManager.Instance.currentSkinNum].increaseAmount)).ToString("#,##0");
        }
        //패치스킨
        else if (DataManager.Instance.currentSkinNum == 8)
        {
            adText.text = "" + (ExpManager.Instance.ApplyItemAbility(0) * (1 + ExpManager.Instance.multipleAD)).ToString("#,##0");
            apText.text = "" + (ExpManager.Instance.ApplyItemAbility(1) * (1 + ExpManager.Instance.multipleAP)).ToString("#,##0");
            // Skin 8 raises only HP.
            hpText.text = "" + (ExpManager.Instance.ApplyItemAbility(2) * (1 + ExpManager.Instance.multipleHP + ExpManager.Instance.skinPro[DataManager.Instance.currentSkinNum].increaseAmount)).ToString("#,##0");
            dpText.text = "" + (ExpManager.Instance.ApplyItemAbility(3) * (1 + ExpManager.Instance.multipleDP)).ToString("#,##0");
        }


        // Clears every marker first so exactly one stays lit. Every entry needs a wearImage, or
        // this throws.
        for (int i = 0; i < skinCardList.Length; i++)
        {
            skinCardList[i].wearImage.SetActive(false);
        }
        // currentSkinNum must be a valid index into skinCardList; a value outside the array throws
        // here.
        skinCardList[DataManager.Instance.currentSkinNum].wearImage.SetActive(true);
    }


    /// <summary>
    /// Only turns cards on and never hides them. cardGB and skinCardGB must be at least as long as
    /// DataManager's cardLevel and possessSkin arrays. A null slot is skipped, as is a card whose
    /// level is 0 or below.
    /// </summary>
    void ActivePossessCard()
	{
		for (int i = 0; i < DataManager.Instance.cardLevel.Length; i++)
		{
			if (DataManager.Instance.cardLevel [i] > 0 && cardGB [i] != null)
            {
				cardGB [i].SetActive (true);
			}
		}

		for (int i = 0; i < DataManager.Instance.possessSkin.Length; i++)
		{
			if (DataManager.Instance.possessSkin [i] == true && skinCardGB [i] != null)
			{
				skinCardGB [i].SetActive (true);
			}
		}
	}

	/// <summary>
	/// Fills names and descriptions for every card slot in the chosen language. A slot whose
	/// titleText is null is skipped. Where titleText is set, explanationText must be set too.
	/// Descriptions come from the same ExpManager calls in each language; only the name field and
	/// the font differ.
	/// </summary>
	void SetCardInfo()
	{
        if (SaveAndLoad.languageNum == 1)//한국어
        {
            for (int i = 0; i < cardList.Length; i++)
            {
                if (cardList[i].titleText != null)
                {
                    // The title is the name, a line break, then a rich-text "Lv.N" in size 14. For
                    // example, level 3 puts "Lv.3" on the second line at the smaller size.
                    cardList[i].titleText.text = "" + ExpManager.Instance.cardPro[i].korName + "\n<size=14>Lv." + DataManager.Instance.cardLevel[i] + "</size>";
                    cardList[i].explanationText.text = "" + ExpManager.Instance.ReturnCardInfo(i, true);
                }
            }

            for (int i = 0; i < skinCardList.Length; i++)
            {
                if (skinCardList[i].titleText != null)
                {
                    skinCardList[i].titleText.text = "" + ExpManager.Instance.skinPro[i].korName;
                    skinCardList[i].explanationText.text = "" + ExpManager.Instance.ReturnSkinCardInfo(i);
                }
            }
        }
        else if(SaveAndLoad.languageNum == 2)//중국어
        {
            for (int i = 0; i < cardList.Length; i++)
            {
                if (cardList[i].titleText != null)
                {
                    // Both texts get arialFont before their text is set, matching the title
                    // handling in SetLanguage.
                    cardList[i].titleText.font = arialFont;
                    cardList[i].explanationText.font = arialFont;
                    cardList[i].titleText.text = "" + ExpManager.Instance.cardPro[i].chtdName + "\n<size=14>Lv." + DataManager.Instance.cardLevel[i] + "</size>";
                    cardList[i].explanationText.text = "" + ExpManager.Instance.ReturnCardInfo(i, true);
                }
            }

            for (int i = 0; i < skinCardList.Length; i++)
            {
                if (skinCardList[i].titleText != null)
                {
                    skinCardList[i].titleText.font = arialFont;
                    skinCardList[i].explanationText.font = arialFont;
                    skinCardList[i].titleText.text = "" + ExpManager.Instance.skinPro[i].chtdName;
                    skinCardList[i].explanationText.text = "" + ExpManager.Instance.ReturnSkinCardInfo(i);
                }
            }
        }
        else//영어
        {
            for (int i = 0; i < cardList.Length; i++)
            {
                if (cardList[i].titleText != null)
                {
                    cardList[i].titleText.text = "" + ExpManager.Instance.cardPro[i].engName + "\n<size=14>Lv." + DataManager.Instance.cardLevel[i] + "</size>";
                    cardList[i].explanationText.text = "" + ExpManager.Instance.ReturnCardInfo(i, true);
                }
            }

            for (int i = 0; i < skinCardList.Length; i++)
            {
                if (skinCardList[i].titleText != null)
                {
                    skinCardList[i].titleText.text = "" + ExpManager.Instance.skinPro[i].engName;
                    skinCardList[i].explanationText.text = "" + ExpManager.Instance.ReturnSkinCardInfo(i);
                }
            }
        }
	}

	/// <summary>
	/// Plays the wear sound and stores the skin number. The stat texts and wear marker stay as they
	/// are until ResetStorageInfo runs.
	/// </summary>
	public void WearSkin(int skinNum)
	{
		SoundManager.Instance.WearSound ();
		DataManager.Instance.currentSkinNum = skinNum;
	}
}
