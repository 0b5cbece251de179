/// <summary>
/// The tutorial scene's game manager.
/// </summary>
public class GameManager_tutorial : GameManager
{
}
