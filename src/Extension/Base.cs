namespace Game.Extension
{
    /// <summary>
    /// Common base of the game's plain data objects.
    /// </summary>
    public class Base
    {
    }
}
