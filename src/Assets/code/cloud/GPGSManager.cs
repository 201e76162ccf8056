/*
 * Keeps one object alive across scenes that signs the player in to Google Play Games, saves
 * progress to one named cloud slot and restores it. Saving and loading share a path: both open the
 * same slot using longest-playtime conflict resolution, and the isSaving flag set before the open
 * decides whether SavedGameOpened commits the local save string or reads the stored bytes. A
 * successful read replaces local data, reloads the farm scene and calls the exit routine two
 * seconds later. A coroutine tries to save on a timer, and the leaderboard method posts the
 * current stage as a score.
 */
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using System.Text;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine;

public class GPGSManager : MonoBehaviour
{
	private static GPGSManager instance;
	public bool isLogin;  // 로그인 했는지
	
    /// <summary>
    /// Set to true by SaveCloud and false by LoadCloud, and set again inside each open callback, so
    /// SavedGameOpened knows which request finished.
    /// </summary>
    bool isSaving;
	public static GPGSManager Instance
	{
		get
		{
				return instance;
		}
	}

	/// <summary>
	/// Only the first instance survives scene loads and becomes Instance. Activating the platform
	/// makes Social.Active the Play Games platform, which the save and load methods cast to.
	/// </summary>
	void Awake()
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
		
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
				.EnableSavedGames()  // 저장된 게임을 사용함
										.Build();
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.Activate();



	}
	void Start()
	{
		LoginGPGS();
		StartCoroutine(SaveCloudDataByTimer(20));

	}
	
	/// <summary>
	/// The timer gains one per real-time second, so with interval 20 an attempt happens when it
	/// reaches 21. The 5-second waits use scaled time and stall while timeScale is 0. Saves only
	/// happen after sign-in and beyond stage 5.
	/// </summary>
	IEnumerator SaveCloudDataByTimer(float interval)  // 주기적으로 클라우드에 데이터를 저장
	{
		yield return new WaitForSeconds(5);
		float timer = 0;
		while (true)
		{
			if (timer > interval)
			{
				if (isLogin)
				{
					if (DataManager.Instance.currentStage > 5)
					{
					SaveCloud();
					}
				}
				timer = 0;

				yield return new WaitForSeconds(5);
			}

			timer++;
			yield return new WaitForSecondsRealtime(1);
		}
	}
	

	public void SaveCloud()  // 클라우드 저장
	{
        if (isLogin)
        {
			// If isLogin is set but the user is no longer authenticated, sign-in is retried and
			// this save is skipped.
			if(Social.localUser.authenticated)
			{
				isSaving = true;
				((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution("AhriLiteSave", DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, (status, game) => { isSaving = true; SavedGameOpened(status, game); });
			}
			else
			{
				LoginGPGS();
				UnityEngine.Debug.Log("cloud error, save locally");
			}
            
        }
    }

    public void LoadCloud()  // 클라우드 로딩
    {
		if(isLogin && Social.localUser.authenticated)
		{
			isSaving = false;
			((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution("AhriLiteSave", DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, (status, game) => { isSaving = false; SavedGameOpened(status, game); });
		
		}
		else
		{
			
		}
    }

    public void SavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            if (isSaving)
            {
				byte[] savedData = System.Text.Encoding.ASCII.GetBytes(SaveAndLoad.Instance.GetSaveString());
				// The played time comes from sumOfPlayTime in seconds. The UseLongestPlaytime
				// strategy compares this value when two versions of the slot conflict.
				SavedGameMetadataUpdate update = new SavedGameMetadataUpdate.Builder()
						.WithUpdatedPlayedTime(TimeSpan.FromSeconds(DataManager.Instance.sumOfPlayTime))
						.WithUpdatedDescription("Saved Game at " + DateTime.Now)
						.Build();

                ((PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(game, update, savedData, SavedGameWritten);
            }
            else
            {
                ((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(game, SavedGameLoaded);
            }
        }
        else
        {
            Debug.Log("Error");
        }
    }

    public void SavedGameLoaded(SavedGameRequestStatus status, byte[] data)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            SaveAndLoad.Instance.LoadFromString(Encoding.ASCII.GetString(data));  // 파일->인스턴스
            // Invoke runs on scaled time, so a paused game must be resumed before the delayed exit
            // can fire.
            if (Time.timeScale == 0)
            {
                Time.timeScale = 1;
            }
            SceneManager.LoadScene("farm");
            Invoke("ExitGameByCloudLoad", 2.0f);
        }
		else
		{
			Debug.Log("Error reading game");
		}
	}

    void ExitGameByCloudLoad()
    {
        SaveAndLoad.Instance.ExitGame();
    }

    public void SavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
		{
		}
		else
		{
			Debug.Log("Error Writing game");
		}
    }

    // 클라우드 로딩선택 커스텀 UI
    public void ShowSelectUI()
    {
        // Shows up to five saves, allows deletion, and offers no new-save option.
        uint maxNumToDisplay = 5;
        bool allowCreateNew = false;
        bool allowDelete = true;
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        savedGameClient.ShowSelectSavedGameUI("Select saved game",
                                              maxNumToDisplay,
                                              allowCreateNew,
                                              allowDelete,
                                              OnSavedGameSelected);
    }

    public void OnSavedGameSelected(SelectUIStatus status, ISavedGameMetadata game)
    {
        // A selection triggers LoadCloud, which reopens the slot by its fixed name.
        if (status == SelectUIStatus.SavedGameSelected)
        {
            LoadCloud();
        }
        else
        {
        }
    }
    
    public void LoginGPGS()  // GPGS 로그인 
    {
        Social.localUser.Authenticate((bool success) =>
        {

            if (success)  // 구글 유저정보 업데이트
            {
                isLogin = true;

                // The restore chooser only appears after a successful sign-in, and only when local
                // data was flagged as faulty or the tutorial is not yet cleared. The error flag is
                // then cleared.
                if (SaveAndLoad.errorOccur || !DataManager.Instance.stageTutorialClear)  // 만약 진행상황이 비정상이면, 데이터를 선택할지 ui에서 고를 수 있게 한다
                {
                    ShowSelectUI();
                    SaveAndLoad.errorOccur = false;
                }
            }
            else
            {
                isLogin = false;
                UnityEngine.Debug.Log("Login Fail");
            }
        });
    }

   
    // 디바이스 내 랭킹정보와 함께 수정 및 리더보드 입장 메소드
    public void PostRankScoreToLeaderBoard()
    {
        if (isLogin)

        {


            // Posting is refused only when both conditions hold. For example, stage 150 with 7200
            // s of play returns early, while stage 50 with 3600 s is posted.
            if (DataManager.Instance.sumOfPlayTime < 10800 && DataManager.Instance.currentStage > 100)  // 3시간 아래면 보드에 올릴 수 없으며, 100스테이지이상부터는 조작방지
            {
                return;
            }

            // The leaderboard UI opens only if the report succeeds. If the player is not signed
            // in, sign-in is started instead and nothing is posted.
            Social.ReportScore(DataManager.Instance.currentStage, "LEADERBOARD_ID_PLACEHOLDER", (bool success) =>
            {
                if (success)
                {
                    PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_PLACEHOLDER");
                }
            });
        }
        else
        {
            LoginGPGS();
        }
    }
}
