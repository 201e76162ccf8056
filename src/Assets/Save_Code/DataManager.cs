/*
 * Holds the player's progress and settings as public fields on a single object that survives scene
 * loads. The first instance to wake claims the static reference and is kept with
 * DontDestroyOnLoad. Any later copy destroys its own object, so Instance keeps returning the first
 * one.
 */
using UnityEngine;

public class DataManager : MonoBehaviour
{
    private static DataManager instance;
    public static DataManager Instance
    {
        get { return instance; }
    }

    public int currentStage = 1;
    public double currentGold = 0;
    public double currentExp = 0;
    public int ahriLevel = 1;

    public bool getBonusAhri;
    public bool getBonusSlime;
    public bool getBonusCookie;
    public bool getBonusFishing;
    public bool getBonusLab;

    public float foodLeftTime;
    public float foodAdsLeftTime;

    public int currentSkinNum = 0;
    public int burrowedPoroNum;

    public bool bgmOff;
    public bool sfxOff;

    public bool farmTutorialClear;
    public bool stageTutorialClear;
    public bool poroTutorialClear;
    public bool poroCookieTutorialClear;
    public bool skinTutorialClear;

    public bool rateUs;
    public float sumOfPlayTime;
    public int deadCount;

    public int[] poroNum = new int[5];
    public int[] itemLevel = new int[6];
    public int[] cardLevel = new int[40];
    /// <summary>
    /// Only the first skin is owned at the start.
    /// </summary>
    public bool[] possessSkin = new bool[12] { true, false, false, false, false, false, false, false, false, false, false, false };

    private void Awake()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else
        {
            DestroyObject(gameObject);
        }
    }
}
