// Stand-in for the Google Play games and Android share and dialog plug-ins: a plain sign-in and
// leaderboard service kept in memory, with no network; dialogs and shares are printed.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePlayConnectionResult
{
    public bool IsSuccess = true;
    public int code;
}

public class GooglePlayConnection
{
    public static GooglePlayConnection Instance = new GooglePlayConnection();
    public static Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

    /// <summary>Signs in at once.</summary>
    public void Connect()
    {
        ActionConnectionResultReceived?.Invoke(new GooglePlayConnectionResult());
    }
}

public class GooglePlayResult
{
    public bool IsSucceeded = true;
    public string Message = "";
}

public class GP_LeaderboardResult : GooglePlayResult { }

public class GPLeaderBoard
{
    public string id;
    public long bestScore;
}

public class GooglePlayManager
{
    public static GooglePlayManager Instance = new GooglePlayManager();
    public static Action<GooglePlayResult> ActionLeaderboardsLoaded;
    public static Action<GP_LeaderboardResult> ActionScoreSubmited;
    Dictionary<string, GPLeaderBoard> boards = new Dictionary<string, GPLeaderBoard>();

    public void LoadLeaderBoards()
    {
        ActionLeaderboardsLoaded?.Invoke(new GooglePlayResult());
    }

    public void LoadAchievements() { }

    /// <summary>Every id has a board here.</summary>
    public GPLeaderBoard GetLeaderBoard(string id)
    {
        if (!boards.ContainsKey(id))
        {
            boards[id] = new GPLeaderBoard { id = id };
        }
        return boards[id];
    }

    public void SubmitScoreById(string id, long score)
    {
        var board = GetLeaderBoard(id);
        board.bestScore = Math.Max(board.bestScore, score);
        ActionScoreSubmited?.Invoke(new GP_LeaderboardResult { Message = "best score " + board.bestScore });
    }

    public void ShowLeaderBoardsUI()
    {
        foreach (var board in boards.Values)
        {
            Console.WriteLine("Leaderboard " + board.id + ": " + board.bestScore);
        }
    }
}

public class AndroidMessage
{
    public static void Create(string title, string message)
    {
        Console.WriteLine(title + " " + message);
    }
}

public class AndroidSocialGate
{
    public static void StartShareIntent(string caption, string message, Texture2D texture, string url)
    {
        Console.WriteLine("Share " + caption + " " + message + " " + texture.width + "x" + texture.height);
    }
}
