using ru.evrevex.spades;

/// <summary>
/// A social network's login, sharing and requests, driven by Do("LogIn"), Do("Share", ...) etc.
/// </summary>
public interface ISocialController
{
    bool IsLoggedIn { get; }

    event MainGameController.DChanged OnProfileResult;
    event MainGameController.DChanged OnDeepLinkResult;
    event MainGameController.DChanged OnRequestResult;

    void Do(params object[] args);
}
