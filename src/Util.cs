/// <summary>
/// Holds a process-wide flag that starts false and that the store sets when it closes.
/// </summary>
public class Util
{
    public static bool isBackFromStore = false;
	}
