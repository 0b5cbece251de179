/// <summary>
/// The game's languages, in the order of DataManager's text arrays; English stands for every other language.
/// </summary>
public enum Language
{
    KOREA,
    JAPAN,
    CHINA,
    ENGLISH
}
