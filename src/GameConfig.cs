/// <summary>
/// Fixed settings of the game build.
/// </summary>
public static class GameConfig
{
    /// <summary>
    /// Scene loaded after the start screen.
    /// </summary>
    public const string MAIN_SCREEN = "MainScene";
}
