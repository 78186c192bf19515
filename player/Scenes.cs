// The host's scene builders: Register() hands SceneManager the code that builds each scene's objects.
// The tests use the same builders, so jobs run through the objects as the program joins them.
public static class Scenes
{
    /// <summary>Registers the scene builders (none yet: the start-up issue adds them).</summary>
    public static void Register()
    {
    }
}
