public enum KEYSTATE
{
    LEFT,
    MIDDLE,
    RIGHT
}
