/*
 * Drives the title scene (0) and the opening scene (3) with timed waits. The tests check language
 * selection, saved score and mute display, the logo and opening sequence, the exit pop-up, audio
 * playback and volumes, leaderboard and market output, and the jump into the game scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleTests : HostTest
{
    [Theory]
    [InlineData("ko_KR.UTF-8", "Title_KOR", Language.KOREA)]
    [InlineData("ja_JP.UTF-8", "Title_JAP", Language.JAPAN)]
    [InlineData("zh_CN.UTF-8", "Title_CHN", Language.CHINA)]
    [InlineData("fr_FR.UTF-8", "Title_ENG", Language.ENGLISH)]
    public void TitleOpensInTheSystemLanguage(string lang, string title, Language language)
    {
        // Only the Title_ object for the locale is active, and fr_FR falls back to the English
        // title.
        Launch(0, best: 42, mute: 1, lang: lang);
        Assert.Equal(new[] { title }, Engine.objects.Where(g => g.name.StartsWith("Title_") && g.activeInHierarchy).Select(g => g.name));
        Assert.Equal(DataManager.getInstance.lang_Exit[(int)language], Find<Text>("Text").text);
        Assert.Equal("BEST 42", Find<Text>("BestScore").text);
        Assert.Equal("Mute", Find<Image>("Speaker").sprite.name);
        var start = Find<Transform>("Play").position;
        Run("wait 0.2");
        Assert.NotEqual(start, Find<Transform>("Play").position);
    }

    [Fact]
    public void FirstLaunchShowsTheLogoThenTheOpening()
    {
        // With IsFirst at 0, the logo has faded in by one second, and neither Escape nor
        // ExitOKeyDown has any effect during it.
        Launch(0, isFirst: 0);
        Run("wait 1", "key Escape", "call TitleManager.ExitOKeyDown");
        Assert.Equal(1, Find<Image>("Logo").color.a, 2);
        Assert.False(Active("ExitPopUp"));
        Assert.False(Application.isQuit);
        // By about 3.1 seconds the opening scene has loaded and the title music is off. After it
        // ends, the title returns with exactly one SoundManager.
        Run("wait 2.1");
        Assert.Equal(3, Engine.scene);
        Assert.False(Find<AudioSource>("TitleBgm").isPlaying);
        Run("wait 11.1");
        Assert.Equal(0, Engine.scene);
        Assert.Single(Engine.objects, g => g.name == "SoundManager");
    }

    [Fact]
    public void LaterLaunchShowsTheLogoThenTheMusic()
    {
        Launch(0);
        // On later launches the music starts between 2.9 and 3.1 seconds, with the logo disabled,
        // and the fade is disabled a second later.
        Run("wait 2.9");
        Assert.False(Find<AudioSource>("TitleBgm").isPlaying);
        Run("wait 0.2");
        Assert.Equal(0, Engine.scene);
        Assert.True(Find<AudioSource>("TitleBgm").isPlaying);
        Assert.False(Find<Image>("Logo").enabled);
        Run("wait 1");
        Assert.False(Find<Image>("Fade").enabled);
    }

    [Fact]
    public void EscapeTogglesTheExitPopUpAndOQuits()
    {
        Launch(0);
        // The 3.1 second wait clears the logo before Escape is tried.
        Run("wait 3.1", "key Escape");
        Assert.True(Active("ExitPopUp"));
        Run("key Escape");
        Assert.False(Active("ExitPopUp"));
        Run("call TitleManager.ExitPopUpActive", "call TitleManager.ExitXKeyDown");
        Assert.False(Active("ExitPopUp"));
        Run("call TitleManager.ExitOKeyDown");
        Assert.True(Application.isQuit);
    }

    [Fact]
    public void MuteFlipsTheSpeakerAndTheVolumes()
    {
        Launch(0);
        // Sources are collected before muting. Launch leaves mute at 0, so the first call mutes
        // every source and the second restores them, with InGameBgm at 0.5 and the rest at 1.
        var sources = Engine.objects.SelectMany(g => g.GetComponents<AudioSource>()).ToList();
        Run("call TitleManager.Mute");
        Assert.Equal("Mute", Find<Image>("Speaker").sprite.name);
        Assert.All(sources, s => Assert.Equal(0, s.volume));
        Run("call TitleManager.Mute");
        Assert.Equal("NoMute", Find<Image>("Speaker").sprite.name);
        Assert.All(sources, s => Assert.Equal(s.name == "InGameBgm" ? 0.5f : 1, s.volume));
    }

    [Fact]
    public void TitleMusicPlaysOnceAndInGameMusicRestarts()
    {
        Launch(0, mute: 1);
        // While muted, PlayBgm does not start the title music. After unmuting, a repeated call
        // lets the title track run on past one second, but with isTitle false each call restarts
        // InGameBgm near zero.
        Run("call SoundManager.PlayBgm");
        Assert.False(Find<AudioSource>("TitleBgm").isPlaying);
        Run("call TitleManager.Mute", "call SoundManager.PlayBgm", "wait 1", "call SoundManager.PlayBgm");
        Assert.True(Find<AudioSource>("TitleBgm").time > 1);
        Run("set SoundManager.isTitle false", "call SoundManager.PlayBgm", "wait 1", "call SoundManager.PlayBgm");
        Assert.True(Find<AudioSource>("InGameBgm").isPlaying);
        Assert.True(Find<AudioSource>("InGameBgm").time < 0.1f);
    }

    [Theory]
    [InlineData(0, false)]
    [InlineData(120, true)]
    public void LeaderboardConnectsAndSubmitsTheBestScore(int best, bool submitted)
    {
        // A fresh GooglePlayManager makes this launch log the connection. The best score is
        // submitted only when it is above 0, as with 120, and ShowLeaderBoard prints the board
        // line with that score.
        GooglePlayManager.Instance = new GooglePlayManager();
        Launch(0, best: best);
        Assert.Contains("Connected!", output.ToString());
        Assert.Equal(submitted, output.ToString().Contains("Score Submit Result"));
        Run("call TitleManager.ShowLeaderBoard");
        Assert.Contains("LEADERBOARD_ID_PLACEHOLDER: " + best, output.ToString());
    }

    [Fact]
    public void ShowMarketOpensTheStorePage()
    {
        Launch(0);
        Run("call TitleManager.ShowMarket");
        Assert.Contains("Open market://details?id=", output.ToString());
    }

    [Fact]
    public void StartGameJumpsThenLoadsTheGame()
    {
        Launch(0);
        // The 4.1 second wait passes the logo and fade. timeScale is set to 0.5 to show that
        // loading scene 1 brings it back to 1; halfway through, the fade is partly opaque and the
        // scarecrow has risen.
        Run("wait 4.1");
        Time.timeScale = 0.5f;
        Run("call TitleManager.StartGame");
        Assert.Equal("JumpTrigger", Find<Animator>("Scarecrow").lastTrigger);
        Assert.True(Find<AudioSource>("Jumping").isPlaying);
        Assert.True(Find<Image>("Fade").enabled);
        Run("wait 0.5");
        Assert.InRange(Find<Image>("Fade").color.a, 0.3f, 0.7f);
        Assert.True(Find<Transform>("Scarecrow").position.y > 0);
        Run("wait 0.5");
        Assert.Equal(1, Engine.scene);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void OpeningPlaysOnceThenReturnsToTheTitle()
    {
        // The opening marks IsFirst as 1 on start. By 2.5 seconds a fade is about half way, the
        // bird sound starts by 3.5 seconds, and the camera reaches x = 5 with a second fade. The
        // title loads between 10.9 and 11.4 seconds with its music on and the logo transparent.
        Launch(3, isFirst: 0);
        Assert.Equal(1, PlayerPrefs.GetInt("IsFirst"));
        Assert.True(Find<AudioSource>("windSound").isPlaying);
        Assert.Equal(1.5f, Find<Animator>("Crow2").speed);
        Run("wait 2.5");
        Assert.InRange(Find<Image>("Fade").color.a, 0.3f, 0.7f);
        Assert.False(Find<AudioSource>("birdSound").isPlaying);
        Run("wait 1");
        Assert.True(Find<AudioSource>("birdSound").isPlaying);
        Assert.All(new[] { "Wind", "Crow1", "Crow2" }, name => Assert.True(Find<Transform>(name).position.x > 0));
        Run("wait 5");
        Assert.Equal(5, Find<Transform>("MainCamera").position.x, 2);
        Assert.InRange(Find<Image>("Fade").color.a, 0.3f, 0.7f);
        Run("wait 2.4");
        Assert.Equal(3, Engine.scene);
        Run("wait 0.5");
        Assert.Equal(0, Engine.scene);
        Assert.True(Find<AudioSource>("TitleBgm").isPlaying);
        Assert.True(Find<Image>("Fade").color.a < 1);
        Assert.Equal(0, Find<Image>("Logo").color.a);
    }
}
