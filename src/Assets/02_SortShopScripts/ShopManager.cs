/*
 * Runs an upgrade shop of six items, indexed 0–5 in parallel across shopPro (computed values),
 * shopList (UI widgets) and DataManager.Instance.itemLevel (saved levels). Start sets the
 * localized title, rebuilds each item's total ability from its saved level and computes every
 * price. UpgradeItem spends gold, adds one level's ability gain, raises the level, then recomputes
 * prices and redraws both the shop rows and the farm text through FarmManager. Items 0–3 share a
 * three-tier price curve, while items 4 and 5 use their own exponential weights.
 * SetItemAbilityToIngame passes the totals of items 0–3 on to ExpManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour
{
    #region shopList 클래스
    /// <summary>
    /// UI widgets for one shop row; entry i shows shopPro[i] and DataManager.Instance.itemLevel[i].
    /// </summary>
    [System.Serializable]
    public class ShopList
    {
        public Text shopLevelText;     // (Lv. #)
        public Text shopTitleText;     // (이름)
        public Text currentSumPointText; // 합산치
        public Image bonusStateImage;
        public Text priceText;
    }
    #endregion

    #region shopProperty 클래스
    /// <summary>
    /// Per-item settings and results: basicAbility, increaseAmount and basicPrice feed the formulas
    /// below, while sumAbility and currentPrice are derived in this class from the item level.
    /// </summary>
    [System.Serializable]
    public class ShopProperty
    {
        public string korName;
        public string engName;
        public string chtdName;
        public string korAbilityName;
        public string engAbilityName;
        public string chtdAbilityName;
        public double basicAbility;
        public double basicPrice;
        public double increaseAmount;
        public double sumAbility;
        public double currentPrice;
    }
    #endregion
    private FarmManager farmManager;
    public Text shopTitleText;

    public Font arialFont;

    /// <summary>
    /// Price growth per level for items 0–3: the first weight applies up to level 150, the second
    /// from 151 to 200, the third beyond 200 (see ReplacePow).
    /// </summary>
    public float increasePriceWeight = 1.057f;
    public float increasePriceWeightSecond = 1.03f;
    public float increasePriceWeightThird = 1.01f;

    /// <summary>
    /// Per-level price multipliers for item 4 and item 5 respectively.
    /// </summary>
    public float increasePriceWeightForPoroGold = 1.5f;
    public float increasePriceWeightForPoroGoldCookie = 1.2f;
    /// <summary>
    /// Flat amount added once to item 4's total ability on top of its per-level gains.
    /// </summary>
    public double poroBasicProduceGoldAmount = 10d;

    public ShopProperty[] shopPro = new ShopProperty[6];  // 저장되는 데이터
    public ShopList[] shopList = new ShopList[6];     // 인터페이스 데이터

    void Awake()
    {
        // GameObject.Find returns null when no object of that name exists, so the scene must
        // contain "FarmManager" with a FarmManager component or this throws.
        farmManager = GameObject.Find("FarmManager").GetComponent<FarmManager>();
    }
    private void Start()
    {
        // Abilities are built before prices. InitCalculateCurrentState accumulates with +=, so it
        // must run only once per load.
        SetShopLanguage();
        InitCalculateCurrentState();
        ItemCalculatePrice();
    }
    #region text setting

    private void SetShopLanguage()
    {
        if (SaveAndLoad.languageNum == 1)
        {
            shopTitleText.text = "상점";
        }
        else if(SaveAndLoad.languageNum == 2)
        {
            shopTitleText.font = arialFont;
            shopTitleText.text = "市场";
        }
        else
        {
            shopTitleText.text = "Market";
        }
    }

    public void ResetShopText()
    {
        if (SaveAndLoad.languageNum == 1)
        {
            // Items 0–4 show their total as a whole number; item 5 is handled after the loop
            // because it is shown as a percentage.
            for (int i = 0; i < 5; i++)
            {
                shopList[i].shopLevelText.text = "Lv. " + DataManager.Instance.itemLevel[i];
                shopList[i].shopTitleText.text = string.Empty + shopPro[i].korName;
                shopList[i].currentSumPointText.text = string.Empty + shopPro[i].korAbilityName + " " + shopPro[i].sumAbility.ToString("0");
                // Fill steps through 0.2 per level and restarts every five levels: level 1 gives
                // 0.2, level 5 gives 1.0, level 6 gives 0.2 again. Level 0 gives (-1 % 5) + 1 = 0
                // in C#, so the bar is empty.
                shopList[i].bonusStateImage.fillAmount = (float)((DataManager.Instance.itemLevel[i] - 1) % 5 + 1) * 0.2f;
                shopList[i].priceText.text = string.Empty + shopPro[i].currentPrice.ToString("#,##0");
            }

            shopList[5].shopLevelText.text = "Lv. " + DataManager.Instance.itemLevel[5];
            shopList[5].shopTitleText.text = string.Empty + shopPro[5].korName;
            // sumAbility is a fraction here, e.g. 0.125 becomes "+12.5%", with at most two
            // decimals.
            shopList[5].currentSumPointText.text = string.Empty + shopPro[5].korAbilityName
                + " +" + (shopPro[5].sumAbility * 100).ToString("0.##") + "%";
            shopList[5].bonusStateImage.fillAmount = (float)((DataManager.Instance.itemLevel[5] - 1) % 5 + 1) * 0.2f;
            shopList[5].priceText.text = string.Empty + shopPro[5].currentPrice.ToString("#,##0");
        }
        else if (SaveAndLoad.languageNum == 2)
        {
            for (int i = 0; i < 5; i++)
            {
                // Language 2 switches the title and ability labels to arialFont before setting the
                // text.
                shopList[i].shopTitleText.font = arialFont;
                shopList[i].currentSumPointText.font = arialFont;
                shopList[i].shopLevelText.text = "Lv. " + DataManager.Instance.itemLevel[i];
                shopList[i].shopTitleText.text = string.Empty + shopPro[i].chtdName;
                shopList[i].currentSumPointText.text = string.Empty + shopPro[i].chtdAbilityName + " " + shopPro[i].sumAbility.ToString("0");
                shopList[i].bonusStateImage.fillAmount = (float)((DataManager.Instance.itemLevel[i] - 1) % 5 + 1) * 0.2f;
                shopList[i].priceText.text = string.Empty + shopPro[i].currentPrice.ToString("#,##0");
            }

            shopList[5].shopTitleText.font = arialFont;
            shopList[5].currentSumPointText.font = arialFont;
            shopList[5].shopLevelText.text = "Lv. " + DataManager.Instance.itemLevel[5];
            shopList[5].shopTitleText.text = string.Empty + shopPro[5].chtdName;
            shopList[5].currentSumPointText.text = string.Empty + shopPro[5].chtdAbilityName
                + " +" + (shopPro[5].sumAbility * 100).ToString("0.##") + "%";
            shopList[5].bonusStateImage.fillAmount = (float)((DataManager.Instance.itemLevel[5] - 1) % 5 + 1) * 0.2f;
            shopList[5].priceText.text = string.Empty + shopPro[5].currentPrice.ToString("#,##0");
        }
        else
        {
            for (int i = 0; i < 5; i++)
            {
                shopList[i].shopLevelText.text = "Lv. " + DataManager.Instance.itemLevel[i];
                shopList[i].shopTitleText.text = string.Empty + shopPro[i].engName;
                shopList[i].currentSumPointText.text = string.Empty + shopPro[i].engAbilityName + " " + shopPro[i].sumAbility.ToString("0");
                shopList[i].bonusStateImage.fillAmount = (float)((DataManager.Instance.itemLevel[i] - 1) % 5 + 1) * 0.2f;
                shopList[i].priceText.text = string.Empty + shopPro[i].currentPrice.ToString("#,##0");
            }

            shopList[5].shopLevelText.text = "Lv. " + DataManager.Instance.itemLevel[5];
            shopList[5].shopTitleText.text = string.Empty + shopPro[5].engName;
            shopList[5].currentSumPointText.text = string.Empty + shopPro[5].engAbilityName
                + " +" + (shopPro[5].sumAbility * 100).ToString("0.##") + "%";
            shopList[5].bonusStateImage.fillAmount = (float)((DataManager.Instance.itemLevel[5] - 1) % 5 + 1) * 0.2f;
            shopList[5].priceText.text = string.Empty + shopPro[5].currentPrice.ToString("#,##0");
        }

    }
    #endregion

    #region current state initiate
    /// <summary>
    /// For each item, adds the ability of every level from 0 to level−1: each step gives
    /// basicAbility plus floor(j/5)·increaseAmount·basicAbility. Example: basic 10, increase 0.5,
    /// level 7 gives 5·10 for j=0..4 and 2·15 for j=5,6, so 80 in total.
    /// </summary>
    void InitCalculateCurrentState()
    {
        for (int i = 0; i < DataManager.Instance.itemLevel.Length; i++)
        {
            for (int j = 0; j < DataManager.Instance.itemLevel[i]; j++)
            {
                // The cast truncates, which equals floor here because j is never negative,
                // matching the FloorToInt used in UpgradeItem.
                shopPro[i].sumAbility += (int)((float)j / 5) * shopPro[i].increaseAmount * shopPro[i].basicAbility + shopPro[i].basicAbility;
            }
        }
        // Item 4 also starts from the flat base amount, so at level 0 its total equals
        // poroBasicProduceGoldAmount.
        shopPro[4].sumAbility += poroBasicProduceGoldAmount;
    }
    #endregion

    #region upgrade item

    /// <summary>
    /// With too little gold, only the error sound plays and nothing changes. An exact amount is
    /// enough because the check is &gt;=. An itemNum outside 0–5 throws.
    /// </summary>
    public void UpgradeItem(int itemNum)
    {
        if (DataManager.Instance.currentGold >= shopPro[itemNum].currentPrice)
        {
            SoundManager.Instance.BuySound();

            DataManager.Instance.currentGold -= shopPro[itemNum].currentPrice;  // 골드 변경

            // Uses the level before it is raised, the same j that the rebuild loop would use, so
            // step-by-step upgrades reach the same total as InitCalculateCurrentState.
            shopPro[itemNum].sumAbility += Mathf.FloorToInt(DataManager.Instance.itemLevel[itemNum] / 5f) * shopPro[itemNum].increaseAmount * shopPro[itemNum].basicAbility + shopPro[itemNum].basicAbility; // 공격력 혹은 데미지 변경

            DataManager.Instance.itemLevel[itemNum]++; // 레벨 상승

            // Prices must follow the level increase because they depend on the new level, and the
            // text refresh follows so it shows the new price.
            ItemCalculatePrice(); // 가격 변경

            ResetShopText();

            farmManager.ResetText();
        }
        else
        {
            SoundManager.Instance.ErrorSound();
        }
    }
    # endregion

    #region item calculate price
    /// <summary>
    /// Items 0–3 cost basicPrice·ReplacePow(level) + level·basicPrice·0.5. Example: basic 100 at
    /// level 2 gives 100·1.057² ≈ 111.72 plus 100, so 211.72, shown as "212". At level 0 every item
    /// costs exactly basicPrice.
    /// </summary>
    void ItemCalculatePrice()
    {
        for (int i = 0; i < 4; i++)
        {
            shopPro[i].currentPrice = shopPro[i].basicPrice * ReplacePow(increasePriceWeight, DataManager.Instance.itemLevel[i]) + DataManager.Instance.itemLevel[i] * shopPro[i].basicPrice * 0.5;
        }

        shopPro[4].currentPrice = shopPro[4].basicPrice * Mathf.Pow(increasePriceWeightForPoroGold, DataManager.Instance.itemLevel[4]);

        shopPro[5].currentPrice = shopPro[5].basicPrice * Mathf.Pow(increasePriceWeightForPoroGoldCookie, DataManager.Instance.itemLevel[5]);
    }

    /// <summary>
    /// Piecewise power that keeps the curve continuous at the boundaries: level 160 gives
    /// weight¹⁵⁰·1.03¹⁰, and level 210 gives weight¹⁵⁰·1.03⁵⁰·1.01¹⁰. Only the first tier uses the
    /// passed weight; the later tiers read the fields.
    /// </summary>
    float ReplacePow(float increaseWeight, float currentLevel)
    {
        if (currentLevel <= 150)
            return Mathf.Pow(increaseWeight, currentLevel);
        else if (currentLevel > 150f && currentLevel <= 200f)
            return Mathf.Pow(increaseWeight, 150) * Mathf.Pow(increasePriceWeightSecond, currentLevel - 150);
        else
            return Mathf.Pow(increaseWeight, 150) * Mathf.Pow(increasePriceWeightSecond, 50) * Mathf.Pow(increasePriceWeightThird, currentLevel - 200);
    }
    #endregion

    #region set ingame ability
    /// <summary>
    /// Only indexes 0–3 are sent; the totals of items 4 and 5 are not passed to ExpManager here.
    /// </summary>
    public void SetItemAbilityToIngame()
    {
        // 0 fish 1 extra, 2 sp energy restoration, 3 poro max limit, , 4 poro produce gold amount
        for (int i = 0; i < 4; i++)
        {
            ExpManager.Instance.SetItemAbility(i, shopPro[i].sumAbility);
        }
    }
    #endregion
}
