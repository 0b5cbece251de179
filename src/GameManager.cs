using UnityEngine;

/// <summary>
/// Holds the play state that the HUD shows and moves the player on its commands.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GAMESTATE nowGameState;
    public KEYSTATE keyState;

    public float waterCount;        //물 게이지, 0에서 1
    public float animationSpeed;    //속도 게이지
    public bool isReadyUI;          //카운트다운이 끝나면 true
    public int score;

    public GameObject player;
    public bool isPlayerRight = true;   //플레이어가 보는 방향

    void Start()
    {
        nowGameState = GAMESTATE.GOING;
    }

    public void ChangeKeyState(KEYSTATE state)
    {
        keyState = state;
    }

    public void ComingPlayerDirection(bool isRight)
    {
        isPlayerRight = isRight;
    }

    /// <summary>
    /// One step the way the player faces.
    /// </summary>
    public void ComingPlayerMove()
    {
        player.transform.position.x += isPlayerRight ? 1 : -1;
    }

    public void ChangeComing()
    {
        nowGameState = GAMESTATE.COMING;
    }

    public void AfterAD()
    {
        waterCount = 1;
    }
}
