/*
 * Plays all background music and sound effects for the game from one object that persists across
 * scene loads, reached through the static Instance. Music goes through BGMSource and effects
 * through SFXSource, so each group can be muted on its own by setting that source's volume to 0 or
 * 1 from the DataManager flags. Start applies those flags and starts a farm track. Effect methods
 * play one clip, or a random clip from an array, as a one-shot. Music changes go through
 * FadeOutAndPlayMusic, which fades the current track, restores the volume and picks the farm or
 * stage music by scene name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Set only by the first SoundManager to run Awake; Instance returns null before that.
    /// </summary>
    static SoundManager instance;
    public static SoundManager Instance
    {
        get
        {
            return instance;
        }
    }

    public AudioSource BGMSource;
    public AudioClip[] farmBGMClip;
    public AudioClip [] stageBGMClip;
    /// <summary>
    /// Shared by every effect method; PlayOneShot lets several clips overlap on this source, and
    /// its volume mutes or unmutes all of them at once.
    /// </summary>
    public AudioSource SFXSource;
    public AudioClip clickClip;
    public AudioClip errorClip;
    public AudioClip buyClip;
    public AudioClip successClip;
    public AudioClip[] ahriBasicAttackClip;
    public AudioClip ahriCriticalAttackClip;
    public AudioClip ahriQForwardClip;
    public AudioClip ahriQBackClip;
    public AudioClip[] ahriWClip;
    public AudioClip ahriEClip;
    public AudioClip[] ahriRClip;
    public AudioClip ahriDeadClip;
    public AudioClip[] minionShootClip;
    public AudioClip[] projectileDamagedClip;
    public AudioClip[] minionDeadClip;
    public AudioClip bossDeadClip;
    public AudioClip stageClearClip;
    public AudioClip cardSelectClip;
    public AudioClip wearClip;
    public AudioClip warningClip;
    public AudioClip[] porogoldClip;
    public AudioClip enterStageClip;
    public AudioClip eatCookieClip;
    public AudioClip poroDigClip;
    public AudioClip portal_gateClip;
    public AudioClip portal_ezrealClip;
    public AudioClip portal_malphiteClip;
    public AudioClip portal_ziggsClip;
    public AudioClip portal_venshiClip;
    public AudioClip kasus_spawnClip;
    public AudioClip showCardClip;


    private void Awake()
    {
        // Any later copy destroys its own GameObject, so the first instance keeps the music going
        // across scenes.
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


    void Start() {
        SetSoundONOFF();
        PlayFarmSound();
    }

    /// <summary>
    /// The flags are reread only here (from Start) and at the end of FadeoutAndPlay, so a flag
    /// changed elsewhere takes effect in this class only when one of those runs.
    /// </summary>
    void SetSoundONOFF()
    {
        if (!DataManager.Instance.bgmOff)
        {
            BGMSource.volume = 1;
        }
        else
        {
            BGMSource.volume = 0;
        }

        if (!DataManager.Instance.sfxOff)
        {
            SFXSource.volume = 1;
        }
        else
        {
            SFXSource.volume = 0;
        }
    }

    public void ClickSound() {
        SFXSource.PlayOneShot(clickClip);
    }

    public void ErrorSound() {
        SFXSource.PlayOneShot(errorClip);
    }

    public void BuySound() {
        SFXSource.PlayOneShot(buyClip);
    }

    public void SuccessSound() {
        SFXSource.PlayOneShot(successClip);
    }

    public void AhriBasicAttackSound() {
        // Integer Random.Range excludes its upper bound, so the index runs from 0 to Length-1; an
        // empty clip array throws here.
        SFXSource.PlayOneShot(ahriBasicAttackClip[Random.Range(0, ahriBasicAttackClip.Length)]);
    }

    public void AhriCriticalAttackSound() {
        SFXSource.PlayOneShot(ahriCriticalAttackClip);
    }

    public void QForwardSound() {
        SFXSource.PlayOneShot(ahriQForwardClip);
    }

    public void QBackSound() {
        SFXSource.PlayOneShot(ahriQBackClip);
    }

    public void WSound() {
        SFXSource.PlayOneShot(ahriWClip[Random.Range(0, ahriWClip.Length)]);
    }

    public void ESound() {
        SFXSource.PlayOneShot(ahriEClip);
    }

    public void RSound() {
        SFXSource.PlayOneShot(ahriRClip[Random.Range(0, ahriRClip.Length)]);
    }

    public void AhriDeadSound() {
        SFXSource.PlayOneShot(ahriDeadClip);
    }

    public void MinionShootSound() {
        SFXSource.PlayOneShot(minionShootClip[Random.Range(0, minionShootClip.Length)]);
    }

    public void ProjectileDamagedSound() {
        SFXSource.PlayOneShot(projectileDamagedClip[Random.Range(0, projectileDamagedClip.Length)]);
    }

    public void MinionDeadSound() {
        SFXSource.PlayOneShot(minionDeadClip[Random.Range(0, minionDeadClip.Length)]);
    }

    public void BossDeadSound() {
        SFXSource.PlayOneShot(bossDeadClip);
    }

    public void StageClearSound() {
        SFXSource.PlayOneShot(stageClearClip);
    }

    public void CardSelectSound() {
        SFXSource.PlayOneShot(cardSelectClip);
    }

    public void WearSound() {
        SFXSource.PlayOneShot(wearClip);
    }

    public void WarningSound() {
        SFXSource.PlayOneShot(warningClip);
    }

    public void PorogoldSound() {
        SFXSource.PlayOneShot(porogoldClip[Random.Range(0, porogoldClip.Length)]);
    }
    
    public void EnterStageSound() {
        SFXSource.PlayOneShot(enterStageClip);
    }

    public void PoroEatCookieSound() {
        SFXSource.PlayOneShot(eatCookieClip);
    }
    public void PoroDigSound() {
        SFXSource.PlayOneShot(poroDigClip);
    }
    public void Portal_GateSound() {
        SFXSource.PlayOneShot(portal_gateClip);
    }
    public void Portal_EzrealSound() {
        SFXSource.PlayOneShot(portal_ezrealClip);
    }

    public void Portal_MalphiteSound() {
        SFXSource.PlayOneShot(portal_malphiteClip);
    }

    public void Portal_ZiggsSound() {
        SFXSource.PlayOneShot(portal_ziggsClip);
    }

    public void Portal_VenshiSound() {
        SFXSource.PlayOneShot(portal_venshiClip);
    }

    public void KasusSpawnSound() {
        SFXSource.PlayOneShot(kasus_spawnClip);
    }
    public void ShowCardSound() {
        SFXSource.PlayOneShot(showCardClip);
    }

    public void PlayFarmSound() {
        // The same random pick as the effect arrays: a farm track is chosen each time this is
        // called.
        int rnd = Random.Range(0, farmBGMClip.Length);
        BGMSource.clip = farmBGMClip[rnd];
        // Stop halts the current music at once, then the new clip starts after one second of
        // silence.
        BGMSource.Stop();
        BGMSource.PlayDelayed(1);
    }

    public void PlayStageSound(int stageNum) {
        // No bounds check: stageNum comes from SelectTheme (0 to 4), so stageBGMClip needs at
        // least five clips.
        BGMSource.clip = stageBGMClip[stageNum];
        BGMSource.Stop();
        BGMSource.PlayDelayed(1);
    }

    public void FadeOutAndPlayMusic(string nextSceneName) {
        StartCoroutine(FadeoutAndPlay(nextSceneName));
    }

    /// <summary>
    /// Volume drops by 0.5 per real second, so a fade from 1 down to 0.01 lasts about two seconds.
    /// Unscaled time keeps the fade running while Time.timeScale is 0. When BGM is off, the volume
    /// is already 0 and the loop is skipped.
    /// </summary>
    public IEnumerator FadeoutAndPlay(string nextSceneName) {
        Debug.Log("IEnumerator FadeoutAndPlay(string nextSceneName)1111");
        while (BGMSource.volume > 0.01f) {
            BGMSource.volume -= Time.unscaledDeltaTime * 0.5f;
            Debug.Log("looppppp");
            yield return null;
        }
        Debug.Log("IEnumerator FadeoutAndPlay(string nextSceneName)2222");
        
        BGMSource.Stop();

        // The fade left the volume near zero, so the user's setting has to be restored before the
        // next track plays.
        if (!DataManager.Instance.bgmOff)
        {
            BGMSource.volume = 1;
        }
        else
        {
            BGMSource.volume = 0;
        }

        // Any other scene name only stops the music without starting a new track.
        if (nextSceneName == "farm")
        {
            PlayFarmSound();
        }
        else if (nextSceneName == "stage") {
            PlayStageSound(SelectTheme());
        }
    }

    private int SelectTheme() {
        // Five stages share one theme, and themes repeat every 25 stages: stage 1–5 gives 0, stage
        // 7 gives (6/5)%5 = 1, and stage 26 gives (25/5)%5 = 0.
        return ((DataManager.Instance.currentStage - 1) / 5) % 5;
    }
}
