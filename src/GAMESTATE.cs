/// <summary>
/// GOING while the player runs forward; COMING while it walks back step by step.
/// </summary>
public enum GAMESTATE
{
    GOING,
    COMING
}
