/// <summary>
/// Told once when the game has started up (see GameStartUpManager.SubscribeStartGame).
/// </summary>
public interface IReadyListener
{
    void OnReady();
}
