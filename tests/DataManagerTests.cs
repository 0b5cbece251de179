/*
 * Checks that DataManager saves its flags to PlayerPrefs as they change and that a new instance
 * reads every saved key back; tests run one at a time because they share static PlayerPrefs and
 * engine state.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DataManagerTests
{
    [Fact]
    public void SavesAndReloadsTheData()
    {
        PlayerPrefs.DeleteAll();
        var data = new DataManager();
        // SetMute flips the flag, saves it as 1 or 0 and returns the new value.
        Assert.True(data.SetMute());
        Assert.Equal(1, PlayerPrefs.GetInt("IsMute"));
        Assert.False(data.SetMute());
        Assert.Equal(0, PlayerPrefs.GetInt("IsMute"));

        data.ShowOpening();
        Assert.Equal(1, PlayerPrefs.GetInt("IsFirst"));
        PlayerPrefs.SetInt("BestScore", 70);
        PlayerPrefs.SetInt("IsTutorialComple", 1);
        PlayerPrefs.SetInt("IsMute", 1);
        var next = new DataManager();
        Assert.Equal((70, 1, 1, true, false), (next.bestScore, next.isNotFirst, next.isTutorialComple, next.isMute, next.isShowOpening));
    }
}
