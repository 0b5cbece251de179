using UnityEngine;

/// <summary>
/// Saved data and texts, one instance for the whole run.
/// </summary>
public class DataManager
{
    public static DataManager getInstance = new DataManager();

    public Language language;
    public string[] lang_Exit = { "게임을 종료하시겠습니까?", "ゲームを終了しますか？", "要退出游戏吗？", "Quit the game?" };
    public string[] lang_AD = { "광고를 보고 이어서 하시겠습니까?", "広告を見て続けますか？", "要看广告继续吗？", "Watch an ad to go on?" };

    public int bestScore;
    public int isNotFirst;          //오프닝을 본 뒤 1
    public int isTutorialComple;
    public bool isMute;

    //이번 실행에서만 쓰는 값
    public bool isShowOpening;
    public bool isReturnTitle;

    public DataManager()
    {
        if (Application.systemLanguage == SystemLanguage.Korean)
            language = Language.KOREA;
        else if (Application.systemLanguage == SystemLanguage.Japanese)
            language = Language.JAPAN;
        else if (Application.systemLanguage == SystemLanguage.Chinese)
            language = Language.CHINA;
        else
            language = Language.ENGLISH;

        DataInit();
    }

    public void DataInit()
    {
        bestScore = PlayerPrefs.GetInt("BestScore");
        isNotFirst = PlayerPrefs.GetInt("IsFirst");
        isTutorialComple = PlayerPrefs.GetInt("IsTutorialComple");
        isMute = PlayerPrefs.GetInt("IsMute") == 1;
    }

    public void ShowOpening()
    {
        isShowOpening = true;
        isNotFirst = 1;
        PlayerPrefs.SetInt("IsFirst", 1);
    }

    /// <summary>
    /// Flips and saves the mute, and returns the new state.
    /// </summary>
    public bool SetMute()
    {
        isMute = !isMute;
        PlayerPrefs.SetInt("IsMute", isMute ? 1 : 0);
        return isMute;
    }
}
