/*
 * Keeps one scene-surviving instance, reached through the static Instance property, that holds the
 * player's stat bases, equipment values, card and skin multipliers and the experience curve. On
 * Start it rebuilds the card multipliers from DataManager's saved card levels. It then starts a
 * real-time loop that adds one second of play time to DataManager every second. Gameplay code can
 * raise one card by a level with IncreaseCardAbility, add or remove the equipped skin's bonus with
 * ApplySkinAbility, and set or read equipment stats with SetItemAbility and ApplyItemAbility. The
 * two text builders format the same levels and increments as percentages in Korean, Chinese or
 * English, chosen by SaveAndLoad.languageNum. Cards and skins are keyed by array index, so
 * cardPro, skinPro and DataManager.cardLevel must line up index for index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Only one instance survives. Awake keeps the first one and destroys later copies, so Inspector
/// values set on a duplicate placed in a later scene are thrown away with it.
/// </summary>
public class ExpManager : MonoBehaviour
{
    
    /// <summary>
    /// Only Awake sets this, on the first instance. It stays null until that Awake has run, and
    /// Unity does not fix the Awake order between objects, so another object's Awake can see null
    /// here.
    /// </summary>
    private static ExpManager instance;
    public static ExpManager Instance
    {
        get
        {
            // There is no lazy creation or lookup. Callers get null when no ExpManager has woken
            // up in the loaded scenes, and every member access through that null throws.
            return instance;
        }
    }

    /// <summary>
    /// Base experience unit for NeedExpAmount, used in both its compound and its linear term. As a
    /// public serialized field, the value saved in the Inspector replaces this initializer.
    /// </summary>
    public double basicExpAmout = 200;
    /// <summary>
    /// Growth factor that NeedExpAmount raises to the level. At 1.08 the compound term grows by
    /// about 8% per level before the linear term is added.
    /// </summary>
    public float expIncreaseRatio = 1.08f;
    public float expEnemyIncreaseRatio = 1.008f;


    /// <summary>
    /// Base stats paired with the item* fields below in the index order 0 AD, 1 AP, 2 HP, 3 DP.
    /// ApplyItemAbility and SetItemAbility both depend on this order.
    /// </summary>
    public double basicAD = 10f;
    public double basicAP = 10f;
    public double basicHP = 100f;
    public double basicDP = 0f;
    /// <summary>
    /// Equipment contributions. SetItemAbility replaces them and never adds to them. They start at
    /// zero, so ApplyItemAbility returns the bare base values until an item is set.
    /// </summary>
    public double itemAD = 0f;
    public double itemAP = 0f;
    public double itemHP = 0f;
    public double itemDP = 0f;
    public double QRatio = 1f;
    public double WRatio = 1f;

    public double E_healRateByAP = 0.5;

    public double E_damageDown = 0.5;

    /// <summary>
    /// Skin 11 moves this by exactly 2 in either direction through ApplySkinAbility.
    /// InitCardAbility never resets it, so an add without a matching removal stacks for the life of
    /// the singleton.
    /// </summary>
    public float E_durationTime = 2f;

    /// <summary>
    /// Card and skin multipliers stored as fractions, where 0.1 shows as 10% in the text builders.
    /// InitCardAbility assigns them from saved levels, and ApplySkinAbility and IncreaseCardAbility
    /// adjust them in place.
    /// </summary>
    public float multipleAD = 0f;
    public float multipleAP = 0f;
    public float multipleHP = 0f;
    public float multipleDP = 0f;
    /// <summary>
    /// Critical chance is fed by card 1 and by skin 3, on the same fractional scale as the
    /// multipliers.
    /// </summary>
    public float criticalProbability = 0f;
    /// <summary>
    /// Fed only by card 2. No skin in ApplySkinAbility touches it, so only InitCardAbility and
    /// IncreaseCardAbility change it here.
    /// </summary>
    public float criticalAdditionalDamage = 0f;
    /// <summary>
    /// Has no initializer, so it is 0 until InitCardAbility sets it from card 4. The text builders
    /// show it with a minus sign, but it is stored as a positive fraction.
    /// </summary>
    public float skillCoolTimeReduce;
    /// <summary>
    /// Card 6 and skin 10 both add to this. The texts describe it as a percent of maximum health
    /// per second.
    /// </summary>
    public float regenHP = 0f;

    /// <summary>
    /// Skin 4 adds the same amount to both reduceKnockback and increaseMovespeed, so the two fields
    /// rise and fall together when that skin is swapped.
    /// </summary>
    public float reduceKnockback = 0;
    public float increaseMovespeed = 0;
    public float increaseExp = 0;
    public float increaePoroGold = 0;
    public float increaseEnemyGold = 0;
    /// <summary>
    /// Cards 19 to 22 fill increaseQ, increaseW, increaseE and increaseR in that order.
    /// </summary>
    public float increaseQ = 0;
    public float increaseW = 0;
    public float increaseE = 0;
    public float increaseR = 0;

    /// <summary>
    /// Cards 14 to 18 feed these five fields in order, so card 14 + n always maps to magicPortal n.
    /// </summary>
    public float magicPortal0 = 0;
    public float magicPortal1 = 0;
    public float magicPortal2 = 0;
    public float magicPortal3 = 0;
    public float magicPortal4 = 0;
    /// <summary>
    /// Only skin 6 changes this value in this class. InitCardAbility leaves it alone, so rebuilding
    /// card bonuses does not reset it.
    /// </summary>
    public float portalSpawnRatioIncrease = 0;

    /// <summary>
    /// Per-card data indexed by card number. This class reads indexes 0 to 22, and ReturnCardInfo
    /// also accepts 23 and 24 without reading the array. The size 40 is only a default until the
    /// Inspector's serialized array replaces it, so the serialized length must cover every index
    /// used.
    /// </summary>
    public CardProperty[] cardPro = new CardProperty[40];

    /// <summary>
    /// Serializable so that arrays of it can be edited and saved in the Inspector.
    /// </summary>
    [System.Serializable]
    public class CardProperty
    {
        public string korName;
        public string engName;
        public string chtdName;
        /// <summary>
        /// Bonus per card level, as a fraction. A card at level L contributes L * increaseAmount,
        /// and the texts show that value times 100 as a percent.
        /// </summary>
        public float increaseAmount;
        public int maxLevel;
    }


    /// <summary>
    /// Skin bonus table indexed by DataManager.currentSkinNum. No size is set in code, so the
    /// Inspector length must reach every index read here: 0 to 8 and 10. Skins 9 and 11 use fixed
    /// values and never read the table.
    /// </summary>
    public SkinCardPorperty[] skinPro;

    [System.Serializable]
    public class SkinCardPorperty
    {
        public string korName;
        public string engName;
        public string chtdName;
        /// <summary>
        /// A skin bonus is one flat fraction with no level factor, unlike a card, whose bonus
        /// scales with its level.
        /// </summary>
        public float increaseAmount;
    }

    public Font arialFont;

    // 앱 실행 시 최초로 호출
    void Awake()
    {
        // 싱글톤 인스턴스가 비어 있는지 확인
        if(ExpManager.instance == null)
        {
            // DontDestroyOnLoad를 적용
            DontDestroyOnLoad(this.gameObject);
            // static 변수에 현재 ExpManager 인스턴스를 할당
            ExpManager.instance = this;
        }else{
            // 이미 인스턴스가 있다면, 현재 오브젝트 파괴
            DestroyObject(this.gameObject);
        }   
    }

    // 초기 설정
    void Start()
    {
        // Copies every card multiplier from DataManager.Instance.cardLevel by assignment.
        // DataManager must therefore exist and hold its loaded levels before this Start runs; a
        // null DataManager.Instance throws here.
        InitCardAbility();
        // Started once. Because the object survives scene loads, the counter keeps running across
        // scenes for as long as the singleton lives.
        StartCoroutine(SumPlayTime());
    }

    /// <summary>
    /// Endless loop with no exit. It ends only when this GameObject is deactivated or destroyed,
    /// since Unity stops a MonoBehaviour's coroutines then.
    /// </summary>
    IEnumerator SumPlayTime()
    {
        // Each pass makes one increment and one wait. The loop never builds up a backlog, so a
        // long frame hitch adds at most one count.
        while(true)
        {
            // The increment comes before the first wait, so Start counts one second at once. About
            // three real seconds after Start, the total has risen by 4.
            DataManager.Instance.sumOfPlayTime++;
            // The realtime wait ignores Time.timeScale, so setting timeScale to 0 to pause the
            // game does not stop play time from adding up.
            yield return new WaitForSecondsRealtime(1);
        }
    }
    // 다음 레벨까지 필요한 경험치양 반환
    public double NeedExpAmount(int level)
    {
         
        // Sum of a compound term, ratio^level * base, and a linear term, (level - 1) * base, minus
        // 20. With the defaults, level 1 gives 1.08 * 200 + 0 - 20 = 196, level 2 gives 233.28 +
        // 200 - 20 = 413.28, and level 0 gives 200 - 200 - 20 = -20. Mathf.Pow works in float, so
        // the compound part keeps float precision before it is widened to double.
        return Mathf.Pow(expIncreaseRatio, level) * basicExpAmout + (level-1)*basicExpAmout - 20;     
    }

    /// <summary>
    /// Overwrites one item stat with amount and does not add to it, so the caller must pass the
    /// full item total for that stat. Indexes outside 0 to 3 are ignored without any error.
    /// </summary>
    public void SetItemAbility(int itemNum, double amount)
    {
        switch(itemNum)
        {
            case 0:
                // Replacing, not adding, means equipping a second item of the same stat replaces
                // the first one's value unless the caller sums them first.
                itemAD = amount;
                break;

            case 1:
                itemAP = amount;
                break;

            case 2:
                itemHP = amount;
                break;

            case 3:
                itemDP = amount;
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Returns base plus item value for stat index 0 to 3, the same order SetItemAbility uses. For
    /// example, after SetItemAbility(2, 50) it returns 100 + 50 = 150 with the default bases. The
    /// card and skin multipliers are not applied in this method.
    /// </summary>
    public double ApplyItemAbility(int statsNum)
    {
        switch(statsNum)
        {
            case 0:
                return itemAD + basicAD;

            case 1:
                return itemAP + basicAP;

            case 2:
                return itemHP + basicHP;

            case 3:
                return itemDP + basicDP;

            default:
                // The float literal is widened to double. A caller cannot tell an unknown index
                // from a real zero, such as the default base DP returned for index 3.
                return 0f;
        }
    }

    /// <summary>
    /// Rebuilds the card fields by assignment as level * increaseAmount. This discards anything
    /// IncreaseCardAbility or ApplySkinAbility had added to the same fields. If a skin bonus is
    /// active, call ApplySkinAbility(true) again afterwards or its share in the shared fields is
    /// lost. Skin 6's portalSpawnRatioIncrease and skin 11's E_durationTime are not touched here.
    /// </summary>
    public void InitCardAbility()
    {
        // Example: cardLevel[0] = 4 with cardPro[0].increaseAmount = 0.05 gives multipleAD = 0.2.
        // That is the same total four IncreaseCardAbility(0) calls would build up from zero.
        multipleAD = DataManager.Instance.cardLevel[0] * cardPro[0].increaseAmount;
        criticalProbability = DataManager.Instance.cardLevel[1] * cardPro[1].increaseAmount;
        criticalAdditionalDamage = DataManager.Instance.cardLevel[2] * cardPro[2].increaseAmount;
        multipleAP = DataManager.Instance.cardLevel[3] * cardPro[3].increaseAmount;
        skillCoolTimeReduce = DataManager.Instance.cardLevel[4] * cardPro[4].increaseAmount;
        multipleHP = DataManager.Instance.cardLevel[5] * cardPro[5].increaseAmount;
        // Card 6 sets regenHP here. Skin 10 adds to the same field later, so the order matters:
        // rebuild cards first, then apply the skin.
        regenHP = DataManager.Instance.cardLevel[6] * cardPro[6].increaseAmount;
        multipleDP = DataManager.Instance.cardLevel[7] * cardPro[7].increaseAmount;
        // Movespeed and knockback come from separate cards, 8 and 9, but one skin, 4, raises both
        // of them.
        increaseMovespeed = DataManager.Instance.cardLevel[8] * cardPro[8].increaseAmount; 
        reduceKnockback = DataManager.Instance.cardLevel[9] * cardPro[9].increaseAmount;
        increaseEnemyGold = DataManager.Instance.cardLevel[10] * cardPro[10].increaseAmount;
        // Card 11 sets the experience bonus here, and skin 0 adds to it afterwards through
        // ApplySkinAbility.
        increaseExp = DataManager.Instance.cardLevel[11] * cardPro[11].increaseAmount;

        // Index 12 is skipped because that card has no stored multiplier. Its effect is a direct
        // change to DataManager.poroNum, made in IncreaseCardAbility.
        increaePoroGold = DataManager.Instance.cardLevel[13] * cardPro[13].increaseAmount;

        // Cards 14 to 18 map in order onto magicPortal0 to magicPortal4.
        magicPortal0 = DataManager.Instance.cardLevel[14] * cardPro[14].increaseAmount;
        magicPortal1 = DataManager.Instance.cardLevel[15] * cardPro[15].increaseAmount;
        magicPortal2 = DataManager.Instance.cardLevel[16] * cardPro[16].increaseAmount;
        magicPortal3 = DataManager.Instance.cardLevel[17] * cardPro[17].increaseAmount;
        magicPortal4 = DataManager.Instance.cardLevel[18] * cardPro[18].increaseAmount;


        // Cards 19 to 22 map in order onto the four per-key fields.
        increaseQ = DataManager.Instance.cardLevel[19] * cardPro[19].increaseAmount;
        increaseW = DataManager.Instance.cardLevel[20] * cardPro[20].increaseAmount;
        increaseE = DataManager.Instance.cardLevel[21] * cardPro[21].increaseAmount;
        increaseR = DataManager.Instance.cardLevel[22] * cardPro[22].increaseAmount;
    }

    /// <summary>
    /// Adds (plus = true) or subtracts (plus = false) the bonus of the skin currently in
    /// DataManager.currentSkinNum. The two branches mirror each other case by case, so a removal
    /// undoes an add. The skin index is read at call time, so remove the old skin's bonus before
    /// currentSkinNum changes and add the new one after. Nothing stops a second add, which would
    /// double the bonus.
    /// </summary>
    public void ApplySkinAbility(bool plus)
    {
        if(plus)
        {
            // Skin numbers with no case here change nothing and never index skinPro, so they
            // cannot go out of range.
            switch(DataManager.Instance.currentSkinNum)
            {
                case 0:
                    // Each case indexes skinPro with the same currentSkinNum it switched on, so
                    // case n always reads skinPro[n].
                    increaseExp += skinPro[DataManager.Instance.currentSkinNum].increaseAmount;
                    break;

                case 1:
                    // Skin 1 adds onto the card-derived multipleAD. With card 0 at 0.2 and a skin
                    // amount of 0.1, the field becomes 0.3.
                    multipleAD += skinPro[DataManager.Instance.currentSkinNum].increaseAmount;
                    break;

                case 2:
                    multipleAP += skinPro[DataManager.Instance.currentSkinNum].increaseAmount;
                    break;

                case 3:
                    criticalProbability += skinPro[DataManager.Instance.currentSkinNum].increaseAmount;
                    break;

                case 4:
                    // Skin 4 applies its single amount to two fields. With an amount of 0.1,
                    // increaseMovespeed and reduceKnockback each rise by 0.1.
                    increaseMovespeed += skinPro[DataManager.Instance.currentSkinNum].increaseAmount;
                    reduceKnockback += skinPro[DataManager.Instance.currentSkinNum].increaseAmount;
                    break;

                case 5:
                    // Skin 5 raises three multipliers by the same amount. Removing it must take
                    // the same amount from all three, which the mirrored branch does.
                    multipleAD += skinPro[DataManager.Instance.currentSkinNum].increaseAmount;
                    multipleAP += skinPro[DataManager.Instance.currentSkinNum].increaseAmount;
                    multipleHP += skinPro[DataManager.Instance.currentSkinNum].increaseAmount;
                    break;

                case 6:
                    // Only skin 6 changes the portal spawn value, and InitCardAbility does not
                    // reset it.
                    portalSpawnRatioIncrease += skinPro[DataManager.Instance.currentSkinNum].increaseAmount;
                    break;
                
                case 7:
                    multipleDP += skinPro[DataManager.Instance.currentSkinNum].increaseAmount;
                    break;

                case 8:
                    multipleHP += skinPro[DataManager.Instance.currentSkinNum].increaseAmount;
                    break;
                
                case 9:
                    // Skin 9 changes no field in this class.
                    break;

                case 10:
                    // Skin 10 stacks on the regenHP that card 6 set.
                    regenHP += skinPro[DataManager.Instance.currentSkinNum].increaseAmount;
                    break;

                case 11:
                    // Skin 11 ignores skinPro and adds a fixed 2 to E_durationTime, matching the
                    // +2 second text in ReturnSkinCardInfo. With the default of 2, the field
                    // becomes 4.
                    E_durationTime += 2;
                    break;

                default:
                    break;
            }
        }else{
            // Removal branch. It must see the same currentSkinNum and the same skinPro amount as
            // the earlier add, or the fields drift away from their card-only values.
            switch(DataManager.Instance.currentSkinNum)
            {
                case 0:
                    // The subtraction uses the amount in the table at removal time. Editing
                    // skinPro between the add and the removal leaves a leftover in the field.
                    increaseExp -= skinPro[DataManager.Instance.currentSkinNum].increaseAmount;
                    break;

                case 1:
                    multipleAD -= skinPro[DataManager.Instance.currentSkinNum].increaseAmount;
                    break;

                case 2:
                    multipleAP -= skinPro[DataManager.Instance.currentSkinNum].increaseAmount;
                    break;

                case 3:
                    criticalProbability -= skinPro[DataManager.Instance.currentSkinNum].increaseAmount;
                    break;

                case 4:
                    increaseMovespeed -= skinPro[DataManager.Instance.currentSkinNum].increaseAmount;
                    reduceKnockback -= skinPro[DataManager.Instance.currentSkinNum].increaseAmount;
                    break;

                case 5:
                    multipleAD -= skinPro[DataManager.Instance.currentSkinNum].increaseAmount;
                    multipleAP -= skinPro[DataManager.Instance.currentSkinNum].increaseAmount;
                    multipleHP -= skinPro[DataManager.Instance.currentSkinNum].increaseAmount;
                    break;

                case 6:
                    portalSpawnRatioIncrease -= skinPro[DataManager.Instance.currentSkinNum].increaseAmount;
                    break;
                
                case 7:
                    multipleDP -= skinPro[DataManager.Instance.currentSkinNum].increaseAmount;
                    break;

                case 8:
                    multipleHP -= skinPro[DataManager.Instance.currentSkinNum].increaseAmount;
                    break;
                
                case 9:
                    break;
                
                case 10:
                    regenHP -= skinPro[DataManager.Instance.currentSkinNum].increaseAmount;
                    break;

                case 11:
                    // Reverses the fixed +2. A removal without an earlier add would take the
                    // default 2 down to 0.
                    E_durationTime -= 2;
                    break;


                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Adds one level's increment for card num on top of the current value. This keeps each field
    /// equal to InitCardAbility's level * increaseAmount once the stored level is one higher. For
    /// example, going from level 2 to 3 with 0.05 moves multipleAD from 0.1 to 0.15. Numbers
    /// outside 0 to 22 do nothing.
    /// </summary>
    public void IncreaseCardAbility(int num)
    {
        switch(num)
        {
            case 0:
                // Adds to the live value, so an active skin bonus on the same field is kept rather
                // than overwritten.
                multipleAD += cardPro[num].increaseAmount;
                break;

            case 1:
                criticalProbability += cardPro[num].increaseAmount;
                break;

            case 2:
                criticalAdditionalDamage += cardPro[num].increaseAmount;
                break;

            case 3:
                multipleAP += cardPro[num].increaseAmount;
                break;

            case 4:
                // Card 4 adds to the cooldown reduction as a positive fraction, the same sign
                // InitCardAbility uses.
                skillCoolTimeReduce += cardPro[num].increaseAmount;
                break;

            case 5:
                multipleHP += cardPro[num].increaseAmount;
                break;

            case 6:
                regenHP += cardPro[num].increaseAmount;
                break;

            case 7:
                multipleDP += cardPro[num].increaseAmount;
                break;

            case 8:
                increaseMovespeed += cardPro[num].increaseAmount;
                break;

            case 9:
                reduceKnockback += cardPro[num].increaseAmount;
                break;

            case 10:
                increaseEnemyGold += cardPro[num].increaseAmount;
                break;

            case 11:
                increaseExp += cardPro[num].increaseAmount;
                break;

            case 12:
                // Card 12 writes straight into DataManager. Each call adds 2 to poroNum[0] and
                // ignores increaseAmount. InitCardAbility never replays this, so the change lasts
                // only through whatever DataManager keeps.
                DataManager.Instance.poroNum[0] += 2;
                break;

            case 13:
                increaePoroGold += cardPro[num].increaseAmount;
                break;

            case 14:
                magicPortal0 += cardPro[num].increaseAmount;
                break;

            case 15:
                magicPortal1 += cardPro[num].increaseAmount;
                break;

            case 16:
                magicPortal2 += cardPro[num].increaseAmount;
                break;

            case 17:
                magicPortal3 += cardPro[num].increaseAmount;
                break;

            case 18:
                magicPortal4 += cardPro[num].increaseAmount;
                break;


            case 19:
                // Cards 19 to 22 follow the same mapping as InitCardAbility, so both methods stay
                // in step per index.
                increaseQ += cardPro[num].increaseAmount;
                break;

            case 20:
                increaseW += cardPro[num].increaseAmount;
                break;

            case 21:
                increaseE += cardPro[num].increaseAmount;
                break;
            
            case 22:
                increaseR += cardPro[num].increaseAmount;
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Builds the display text for card cardNum. languageNum 1 selects Korean strings, 2 selects
    /// Chinese strings, and any other value falls back to English. With storage true the text shows
    /// the current total, level * increaseAmount * 100 percent. With storage false it shows the
    /// total after one more level, (level + 1) * increaseAmount * 100, inside a green rich-text
    /// color tag. Unknown numbers return an empty string.
    /// </summary>
    public string ReturnCardInfo(int cardNum, bool storage)
    {
        if(SaveAndLoad.languageNum == 1)
        {
            if(storage)
            {
                switch(cardNum)
                {
                    case 0:
                        // The "0.#" format keeps at most one decimal and drops a trailing zero.
                        // Level 3 with 0.05 shows 15, and level 3 with 0.015 shows 4.5, which also
                        // rounds away float noise such as 4.4999.
                        return "공격력 +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount*100).ToString("0.#") + "%";
                    case 1:
                        return "치명타 확률 +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 2:
                        return "치명타 피해 +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 3:
                        return "주문력 +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 4:
                        // A minus sign is used because this card is a reduction. The computed
                        // number is positive, like the others.
                        return "쿨타임 감소 -" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 5:
                        return "체력 +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 6:
                        // For the regen card the percent sits inside the sentence, so the unit
                        // text comes after the number rather than before it.
                        return "초당 최대 체력 +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "% 재생";
                    case 7:
                        return "방어력 +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 8:
                        return "이동속도 +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 9:
                        return "적의 공격에 넉백 저항 +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 10:
                        return "미니언 처치 시 골드 +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 11:
                        return "경험치 +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 12:
                        // Card 12 shows no number because its effect is the fixed +2 made in
                        // IncreaseCardAbility, not a percentage.
                        return "포로 2마리 획득";
                    case 13:
                        return "포로 골드 생산량 +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 14:
                        // The five portal cards share a header line ending in \n, so the bonus
                        // appears on a second line.
                        return "[마법 공학 포탈]\n정조준 일격 데미지 +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 15:
                        return "[마법 공학 포탈]\n무지개 데미지 +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 16:
                        return "[마법 공학 포탈]\n벤시 지속시간 +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 17:
                        return "[마법 공학 포탈]\n지옥화염폭탄 데미지 +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 18:
                        return "[마법 공학 포탈]\n돌맹이 데미지 +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 19:
                        return "현혹의 구슬 피해량 +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 20:
                        return "여우불 피해량 +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 21:
                        return "매혹 회복량 +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 22:
                        return "혼령질주 지속시간 +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 23:
                        return "자러갈꺼임";
                    case 24:
                        return "자러갈꺼임";
                    // Numbers outside 0 to 24 return an empty string, so callers show nothing
                    // instead of indexing cardPro out of range.
                    default:
                        return string.Empty;
                }
            }else{
                switch(cardNum)
                {
                    case 0:
                        // Preview text. Adding 1 to the level shows what the card would give after
                        // the next upgrade: level 3 with 0.05 shows +20%. The <color=#358519> tag
                        // only renders where the UI text has rich text enabled; elsewhere it
                        // appears literally.
                        return "공격력 <color=#358519>+"  + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 1:
                        return "치명타 확률 <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 2:
                        return "치명타 피해 <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 3:
                        return "주문력 <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 4:
                        return "스킬 재사용 대기시간 <color=#358519>-" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 5:
                        return "체력 <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 6:
                        // The closing color tag comes before the trailing word, so only the number
                        // and percent sign are green.
                        return "초당 최대 체력 <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color> 재생";
                    case 7:
                        return "방어력 <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 8:
                        return "이동속도 <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 9:
                        return "적의 공격에 넉백 저항 <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 10:
                        return "미니언 처치 시 골드 <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 11:
                        return "경험치 <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 12:
                        return "포로 2마리 획득";
                    case 13:
                        return "포로 골드 생산량 <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 14:
                        // The preview labels for portal cards differ slightly in wording from the
                        // storage labels above, so the two paths are edited separately.
                        return "[마법 공학 포탈]\n정조준 일격 피해량 <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 15:
                        return "[마법 공학 포탈]\n무지개 피해량 <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 16:
                        return "[마법 공학 포탈]\n벤시 지속시간 <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 17:
                        return "[마법 공학 포탈]\n지옥화염폭탄 피해량 <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 18:
                        return "[마법 공학 포탈]\n돌맹이 피해량 <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 19:
                        return "현혹의 구슬 피해량 <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 20:
                        return "여우불 피해량 <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 21:
                        return "매혹 회복량 <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 22:
                        return "혼령질주 지속시간 <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 23:
                        return "자러갈꺼임";
                    case 24:
                        return "자러갈꺼임";
                    default:
                        return string.Empty;
                }
            }
        }else if(SaveAndLoad.languageNum == 2)
        {
            if(storage)
            {
                switch(cardNum)
                {
                    case 0:
                        // Same current-total formula as the Korean storage branch; only the label
                        // changes.
                        return "普攻伤害 +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 1:
                        return "暴击机率 +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 2:
                        return "暴击伤害 +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 3:
                        return "魔法伤害 +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 4:
                        return "技能冷却时间 -" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 5:
                        return "生命 +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 6:
                        // The regen label again wraps the number, so the unit text follows it.
                        return "每秒恢复 +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "% 总生命值";
                    case 7:
                        return "护甲 +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 8:
                        return "速度 +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 9:
                        return "击退抗性 +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 10:
                        return "小兵金币 +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 11:
                        return "经验 +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 12:
                        return "获得2只魄罗";
                    case 13:
                        return "魄罗金币生产量 +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 14:
                        return "[海克斯科技传送门]\n精准弹幕 损伤 +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 15:
                        return "[海克斯科技传送门]\n终极闪光 损伤 +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 16:
                        return "[海克斯科技传送门]\n光屏障 持续时间 +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 17:
                        return "[海克斯科技传送门]\n发射巨型炸弹 损伤 +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 18:
                        return "[海克斯科技传送门]\n石头 损伤 +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 19:
                        return "欺诈宝珠威力 +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 20:
                        return "狐火威力 +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 21:
                        return "魅惑 +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 22:
                        return "灵魂突袭持续时间 +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 23:
                        return "Zzz";
                    case 24:
                        return "Zzz";
                    default:
                        return string.Empty;
                }
            }else{
                switch(cardNum)
                {
                    case 0:
                        // Same (level + 1) preview and color tag as the other languages.
                        return "普攻伤害 <color=#358519>+"  + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 1:
                        return "暴击机率 <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 2:
                        return "暴击伤害 <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 3:
                        return "魔法伤害 <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 4:
                        return "技能冷却时间 <color=#358519>-" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 5:
                        return "生命 <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 6:
                        return "每秒恢复 <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color> 总生命值";
                    case 7:
                        return "护甲 <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 8:
                        return "速度 <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 9:
                        return "击退抗性 <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 10:
                        return "小兵金币 <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 11:
                        return "经验 <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 12:
                        return "获得2只魄罗";
                    case 13:
                        return "魄罗金币生产量 <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 14:
                        return "[海克斯科技传送门]\n精准弹幕 损伤 <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 15:
                        return "[海克斯科技传送门]\n終極閃光 损伤 <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 16:
                        return "[海克斯科技传送门]\n光屏障 持续时间 <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 17:
                        return "[海克斯科技传送门]\n发射巨型炸弹 损伤 <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 18:
                        return "[海克斯科技传送门]\n石头 损伤 <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 19:
                        return "欺诈宝珠威力 <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 20:
                        return "狐火威力 <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 21:
                        return "魅惑 <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 22:
                        return "灵魂突袭持续时间 <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 23:
                        return "Zzz";
                    case 24:
                        return "Zzz";
                    default:
                        return string.Empty;
                }
            }
        }else{
            // Any languageNum other than 1 or 2, including 0 and negative values, lands in this
            // English branch.
            if(storage)
            {
                switch(cardNum)
                {
                    case 0:
                        // Same current-total formula; a level of 0 shows +0%.
                        return "Attack damage +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 1:
                        return "Critical rate +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 2:
                        return "Critical damage +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 3:
                        return "Ability power +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 4:
                        return "skill cooltime -" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 5:
                        return "Health +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 6:
                        return "Regenerate +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "% total health per second";
                    case 7:
                        return "Armor +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 8:
                        return "Speed +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 9:
                        return "Knockback resistance +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 10:
                        return "Minion gold +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 11:
                        return "Experience +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 12:
                        return "Get 2 Poro";
                    case 13:
                        return "Poro gold production +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 14:
                        // Portal cards keep the header-and-newline layout used in the other
                        // languages.
                        return "[Hex-tech Portal]\nTrueshot Barrage damage +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 15:
                        return "[Hex-tech Portal]\nRainbow damage +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 16:
                        return "[Hex-tech Portal]\nVenshi duration +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 17:
                        return "[Hex-tech Portal]\nMega inferno bomb damage +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 18:
                        return "[Hex-tech Portal]\nStone damage +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 19:
                        return "Orb of Deception power +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 20:
                        return "Foxfire power +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 21:
                        return "Charm power +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 22:
                        return "Spirit Rush duration +" + (DataManager.Instance.cardLevel[cardNum] * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%";
                    case 23:
                        return "Zzz";
                    case 24:
                        return "Zzz";
                    default:
                        return string.Empty;
                }
            }else{
                switch(cardNum)
                {
                    case 0:
                        // English preview with the same green tag and next-level formula.
                        return "Attack damage <color=#358519>+"  + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 1:
                        return "Critical rate <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 2:
                        return "Critical damage <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 3:
                        return "Ability power <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 4:
                        return "skill cooltime <color=#358519>-" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 5:
                        return "Health <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 6:
                        return "Regenerate <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color> total health per second";
                    case 7:
                        return "Armor <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 8:
                        return "Speed <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 9:
                        return "Knockback resistance <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 10:
                        return "Minion gold <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 11:
                        return "Experience <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 12:
                        return "Get 2 Poro";
                    case 13:
                        return "Poro gold production <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 14:
                        return "[Hex-tech Portal]\nTrueshot Barrage damage <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 15:
                        return "[Hex-tech Portal]\nRainbow damage <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 16:
                        return "[Hex-tech Portal]\nVenshi duration <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 17:
                        return "[Hex-tech Portal]\nMega inferno bomb damage <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 18:
                        return "[Hex-tech Portal]\nStone damage <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 19:
                        return "Orb of Deception power <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 20:
                        return "Foxfire power <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 21:
                        return "Charm power <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 22:
                        return "Spirit Rush duration <color=#358519>+" + ((DataManager.Instance.cardLevel[cardNum]+1) * cardPro[cardNum].increaseAmount * 100).ToString("0.#") + "%</color>";
                    case 23:
                        return "Zzz";
                    case 24:
                        return "Zzz";
                    default:
                        return string.Empty;
                }
            }
        }
    }

    /// <summary>
    /// Describes skin cardNum in the current language using the flat skinPro amount times 100, with
    /// no level factor. cardNum is a skin index here, not a card index. Skins 4 and 5 repeat the
    /// same amount once per line for each field they raise. Skins 9 and 11 use fixed text and never
    /// read skinPro.
    /// </summary>
    public string ReturnSkinCardInfo(int cardNum)
    {
        if(SaveAndLoad.languageNum == 1)
        {
            switch(cardNum)
            {
                case 0:
                    // An amount of 0.1 shows as +10%, and the texts do not depend on whether the
                    // skin is currently applied.
                    return "경험치 +" + (skinPro[cardNum].increaseAmount*100).ToString("0.#") + "%";

                case 1:
                    return "공격력 +" + (skinPro[cardNum].increaseAmount*100).ToString("0.#") + "%";
                
                case 2:
                    return "주문력 +" + (skinPro[cardNum].increaseAmount*100).ToString("0.#") + "%";

                case 3:
                    return "치명타 확률 +" + (skinPro[cardNum].increaseAmount*100).ToString("0.#") + "%";
                
                case 4:
                    // \n puts each of skin 4's two bonuses on its own line. Both lines show the
                    // same percent because ApplySkinAbility adds the same amount to both fields.
                    return "이동속도 +" + (skinPro[cardNum].increaseAmount*100).ToString("0.#") + "%\n적의 공격에 넉백 저항 +" + (skinPro[cardNum].increaseAmount*100).ToString("0.#") + "%";

                case 5:
                    // Three lines, one per multiplier skin 5 raises, all with the same value.
                    return "공격력 +" + (skinPro[cardNum].increaseAmount*100).ToString("0.#") + "%\n주문력 +" + (skinPro[cardNum].increaseAmount*100).ToString("0.#") + "%\n체력 +" + (skinPro[cardNum].increaseAmount*100).ToString("0.#") + "%";

                case 6:
                    // Skin 6's text covers portalSpawnRatioIncrease, the one field only that skin
                    // changes.
                    return "마법 공학 포탈 등장확률 +" +  (skinPro[cardNum].increaseAmount*100).ToString("0.#") + "%";
                
                case 7:
                    return "방어력 +" + (skinPro[cardNum].increaseAmount*100).ToString("0.#") + "%";
                
                case 8:
                    return "체력 +" + (skinPro[cardNum].increaseAmount*100).ToString("0.#") + "%";
                
                case 9:
                    return "여우불 2개 추가 발사";

                case 10:
                    // Skin 10's text adds onto the card 6 description style, with the unit text
                    // after the number.
                    return "초당 최대 체력 +" + (skinPro[cardNum].increaseAmount*100).ToString("0.#")+ "% 재생";

                case 11:
                    // The fixed +2 seconds matches the constant ApplySkinAbility adds to
                    // E_durationTime, not any value in skinPro.
                    return "매혹 사용 시, 방어력 증가 지속시간 +2초";


                default:
                    return string.Empty;
            }
        }else if(SaveAndLoad.languageNum == 2)
        {
             // The Chinese skin texts use the same amount formula and the same fixed cases, 9 and
             // 11.
             switch(cardNum)
            {
                case 0:
                    return "经验 +" + (skinPro[cardNum].increaseAmount*100).ToString("0.#") + "%";

                case 1:
                    return "普攻伤害 +" + (skinPro[cardNum].increaseAmount*100).ToString("0.#") + "%";
                
                case 2:
                    return "魔法伤害 +" + (skinPro[cardNum].increaseAmount*100).ToString("0.#") + "%";

                case 3:
                    return "暴击机率 +" + (skinPro[cardNum].increaseAmount*100).ToString("0.#") + "%";
                
                case 4:
                    return "速度 +" + (skinPro[cardNum].increaseAmount*100).ToString("0.#") + "%\n击退抗性 +" + (skinPro[cardNum].increaseAmount*100).ToString("0.#") + "%";

                case 5:
                    return "普攻伤害 +" + (skinPro[cardNum].increaseAmount*100).ToString("0.#") + "%\n魔法伤害 +" + (skinPro[cardNum].increaseAmount*100).ToString("0.#") + "%\n生命 +" + (skinPro[cardNum].increaseAmount*100).ToString("0.#") + "%";

                case 6:
                    return "海克斯科技传送门 机率 +" +  (skinPro[cardNum].increaseAmount*100).ToString("0.#") + "%";
                
                case 7:
                    return "护甲 +" + (skinPro[cardNum].increaseAmount*100).ToString("0.#") + "%";
                
                case 8:
                    return "生命 +" + (skinPro[cardNum].increaseAmount*100).ToString("0.#") + "%";
                
                case 9:
                    return "狐火數量增加 2股";

                case 10:
                    // Same regen layout as the Chinese card text, with the unit phrase after the
                    // percent.
                    return "每秒恢復 +" + (skinPro[cardNum].increaseAmount*100).ToString("0.#") + "% 总生命值";

                case 11:
                    return "使用魅惑时护甲增加2秒";

                default:
                    return string.Empty;
            }
        }else{
            // Fallback English skin texts for any languageNum other than 1 or 2.
            switch(cardNum)
            {
                case 0:
                    return "Experience +" + (skinPro[cardNum].increaseAmount*100).ToString("0.#") + "%";

                case 1:
                    return "Attack damage +" + (skinPro[cardNum].increaseAmount*100).ToString("0.#") + "%";
                
                case 2:
                    return "Ability power +" + (skinPro[cardNum].increaseAmount*100).ToString("0.#") + "%";

                case 3:
                    return "Critical rate +" + (skinPro[cardNum].increaseAmount*100).ToString("0.#") + "%";
                
                case 4:
                    return "Speed +" + (skinPro[cardNum].increaseAmount*100).ToString("0.#") + "%\nKnockback resistance +" + (skinPro[cardNum].increaseAmount*100).ToString("0.#") + "%";

                case 5:
                    // English version of skin 5's three-line text. All three values come from one
                    // amount.
                    return "Attack damage +" + (skinPro[cardNum].increaseAmount*100).ToString("0.#") + "%\nAbility power +" + (skinPro[cardNum].increaseAmount*100).ToString("0.#") + "%\nHealth +" + (skinPro[cardNum].increaseAmount*100).ToString("0.#") + "%";

                case 6:
                    // The bracketed header is on the same line here, unlike the card texts, which
                    // put it on a separate line.
                    return "[Hex-tech Portal] chance +" +  (skinPro[cardNum].increaseAmount*100).ToString("0.#") + "%";
                
                case 7:
                    return "Armor +" + (skinPro[cardNum].increaseAmount*100).ToString("0.#") + "%";
                
                case 8:
                    return "Health +" + (skinPro[cardNum].increaseAmount*100).ToString("0.#") + "%";
                
                case 9:
                    return "Fire 2 additional foxfire";

                case 10:
                    // English regen wording puts the unit phrase after the percent, matching the
                    // card 6 text.
                    return "Regenerate +" + (skinPro[cardNum].increaseAmount*100).ToString("0.#")+ "% total health per second";

                case 11:
                    return "When using Charm, Armor increase duration +2sec";

                default:
                    return string.Empty;
            }
        }
    }

   
    /// <summary>
    /// Starts ChangeLoadingFlag on this object, so the delay is cancelled if this GameObject is
    /// deactivated or destroyed first.
    /// </summary>
    private void LoadingFlag()
    {
        StartCoroutine(ChangeLoadingFlag());
    }

    /// <summary>
    /// One-shot coroutine with a single wait followed by one write, then it ends.
    /// </summary>
    IEnumerator ChangeLoadingFlag()
    {
        // WaitForSeconds uses scaled time, unlike SumPlayTime's realtime wait. With Time.timeScale
        // at 0, the flag is not cleared until time resumes.
        yield return new WaitForSeconds(2.5f);
        // Writes a static flag on LoadingPanelController, so the change is visible to every reader
        // without a reference to an instance.
        LoadingPanelController.isLoading = false;
    }
}
