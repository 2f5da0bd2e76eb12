using UnityEngine;

/// <summary>
/// Top buttons of the online lobby page; shown and hidden by scale like the other top containers.
/// </summary>
public class OnlineLobbyButtonsContainerView : GameComponentBase, IGameComponent
{
    public RectTransform rectTransform;

    public override void Show(params object[] args)
    {
        rectTransform.localScale = new Vector3(1, 1, 1);
    }

    public override void Hide(params object[] args)
    {
        rectTransform.localScale = new Vector3(0, 0, 0);
    }
}
