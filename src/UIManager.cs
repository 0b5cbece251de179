/*
 * Runs the game's on-screen UI. Start finds the popups and result panels and hides them. Each
 * frame, Update copies water and speed values from the active game manager into two sliders and
 * turns Escape, arrow keys, swipes and button presses into calls on that manager. The isTutorial
 * flag chooses between GameManager and GameManager_tutorial in most branches, and its static copy
 * isTutorial_s lets the static GameClear read the right score. Static fields (GM, GM_t, the result
 * panels, isGameOver, isGameClear) are filled in Start, so GameClear works only after Start has
 * run. Time.timeScale is the pause switch: Pause sets it to 0, and restarts, unpausing and a
 * finished ad set it back to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Advertisements;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class UIManager : MonoBehaviour
{
    public bool isTutorial; //튜토리얼일 때는 별도의 켄버스에 GM_t를 연결해야됨
    /// <summary>
    /// Static copy of the inspector-assigned UIAnimatorTmp, set in Awake so static code can reach
    /// it; with several instances the last Awake wins.
    /// </summary>
    public static Animator UIAnimator;
    public Animator UIAnimatorTmp;
    public static Color UnactiveColor; //비활성 버튼의 색
    public Vector2 dragBeginPosition;
    public Vector2 nowDragPosition;
    public GameObject viewCamera;
    public float dragSens = 0.001f;
    private void Awake()
    {
        // Awake runs before any Start, so the color is ready for other scripts' Start; the
        // three-argument constructor leaves alpha at 1.
        UnactiveColor = new Color(143f / 255f, 80f / 255f, 0f);
        UIAnimator = UIAnimatorTmp;
    }
    void Start ()
    {
        // GameObject.Find only returns active objects, so every object looked up here must be
        // active when the scene loads; Start deactivates most of them afterwards.
        startCountText = GameObject.Find("StartCountText").GetComponent<Text>();
        startCountText.enabled = false;

        // Static mirror of the instance flag, read by the static GameClear method.
        isTutorial_s = isTutorial;
        isGameClear = false;
        if (isTutorial)
        {
            GM_t = GameObject.Find("GameManager").GetComponent<GameManager_tutorial>();
        }
        else
        {
            GM = GameObject.Find("GameManager").GetComponent<GameManager>();
        }
        
        if (isTutorial)
        {
            tutorialImage1 = GameObject.Find("TutorialImage1");
            tutorialImage2 = GameObject.Find("TutorialImage2");

            tutorialImage1.SetActive(false);
            tutorialImage2.SetActive(false);
        }

        exitPopUp = GameObject.Find("ExitPopUp");
        // The language enum is cast to int and used as an index into the localized string arrays.
        exitPopUp.GetComponentInChildren<Text>().text = DataManager.getInstance.lang_Exit[(int)DataManager.getInstance.language];
        adsPopUp = GameObject.Find("AdsPopUp");
        adsPopUp.GetComponentInChildren<Text>().text = DataManager.getInstance.lang_AD[(int)DataManager.getInstance.language];
        gameOverImage = GameObject.Find("gameOverImg");
        gameOverText = GameObject.Find("gameOverText");
        gameClearText = GameObject.Find("gameClearText");
        gameClearBest = GameObject.Find("gameClearBest");
        pauseMenu = GameObject.Find("PauseMenu");
        // Fetched through gameOverImage before that panel is deactivated below.
        restartButt = gameOverImage.transform.FindChild("Restart").gameObject;
        
        adsPopUp.SetActive(false);
        exitPopUp.SetActive(false);
        pauseMenu.SetActive(false);
        gameOverImage.SetActive(false);
        gameOverText.SetActive(false);
        gameClearText.SetActive(false);
        // These four objects come from the inspector, not from Find.
        transView.SetActive(true);
        homeControl.SetActive(true);
        comboText.SetActive(false);
        feverText.SetActive(false);

    }
    
    void Update ()
    {
        // Escape pauses only while time runs and the ready screen is gone; otherwise it toggles
        // the exit popup, e.g. pressed on the pause menu it opens the popup, pressed again it
        // closes it.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Time.timeScale == 1 && !readyUI.activeSelf)
            {
                Pause();
            }
            else if (exitPopUp.activeSelf)
            {
                ExitXKeyDown();
            }
            else
            {
                ExitPopUpActive();
            }
        }

        if (isTutorial)
        {
            // Sliders are overwritten every frame, so the manager's values are the only source of
            // truth.
            waterBar.value = GM_t.waterCount;
            speedBar.value = GM_t.animationSpeed;
        }
        else
        {
            waterBar.value = GM.waterCount;
            speedBar.value = GM.animationSpeed;
        }



        // The else-if chain handles at most one arrow key per frame, giving keyboard input the
        // same routes as swipes and buttons.
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            HomeControlRight();
        }
        else if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            HomeControlLeft();
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            HomeControlMove();
        }

        if (isGameClear || isGameOver)
        {
            // isGameClear becomes true only after the clear overlay finishes fading, so Y does
            // nothing during that second.
            if (Input.GetKeyDown(KeyCode.Y))
            {
                RestartKeyDown();
            }
        }
    }

    //개발자 단축키
    public bool isSwipe;
    public void MasterKeyDown()
    {

    }

    //tutorial
    public bool isTutorialing;
    
    /// <summary>
    /// The tutorial is two image pages; Next and Before switch between them and Unactive hides
    /// both.
    /// </summary>
    public void TutorialActive()
    {
        tutorialImage1.SetActive(true);
    }

    public void TutorialUnactive()
    {
        tutorialImage1.SetActive(false);
        tutorialImage2.SetActive(false);
    }

    public void TutorialNext()
    {
        tutorialImage1.SetActive(false);
        tutorialImage2.SetActive(true);
    }

    public void TutorialBefore()
    {
        tutorialImage1.SetActive(true);
        tutorialImage2.SetActive(false);
    }

    public float startSwipeX;
    public float endSwipeX;
    public bool isPause;
    public static bool isGameOver;
    public static bool isGameClear;
    public bool isActiveStore;
    public bool isActiveEnemy;
    public bool isDirectionDelay;
    public int activeDiceNum;
    public int enemySuccessCount;
    public static GameManager GM;
    public static GameManager_tutorial GM_t;
    public GameObject PS;
    

    
    //Ready Count Down
    public Text startCountText;
    public Slider speedBar;
    public Slider waterBar;
    public GameObject readyUI;
    public void ReadyCompleUI()
    {
        // Wraps the coroutine in a void method so it can be called without StartCoroutine.
        StartCoroutine(ReadyCompleUICor());
    }

    /// <summary>
    /// Shows 3, 2, 1, GO one second apart and flags the manager ready after four seconds;
    /// WaitForSeconds uses scaled time, so a timeScale of 0 stalls the count.
    /// </summary>
    public IEnumerator ReadyCompleUICor()
    {
        readyUI.SetActive(false);
        startCountText.enabled = true;
        startCountText.text = "3";

        yield return new WaitForSeconds(1);
        startCountText.text = "2";

        yield return new WaitForSeconds(1);
        startCountText.text = "1";

        yield return new WaitForSeconds(1);
        startCountText.text = "GO";

        yield return new WaitForSeconds(1);
        startCountText.enabled = false;

        if (isTutorial)
        {
            GM_t.isReadyUI = true;
        }
        else
        {
            GM.isReadyUI = true;
        }
    }

    public void SpeedBarShake()
    {
        // Shake lasts 0.5 s with strength 0.5, vibrato 20 and randomness 1; the bar's scale
        // returns to normal when it ends.
        speedBar.transform.DOShakeScale(0.5f, 0.5f, 20, 1);
    }

    public GameObject feverText;

    public void FeverShakeStart()
    {
        feverText.SetActive(true);
        // SetLoops(-1) repeats forever, so it never ends by itself; FeverShakeStop rewinds it to the
        // starting scale and kills it.
        feverText.transform.DOShakeScale(0.5f, 0.5f, 20, 1).SetLoops(-1);
    }

    public void FeverShakeStop()
    {
        // Rewinding before killing restores the original scale; killing alone would freeze the
        // text mid-shake.
        feverText.transform.DORewind();
        feverText.transform.DOKill();
        feverText.SetActive(false);
    }


    //combo
    public GameObject scoreText;
    public GameObject comboText;
    public IEnumerator ComboPlay(int comboNum)
    {
        // Pauses leftover tweens from the previous combo, then writes the count, e.g. 12 gives "12
        // COMBO"; hiding the text is left to ComboTextFalse.
        comboText.transform.DOPause();
        comboText.GetComponent<Text>().text = comboNum + " COMBO";

        comboText.SetActive(true);
        comboText.transform.DOShakeScale(1f, 0.2f, 10, 10f);
        comboText.transform.DOShakePosition(1f, 0.2f, 10, 10f);



        yield return new WaitForSeconds(1.5f);
    }

    public void ComboTextFalse()
    {
        comboText.SetActive(false);
    }

    public void ClearBonus()
    {
        comboText.transform.DOPause();
        // Reuses the combo text object for the bonus message, pausing its tweens first.
        comboText.GetComponent<Text>().text = "X1.5 BONUS!";
        comboText.SetActive(true);
    }

    //Swipe
    public void StartSwipe()
    {
        // While isSwipe is true, HomeControlMove ignores input, so the press that starts a swipe
        // isn't also read as a move.
        isSwipe = true;
        startSwipeX = Input.mousePosition.x;
    }

    public void EndSwipe()
    {
        endSwipeX = Input.mousePosition.x;
        // Only the sign of the x difference counts: start 500 and end 320 gives -180, so left; an
        // equal start and end turns neither way.
        if(endSwipeX - startSwipeX < 0)
        {
            HomeControlLeft();
            
        }
        else if(endSwipeX - startSwipeX > 0)
        {
            HomeControlRight();
        }
        isSwipe = false;
    }
    

    //게임오버 백화현상
    public GameObject transView;
    public GameObject homeControl;
    public static GameObject gameClearText;
    public static GameObject gameClearBest;
    public static GameObject gameOverText;
    public static GameObject gameOverImage;
    public static GameObject restartButt;

    //광고 질의
    public GameObject adsPopUp;

    public void AdsPopUpActive()
    {
        adsPopUp.SetActive(true);
    }

    public void DataInit()
    {
        DataManager.getInstance.DataInit();
    }

    public void ADXKeyDown()
    {
        // Declining the ad takes the same route as a skipped or failed ad.
        adsPopUp.SetActive(false);
        GM.ChangeComing();
    }

    public void ADOKeyDown()
    {
        adsPopUp.SetActive(false);
        ShowRewardedAd();
    }

    //ExitPopUp
    public GameObject exitPopUp;
    public GameObject pauseMenu;
    public void ExitPopUpActive()
    {
        exitPopUp.SetActive(true);
    }

    public void ExitXKeyDown()
    {
        exitPopUp.SetActive(false);
    }

    public void ExitOKeyDown()
    {
        Application.Quit();
    }

    public void RestartKeyDown()
    {
        // timeScale is global and carries across scene loads, so it is reset to 1 before loading,
        // or a paused game would open frozen; build index 1 is the normal game and 2 the tutorial.
        if (!isTutorial)
        {
            Time.timeScale = 1;
            SceneManager.LoadScene(1);
        }
        else if(isTutorial)
        {
            Time.timeScale = 1;
            SceneManager.LoadScene(2);
        }
    }

    /// <summary>
    /// Always loads scene 1, whatever isTutorial says.
    /// </summary>
    public void OnlyRestartKeyDown()
    {
        Time.timeScale = 1;

        SceneManager.LoadScene(1);
    }

    public void TutorialKeyDown()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene(2);
    }

    public void AdsPlayRestartKeyDown()
    {
        ShowRewardedAd();
    }

    public void HomeKeyDown()
    {
        SceneManager.LoadScene(0);
        Time.timeScale = 1;
    }

    public void DisappearBar()
    {
        // Each bar slides 30% of the screen width outward over one second, e.g. 324 px on a
        // 1080-wide screen; speed goes right, water left.
        speedBar.transform.DOMoveX(speedBar.transform.position.x + Screen.width * 0.3f, 1);
        waterBar.transform.DOMoveX(waterBar.transform.position.x - Screen.width * 0.3f, 1);
    }
    //Tree Control
    public void HomeControlRight()
    {
        // In GOING state the press changes the key state; in COMING state it turns the player,
        // unless isDirectionDelay is set. Any other state ignores it.
        if (isTutorial)
        {
            if (GameManager_tutorial.nowGameState == GAMESTATE.GOING)
            {
                GM_t.ChangeKeyState(KEYSTATE.RIGHT);
            }
            else if (!isDirectionDelay && GameManager_tutorial.nowGameState == GAMESTATE.COMING)
            {
                GM_t.ComingPlayerDirection(true);
            }
        }
        else
        {
            if (GameManager.nowGameState == GAMESTATE.GOING)
            {
                GM.ChangeKeyState(KEYSTATE.RIGHT);
            }
            else if (!isDirectionDelay && GameManager.nowGameState == GAMESTATE.COMING)
            {
                GM.ComingPlayerDirection(true);
            }
        }
    }

    /// <summary>
    /// Mirrors HomeControlRight with LEFT and false.
    /// </summary>
    public void HomeControlLeft()
    {
        Debug.Log(GameManager.nowGameState);
        if (isTutorial)
        {
            if (GameManager_tutorial.nowGameState == GAMESTATE.GOING)
            {
                GM_t.ChangeKeyState(KEYSTATE.LEFT);
            }
            else if (!isDirectionDelay && GameManager_tutorial.nowGameState == GAMESTATE.COMING)
            {
                GM_t.ComingPlayerDirection(false);
            }
        }
        else
        {
            if (GameManager.nowGameState == GAMESTATE.GOING)
            {
                GM.ChangeKeyState(KEYSTATE.LEFT);
            }
            else if (!isDirectionDelay && GameManager.nowGameState == GAMESTATE.COMING)
            {
                GM.ComingPlayerDirection(false);
            }
        }
        
    }

    public void HomeControlMove()
    {
        // Ignored during a swipe; otherwise the same state routing as the turns, using MIDDLE or
        // ComingPlayerMove.
        if (!isSwipe)
        {
            if (isTutorial)
            {
                if (GameManager_tutorial.nowGameState == GAMESTATE.GOING)
                {
                    GM_t.ChangeKeyState(KEYSTATE.MIDDLE);
                }
                else if (!isDirectionDelay && GameManager_tutorial.nowGameState == GAMESTATE.COMING)
                {
                    GM_t.ComingPlayerMove();
                }
            }
            else
            {
                if (GameManager.nowGameState == GAMESTATE.GOING)
                {
                    GM.ChangeKeyState(KEYSTATE.MIDDLE);
                }
                else if (!isDirectionDelay && GameManager.nowGameState == GAMESTATE.COMING)
                {
                    GM.ComingPlayerMove();
                }
            }
        }
    }

    /// <summary>
    /// Static so game managers can call it without a reference; it depends on the static objects
    /// filled in Start.
    /// </summary>
    public static void GameClear(bool isBest)
    {
        restartButt.SetActive(true);
        gameOverImage.SetActive(true);
        gameClearText.SetActive(true);

        if (isBest)
        {
            gameClearBest.SetActive(true);
        }
        else
        {
            gameClearBest.SetActive(false);
        }
        

        if (isTutorial_s)
        {
            gameClearText.GetComponent<Text>().text = GM_t.score.ToString();
        }
        else
        {
            gameClearText.GetComponent<Text>().text = GM.score.ToString();
        }

        // The overlay fades to 0.9 alpha over one second, and only when that fade finishes does
        // isGameClear become true and enable restart by key.
        gameOverImage.GetComponent<Image>().DOFade(0.9f, 1).OnComplete(ChangeIsGameClearTrue);
        // A zero-duration fade hides the clear text's image at once, while its text and the best
        // label fade in over one second.
        gameClearText.GetComponent<Image>().DOFade(0, 0);

        gameClearText.GetComponent<Text>().DOFade(1, 1);
        gameClearBest.GetComponent<Text>().DOFade(1, 1);
    }

    public static void ChangeIsGameClearTrue()
    {
        isGameClear = true;
    }

    private void ChangeIsGameoverTrue()
    {
        isGameOver = true;
    }

    public static bool isTutorial_s = false;
    public GameObject tutorialImage1;
    public GameObject tutorialImage2;

    public void Pause()
    {
        pauseMenu.SetActive(true);
        // A timeScale of 0 also freezes scaled-time tweens and WaitForSeconds coroutines until it
        // is set back.
        Time.timeScale = 0;
        isPause = true;
    }

    public void CancelPause()
    {
        
        pauseMenu.SetActive(false);
        // During a tutorial step, closing the pause menu leaves time stopped.
        if (!isTutorialing)
        {
            Time.timeScale = 1;
        }
        
        isPause = false;
    }

    public void ViewDragBegin()
    {
        // Stores the press position for the drag handlers.
        dragBeginPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
    }

    public void ViewDrag()
    {
    }

    public void ViewDragEnd()
    {
    }

    //점수 변경
    public void UpdateScore(int score)
    {
        // Shakes the score text by 5 units for half a second while showing the new value.
        scoreText.GetComponent<Text>().transform.DOShakePosition(0.5f, 5f, 10, 1);
        scoreText.GetComponent<Text>().text = score.ToString();

    }

    //새로운 나무가 등장했을 때
    public GameObject newTreeUI;
    public Sprite[] newTreeImg;

    public void NewTreeGain(int treeIndex)
    {
        // treeIndex indexes newTreeImg directly; an index outside the array throws. SetNativeSize
        // resizes the image to the new sprite.
        newTreeUI.GetComponent<Image>().sprite = newTreeImg[treeIndex];
        newTreeUI.GetComponent<Image>().SetNativeSize();
        newTreeUI.SetActive(true);

        // Both shakes last one second; the scale tween's completion hides the panel.
        newTreeUI.transform.DOShakeScale(1f, 0.2f, 10, 10f).OnComplete(NewTreeShakeStop);
        newTreeUI.transform.DOShakePosition(1f, 0.2f, 10, 10f);
    }

    public void NewTreeShakeStop()
    {
        newTreeUI.transform.DOPause();

        newTreeUI.SetActive(false);
    }

    //데이터 초기화
    public void PlayerPrefDel()
    {
        // DeleteAll wipes every saved key, so IsFirst is written again at once to keep that flag
        // set after the wipe.
        PlayerPrefs.DeleteAll();

        PlayerPrefs.SetInt("IsFirst", 1);
    }

    public IEnumerator ScreenShot()
    {
        // Waiting for end of frame makes ReadPixels read the fully rendered screen.
        yield return new WaitForEndOfFrame();

        // 현재 스크린 픽셀들을 텍스처화 시킴
        Texture2D capture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
        // ReadPixels copies the whole screen into the texture and rebuilds mipmaps; Apply then
        // uploads the pixels.
        capture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, true);
        capture.Apply();


        // The share text uses whatever the clear text shows, which GameClear sets to the final
        // score.
        AndroidSocialGate.StartShareIntent("멋진 소식!", gameClearText.GetComponent<Text>().text + "점을 달성!", capture, string.Empty);
        Destroy(capture);

    }

    public void ScreenCapture()
    {
        StartCoroutine(ScreenShot());
    }

    public GameObject[] levelCount;

    //게임 종료 시 광고
    public void ShowRewardedAd()
    {
        // When no ad is ready nothing is shown and it is handled as a failed ad.
        if (Advertisement.IsReady("rewardedVideoZone"))
        {
            // The ad service reports the outcome through HandleShowResult.
            var options = new ShowOptions
            {
                resultCallback = HandleShowResult
            };
            Advertisement.Show("rewardedVideoZone", options);
        }
        else
        {
            HandleShowResult(ShowResult.Failed);
        }
    }

    /// <summary>
    /// A finished ad restores time and calls GM.AfterAD; a skipped or failed ad calls
    /// GM.ChangeComing, the same as declining the ad popup.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                Time.timeScale = 1;
                GM.AfterAD();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                GM.ChangeComing();
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                GM.ChangeComing();
                break;
        }
    }
}
