using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Title screen: picks the localized title, shows the best score, handles mute, leaderboard, store,
/// exit and the start transition.
/// </summary>
public class TitleManager : MonoBehaviour
{

    public GameObject scarecrow;			//허수아비 오브젝트 변수

    public GameObject titleKOR;             //한글 타이틀
    public GameObject titleJAP;             //일본어 타이틀
    public GameObject titleCHN;             //중국어 타이틀
    public GameObject titleENG;             //영어 타이틀

    public Image fade;						//화면 전환시 처리할 스크린 이미지
    public Image logo;                     //로고 이미지

    public Text bestScore;				//최고 점수를 보여줄 텍스트

    private Animator scarecrowAnimator;		//허수아비 애니메이터 변수
    
    public GameObject restartButt;       //스타트 버튼

    public SoundManager soundManager;   //소리 관리자
    public static SoundManager keptSoundManager;    //씬이 바뀌어도 유지되는 소리 관리자

    public Sprite muteSprite;               //음소거 시 스프라이트
    public Sprite noMuteSprite;             //음소거 아닐 시 스프라이트
    public Image muteSpriteObject;        //음소거 시 설정할 스피커 오브젝트
    
    public bool isLogoPlaying;              //로고가 실행 중인지 확인하기 위한 변수

    public GameObject exitPopUp;        //종료 팝업 오브젝트

    /// <summary>
    /// Disabled after fading out so the transparent image does not block button touches.
    /// </summary>
    void fadeToInactive()
    {
        fade.enabled = false;
    }

    // Use this for initialization
    void Awake()
    {
        //각종 이미지, 텍스트, 애니메이션 변수 생성
        
        titleKOR = GameObject.Find("Title_KOR");
        titleJAP = GameObject.Find("Title_JAP");
        titleCHN = GameObject.Find("Title_CHN");
        titleENG = GameObject.Find("Title_ENG");
        
        // All four titles start hidden; Start turns on exactly one by language.
        titleKOR.SetActive(false);         
        titleJAP.SetActive(false);       
        titleCHN.SetActive(false);   
        titleENG.SetActive(false);
        
        exitPopUp = GameObject.Find("ExitPopUp");
        // The language value is used directly as an index into lang_Exit, so the enum order must
        // match that array.
        exitPopUp.GetComponentInChildren<Text>().text = DataManager.getInstance.lang_Exit[(int)DataManager.getInstance.language];
        
        exitPopUp.SetActive(false);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        restartButt = GameObject.Find("Play");
        restartButt.SetActive(true);

        logo = GameObject.Find("Logo").GetComponent<Image>();
        fade = GameObject.Find("Fade").GetComponent<Image>();
        muteSpriteObject = GameObject.Find("Speaker").GetComponent<Image>();
        scarecrowAnimator = scarecrow.GetComponent<Animator>();
        bestScore.text = "BEST " + DataManager.getInstance.bestScore.ToString();

        // Handlers are attached before Connect and LoadLeaderBoards so a result arriving right
        // away is not missed.
        GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
        GooglePlayConnection.Instance.Connect();

        GooglePlayManager.ActionLeaderboardsLoaded += OnLeaderBoardsLoaded;
        GooglePlayManager.ActionScoreSubmited += OnScoreSubmited;
        GooglePlayManager.Instance.LoadLeaderBoards();

        GooglePlayManager.Instance.LoadAchievements();

        if (DataManager.getInstance.isMute)
        {
            muteSpriteObject.sprite = muteSprite;
        }
        else if (!DataManager.getInstance.isMute)
        {
            muteSpriteObject.sprite = noMuteSprite;
        }

        //씬이 변경되어도 디스트로이하지 않고 유지.
        //SoundManager 오브젝트를 찾아 soundManager에 할당.
        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        // The first sound manager persists across scenes, so title music keeps playing when
        // returning here; the one that each later visit's scene brings is destroyed.
        if (keptSoundManager == null)
            keptSoundManager = soundManager;
        foreach (SoundManager sound in FindObjectsOfType<SoundManager>())
        {
            if (sound != keptSoundManager)
                Destroy(sound.gameObject);
        }
        soundManager = keptSoundManager;
        DontDestroyOnLoad(soundManager);
    }

    /// <summary>
    /// Launching game and fade in opening
    /// </summary>
    void Start()
    {
        //처음으로 게임을 실행한 경우 로고 표시.
        if (!DataManager.getInstance.isShowOpening && !DataManager.getInstance.isReturnTitle)
        {
            // Blocks the exit popup and buttons until the logo sequence finishes.
            isLogoPlaying = true;
            StartCoroutine(ShowLogo());
        }
        else if (DataManager.getInstance.isShowOpening)
        {
            soundManager.PlayBgm();
            // Both remaining branches do the same: play music and fade in the title.
            fade.DOFade(0f, 1f).OnComplete(fadeToInactive);
        }
        else
        {
            soundManager.PlayBgm();
            fade.DOFade(0f, 1f).OnComplete(fadeToInactive);
        }
        // Any language other than Korean, Japanese or Chinese falls back to the English title.
        if (DataManager.getInstance.language == Language.KOREA)
            titleKOR.SetActive(true);
        else if (DataManager.getInstance.language == Language.JAPAN)
            titleJAP.SetActive(true);
        else if (DataManager.getInstance.language == Language.CHINA)
            titleCHN.SetActive(true);
        else
            titleENG.SetActive(true);
    }

