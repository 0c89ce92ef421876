/// <summary>
/// Game-wide debug switches. IsPrint decides whether the CLog extensions print (editor and iOS
/// builds only).
/// </summary>
public class GameConfig
{
    private static GameConfig _instance;

    public static GameConfig Instance()
    {
        return _instance ?? (_instance = new GameConfig());
    }

    public bool IsPrint()
    {
        return true;
    }
}
