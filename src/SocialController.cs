/*
 * Abstract base for social integrations, giving an overridable login flag, profile, deep-link and
 * request events, and a no-op Do.
 */
using UnityEngine;
using ru.evrevex.spades;

public abstract class SocialController : MonoBehaviour, ISocialController
{
    public virtual bool IsLoggedIn { get; set; }

    public virtual event MainGameController.DChanged OnProfileResult;
    public virtual event MainGameController.DChanged OnDeepLinkResult;
    public virtual event MainGameController.DChanged OnRequestResult;


    public virtual void Do(params object[] args)
    {
    }
}