    public void ExitPopUpActive()
    {
        if(!isLogoPlaying)
        exitPopUp.SetActive(true);
    }

    public void ExitXKeyDown()
    {
        if(!isLogoPlaying)
        exitPopUp.SetActive(false);
    }

    public void ExitOKeyDown()
    {
        if (!isLogoPlaying)
            Application.Quit();
    }

    /// <summary>
    /// Logo fades in for 1 second, holds, fades out; 3 seconds in total.
    /// </summary>
    public IEnumerator ShowLogo()
    {
        logo.DOFade(1f, 1f);
        yield return new WaitForSeconds(2f);
        
        logo.DOFade(0f, 1f);
        yield return new WaitForSeconds(1f);

        //첫 실행일 경우 Show Opening 씬.
        if (DataManager.getInstance.isNotFirst == 0)
        {
            // On first launch the opening scene plays; it later loads scene 0 back.
            SceneManager.LoadScene(3);
        }
        //첫 실행이 아닐 경우 Title 씬.
        else if (DataManager.getInstance.isNotFirst == 1)
        {
            soundManager.PlayBgm();
            fade.DOFade(0f, 1f).OnComplete(fadeToInactive);
        }
        // If isNotFirst is neither 0 nor 1, the logo ends without music or fade-in, leaving the
        // fade image over the screen.
        isLogoPlaying = false;
        logo.enabled = false;
        
    }

    void ActionConnectionResultReceived(GooglePlayConnectionResult result)
    {
        // Handler unsubscribes itself so it runs only once per subscription.
        GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
        if (result.IsSuccess)
        {
            Debug.Log("Connected!");
        }
        else
        {
            Debug.Log("Cnnection failed with code: " + result.code.ToString());
        }
    }

    void OnLeaderBoardsLoaded(GooglePlayResult result)
    {
        GooglePlayManager.ActionLeaderboardsLoaded -= OnLeaderBoardsLoaded;
        if (result.IsSucceeded)
        {
            
            if (GooglePlayManager.Instance.GetLeaderBoard("LEADERBOARD_ID_PLACEHOLDER") == null)
                return;

            // A best score of 0 is never submitted on load.
            if (DataManager.getInstance.bestScore > 0)
            {
                GooglePlayManager.Instance.SubmitScoreById("LEADERBOARD_ID_PLACEHOLDER", DataManager.getInstance.bestScore);
            }
        }
        else
        {
            AndroidMessage.Create("Leader-Boards Loaded error: ", result.Message);
        }

    }

    void OnScoreSubmited(GP_LeaderboardResult result)
    {
        Debug.Log("Score Submit Result for leaderboard " + result.ToString() + " :" + result.Message);
    }

    /// <summary>
    /// Android back button toggles the exit popup.
    /// </summary>
    private void Update()
    {
        //안드로이드에서 back 버튼을 누르면.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            //종료 팝업이 켜져 있으면 종료 팝업 X 키 주밍
            if (exitPopUp.activeSelf)
            {
                ExitXKeyDown();
            }
            //꺼져 있으면 종료 팝업 켜기
            else
            {
                ExitPopUpActive();
            }
        }
    }

    public void ShowLeaderBoard()
    {
        //최신 최고 기록으로 리더보드 갱신.
        GooglePlayManager.Instance.SubmitScoreById("LEADERBOARD_ID_PLACEHOLDER", DataManager.getInstance.bestScore);
        GooglePlayManager.Instance.ShowLeaderBoardsUI();

    }

    public void Mute()
    {
        
        // SetMute returns the new state, used to pick the speaker sprite.
        bool isNowMute = DataManager.getInstance.SetMute();
        //현재 음소거 상태가 음소거 된거면 음소거 시의 스프라이트로, 음소거 상태가 안된 상태면 음소거 없을 시의 스프라이트로 바꾼다
        if (isNowMute)
        {
            muteSpriteObject.sprite = muteSprite;
        }
        else if (!isNowMute)
        {
            muteSpriteObject.sprite = noMuteSprite;
        }

    }

    public void ShowMarket()
    {
        Application.OpenURL("market://details?id=com.Norvelix.SeedOfDesert");

    }

    public void StartGame()
    {
        // Restores normal time in case a previous scene left it paused or slowed.
        Time.timeScale = 1f;
        scarecrowAnimator.SetTrigger("JumpTrigger");
        soundManager.Jumping.Play();
        fade.enabled = true;
        // The 1.2 second fade outlasts the 0.9 second jump, so the next scene loads before the
        // screen is fully black.
        fade.DOFade(1f, 1.2f);
        scarecrow.transform.DOJump(new Vector3(0, -0.3f, -8), 0.4f, 1, 0.9f)
            .OnComplete(() => SceneManager.LoadScene(1));
    }
}
