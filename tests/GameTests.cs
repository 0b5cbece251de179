/*
 * Drives the game scene (1) and the tutorial scene (2) through HostTest's typed commands: set,
 * call, key, mouse and wait. Each test then checks named objects in Engine.objects, GameManager
 * state, Time.timeScale, PlayerPrefs or the captured console text. Several tests chain commands
 * whose effect depends on earlier state, so the order inside a Run call matters.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class GameTests : HostTest
{
    /// <summary>
    /// The manager is looked up again on every access, so after a scene load it returns the new
    /// scene's manager; in scene 2 this is a GameManager_tutorial.
    /// </summary>
    static GameManager Manager { get { return Find<GameManager>("GameManager"); } }

    [Fact]
    public void HudOpensHiddenAndShowsTheBars()
    {
        Launch(1, lang: "ja_JP.UTF-8");
        Assert.All(new[] { "AdsPopUp", "ExitPopUp", "PauseMenu", "gameOverImg", "gameOverText", "ComboText", "FeverText" }, name => Assert.False(Active(name)));
        // The start count text is disabled rather than deactivated, so it is checked through
        // enabled instead of Active.
        Assert.False(Find<Text>("StartCountText").enabled);
        var ui = Find<UIManager>("UIManager");
        // The ja_JP locale selects entry 1 of the DataManager text tables for both pop-ups.
        Assert.Equal(DataManager.getInstance.lang_Exit[1], ui.exitPopUp.GetComponentInChildren<Text>().text);
        Assert.Equal(DataManager.getInstance.lang_AD[1], ui.adsPopUp.GetComponentInChildren<Text>().text);
        // The short wait gives the sliders a frame to copy waterCount and animationSpeed from
        // GameManager.
        Run("set GameManager.waterCount 0.25", "set GameManager.animationSpeed 0.75", "wait 0.02");
        Assert.Equal(0.25f, Find<Slider>("WaterBar").value);
        Assert.Equal(0.75f, Find<Slider>("SpeedBar").value);
    }

    [Fact]
    public void ReadyCountsDownThenReleasesTheGame()
    {
        Launch(1);
        // ReadyCompleUI hides ReadyUI and starts a countdown; each one-second wait moves the text
        // through 3, 2, 1, GO. isReadyUI stays false throughout and turns true only after GO, when
        // the text is disabled.
        Run("call UIManager.ReadyCompleUI");
        Assert.False(Active("ReadyUI"));
        foreach (var text in new[] { "3", "2", "1", "GO" })
        {
            Assert.Equal(text, Find<Text>("StartCountText").text);
            Assert.False(Manager.isReadyUI);
            Run("wait 1");
        }
        Assert.False(Find<Text>("StartCountText").enabled);
        Assert.True(Manager.isReadyUI);
    }

    [Fact]
    public void ArrowsSetTheKeyWhileGoingAndMoveThePlayerWhileComing()
    {
        Launch(1);
        // While going, arrows only set keyState and DownArrow returns it to MIDDLE.
        Run("key RightArrow");
        Assert.Equal(KEYSTATE.RIGHT, Manager.keyState);
        Run("key LeftArrow");
        Assert.Equal(KEYSTATE.LEFT, Manager.keyState);
        Run("key DownArrow");
        Assert.Equal(KEYSTATE.MIDDLE, Manager.keyState);
        // After ChangeComing, Left then Down leaves the player at x = -1.
        Run("call GameManager.ChangeComing", "key LeftArrow", "key DownArrow");
        Assert.Equal(-1, Find<Transform>("Player").position.x);
        // With isDirectionDelay set, the right press does not move the player, so x stays at -1
        // and Down still leaves MIDDLE.
        Run("set UIManager.isDirectionDelay true", "key RightArrow", "key DownArrow");
        Assert.Equal(-1, Find<Transform>("Player").position.x);
        Assert.Equal(KEYSTATE.MIDDLE, Manager.keyState);
    }

    [Theory]
    [InlineData(300, KEYSTATE.LEFT)]
    [InlineData(700, KEYSTATE.RIGHT)]
    [InlineData(500, KEYSTATE.MIDDLE)]
    public void SwipeTurnsByTheMouse(int endX, KEYSTATE state)
    {
        Launch(1);
        // The swipe starts at x = 500. Ending at 300, 200 to the left, gives LEFT; ending at 700
        // gives RIGHT; ending where it began leaves MIDDLE.
        Run("call GameManager.ChangeKeyState MIDDLE", "mouse 500 0", "call UIManager.StartSwipe", "mouse " + endX + " 0", "call UIManager.EndSwipe");
        Assert.Equal(state, Manager.keyState);
    }

    [Fact]
    public void TutorialSceneDrivesTheTutorialManager()
    {
        Launch(2);
        Assert.IsType<GameManager_tutorial>(Manager);
        // The tutorial scene uses the same key and slider wiring. Here Right then Down while
        // coming puts the player at x = 1, the mirror of the game-scene case.
        Run("set GameManager.animationSpeed 0.75", "key RightArrow");
        Assert.Equal(KEYSTATE.RIGHT, Manager.keyState);
        Assert.Equal(0.75f, Find<Slider>("SpeedBar").value);
        Run("call GameManager.ChangeComing", "key DownArrow");
        Assert.Equal(1, Find<Transform>("Player").position.x);
    }

    [Fact]
    public void EscapePausesInPlayElseTogglesTheExitPopUp()
    {
        Launch(1);
        // Before ReadyCompleUI, Escape only toggles ExitPopUp.
        Run("key Escape");
        Assert.True(Active("ExitPopUp"));
        Run("key Escape");
        Assert.False(Active("ExitPopUp"));
        // Once play has started, Escape opens PauseMenu with timeScale 0, and a further Escape
        // while paused shows ExitPopUp.
        Run("call UIManager.ReadyCompleUI", "key Escape");
        Assert.True(Active("PauseMenu"));
        Assert.Equal(0, Time.timeScale);
        Run("key Escape");
        Assert.True(Active("ExitPopUp"));
        Run("call UIManager.CancelPause");
        Assert.False(Active("PauseMenu"));
        Assert.Equal(1, Time.timeScale);
        // While isTutorialing is set, CancelPause leaves timeScale at 0.
        Run("set UIManager.isTutorialing true", "call UIManager.Pause", "call UIManager.CancelPause");
        Assert.Equal(0, Time.timeScale);
        Run("call UIManager.ExitOKeyDown");
        Assert.True(Application.isQuit);
    }

    [Theory]
    [InlineData(1, "RestartKeyDown", 1)]
    [InlineData(2, "RestartKeyDown", 2)]
    [InlineData(1, "OnlyRestartKeyDown", 1)]
    [InlineData(1, "TutorialKeyDown", 2)]
    [InlineData(1, "HomeKeyDown", 0)]
    public void SceneKeysLoadTheirSceneAtNormalSpeed(int scene, string key, int next)
    {
        Launch(scene);
        var before = Manager.gameObject;
        // Pausing first sets timeScale to 0, so the final assert shows that each key restores
        // normal speed. RestartKeyDown reloads the current scene, TutorialKeyDown goes to 2 and
        // HomeKeyDown to 0, and the old manager's object must be gone.
        Run("call UIManager.Pause", "call UIManager." + key);
        Assert.Equal(next, Engine.scene);
        Assert.DoesNotContain(before, Engine.objects);
        Assert.Equal(1, Time.timeScale);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void GameClearShowsTheScoreThenYRestarts(bool isBest)
    {
        Launch(1);
        var before = Manager.gameObject;
        // GameClear's argument decides whether gameClearBest shows. A Y press right after the
        // clear does not reload, since the old manager's object is still present.
        Run("set GameManager.score 77", "call UIManager.GameClear " + isBest, "key Y");
        Assert.True(Active("gameOverImg"));
        Assert.True(Active("Restart"));
        Assert.Equal("77", Find<Text>("gameClearText").text);
        Assert.Equal(isBest, Active("gameClearBest"));
        Assert.Contains(before, Engine.objects);
        // After one second, Y reloads the scene.
        Run("wait 1", "key Y");
        Assert.DoesNotContain(before, Engine.objects);
    }

    [Fact]
    public void FeedbackShowsAndShakes()
    {
        Launch(1);
        // The 0.1 second wait lets the score text shake away from x = 0.
        Run("call UIManager.UpdateScore 12", "wait 0.1");
        Assert.Equal("12", Find<Text>("ScoreText").text);
        Assert.NotEqual(0, Find<Transform>("ScoreText").position.x);
        // ComboPlay writes the count followed by " COMBO" into ComboText.
        Run("call UIManager.ComboPlay 3");
        Assert.Equal("3 COMBO", Find<Text>("ComboText").text);
        Assert.True(Active("ComboText"));
        Run("call UIManager.ComboTextFalse");
        Assert.False(Active("ComboText"));
        // ClearBonus reuses ComboText for its bonus message.
        Run("call UIManager.ClearBonus");
        Assert.Equal("X1.5 BONUS!", Find<Text>("ComboText").text);
        Run("call UIManager.FeverShakeStart", "wait 0.1");
        Assert.True(Active("FeverText"));
        Assert.NotEqual(1, Find<Transform>("FeverText").localScale.x);
        Run("call UIManager.FeverShakeStop");
        Assert.False(Active("FeverText"));
        Run("call UIManager.SpeedBarShake", "wait 0.1");
        Assert.NotEqual(1, Find<Transform>("SpeedBar").localScale.x);
        // DisappearBar slides the bars out to x = 324 and x = -324 within one second; precision 1
        // compares after rounding to one decimal place.
        Run("call UIManager.DisappearBar", "wait 1");
        Assert.Equal(324, Find<Transform>("SpeedBar").position.x, 1);
        Assert.Equal(-324, Find<Transform>("WaterBar").position.x, 1);
        // NewTreeGain shows the sprite named Tree plus the number and hides it again within one
        // second.
        Run("call UIManager.NewTreeGain 2");
        Assert.Equal("Tree2", Find<Image>("NewTreeUI").sprite.name);
        Assert.True(Active("NewTreeUI"));
        Run("wait 1");
        Assert.False(Active("NewTreeUI"));
    }

    [Fact]
    public void TutorialPagesTurnAndTheirButtonsDart()
    {
        Launch(2);
        // TutorialActive shows page 1 and animates NextBtn left of zero; TutorialNext swaps to
        // page 2 and BeforeBtn moves right of zero.
        Run("call UIManager.TutorialActive", "wait 0.1");
        Assert.True(Active("TutorialImage1"));
        Assert.True(Find<Transform>("NextBtn").position.x < 0);
        Run("call UIManager.TutorialNext", "wait 0.1");
        Assert.False(Active("TutorialImage1"));
        Assert.True(Active("TutorialImage2"));
        Assert.True(Find<Transform>("BeforeBtn").position.x > 0);
        // TutorialBefore switches back at once, without a wait.
        Run("call UIManager.TutorialBefore");
        Assert.True(Active("TutorialImage1"));
        Assert.False(Active("TutorialImage2"));
        Run("call UIManager.TutorialUnactive");
        Assert.False(Active("TutorialImage1"));
    }

    [Theory]
    [InlineData(0, true)]
    [InlineData(1, false)]
    public void TutorialButtonPulsesUntilTheTutorialIsComplete(int complete, bool pulses)
    {
        // The tutorial button pulses above scale 1 only while the saved IsTutorialComple value is
        // 0.
        Launch(1, tutorial: complete);
        Run("wait 0.3");
        Assert.Equal(pulses, Find<Transform>("TutorialBtn").localScale.x > 1);
    }

    [Theory]
    [InlineData(true, ShowResult.Finished, GAMESTATE.GOING, 1, 1)]
    [InlineData(true, ShowResult.Skipped, GAMESTATE.COMING, 0.25f, 0)]
    [InlineData(true, ShowResult.Failed, GAMESTATE.COMING, 0.25f, 0)]
    [InlineData(false, ShowResult.Finished, GAMESTATE.COMING, 0.25f, 0)]
    public void AdContinuesTheGameOnlyWhenFinished(bool ready, ShowResult result, GAMESTATE state, float water, float timeScale)
    {
        Launch(1);
        Run("set GameManager.waterCount 0.25", "call UIManager.AdsPopUpActive");
        Assert.True(Active("AdsPopUp"));
        // timeScale is forced to 0 first, so only a ready ad that finishes restores timeScale 1,
        // returns to GOING and refills water to 1. A skip, a failure or an ad that is not ready
        // leaves COMING, water at 0.25 and timeScale at 0.
        Time.timeScale = 0;
        (Advertisement.ready, Advertisement.result) = (ready, result);
        Run("call UIManager.ADOKeyDown");
        (Advertisement.ready, Advertisement.result) = (true, ShowResult.Finished);
        Assert.False(Active("AdsPopUp"));
        Assert.Equal((state, water, timeScale), (GameManager.nowGameState, Manager.waterCount, Time.timeScale));
    }

    [Fact]
    public void DecliningTheAdTurnsToComingAndRestartShowsIt()
    {
        Launch(1);
        // Declining the ad switches the game to COMING.
        Run("call UIManager.AdsPopUpActive", "call UIManager.ADXKeyDown");
        Assert.False(Active("AdsPopUp"));
        Assert.Equal(GAMESTATE.COMING, GameManager.nowGameState);
        // With the default ready and Finished advertisement, AdsPlayRestartKeyDown refills water
        // from 0.25 to 1.
        Run("set GameManager.waterCount 0.25", "call UIManager.AdsPlayRestartKeyDown");
        Assert.Equal(1, Manager.waterCount);
    }

    [Fact]
    public void PlayerPrefDelWipesAllButIsFirst()
    {
        Launch(1, isFirst: 0, best: 50, mute: 1);
        // PlayerPrefDel clears BestScore and IsMute but leaves IsFirst at 1 even though it started
        // at 0. The loaded DataManager still holds 50 until DataInit resets its fields.
        Run("call UIManager.PlayerPrefDel");
        Assert.Equal((0, 0, 1), (PlayerPrefs.GetInt("BestScore"), PlayerPrefs.GetInt("IsMute"), PlayerPrefs.GetInt("IsFirst")));
        Assert.Equal(50, DataManager.getInstance.bestScore);
        Run("call UIManager.DataInit");
        Assert.Equal((0, false, 1), (DataManager.getInstance.bestScore, DataManager.getInstance.isMute, DataManager.getInstance.isNotFirst));
    }

    [Fact]
    public void ScreenCaptureSharesTheClearScore()
    {
        Launch(1);
        // ScreenCapture prints a share line to the console that HostTest captures. The line
        // carries the cleared score and the 1080x1920 capture size.
        Run("set GameManager.score 77", "call UIManager.GameClear false", "call UIManager.ScreenCapture");
        Assert.Contains("Share 멋진 소식! 77점을 달성! 1080x1920", output.ToString());
    }
}
