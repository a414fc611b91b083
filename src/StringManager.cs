/// <summary>
/// Holds shared name and tag strings. The first group matches objects by name, three of them with
/// the "(Clone)" suffix Unity gives instantiated copies, and the second group matches GameObject
/// tags. They are mutable statics, not constants.
/// </summary>
public class StringManager
{
    public static string Enemy = "arrow(Clone)";
    public static string Shield = "around(Clone)";
    public static string Props = "props(Clone)";
    public static string Wall = "wall";
    public static string Core = "core";


    public static string Tag_Enemy = "Enemy";
    public static string Tag_Player = "Player";
    public static string Tag_Shield = "Shield";
    public static string Tag_Wall = "Wall";
    public static string Tag_Props = "Props";
    public static string Tag_GameView = "GameView";
    public static string Tag_Coins = "Coins";
}
