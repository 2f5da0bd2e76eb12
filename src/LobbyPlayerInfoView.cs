/*
 * Shows the player's name, coin balance, level and avatar in the lobby, and animates the balance
 * when it changes. Refresh and SetBalanceEffect receive their values packed as one object array in
 * the first argument. An avatar click sends a "mod_show_self_player_profile" logic event through
 * OnResult. Show and Hide toggle visibility by scaling the RectTransform.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using ru.evrevex.spades;
using ru.evrevex.spades.models;
using ru.evrevex.logic;

public class LobbyPlayerInfoView : GameComponentBase, IGameComponent {
    public Image avatar;
    public Text name;
    public Animation balanceCoinsAnim;
    public Text balanceCoins;
    public Color[] balanceCoinsColor;
    public Color[] effectColor;
    public Text level;
    public override event DLogicEvent OnResult;
    public AvatarFactory avatarFactory;
    public RectTransform rectTransform;
    private int countBlink = 5;

    public void Refresh(params object[] args)
    {
        // The real values arrive as one array in args[0], in this order: name, balance, level, a
        // string for the avatar, and a bool flag.
        args = args[0] as object[];
        name.text = (string)args[0];
        balanceCoins.text = (string)args[1];
        level.text = (string)args[2];
        
        // When the flag is true, the avatar is requested from avatarFactory with args[3].
        // Otherwise an empty args[3] shows the default avatar, and a non-empty one uses the
        // factory's selfAvatar.
        if ((bool)args[4] == true)
        {
            avatarFactory.GetSelfAvatar((string)args[3]);
        }
        else
        {
            if (((string)args[3]).Length == 0)
            {
                avatar.sprite = avatarFactory.defaultAvatar;
            }
            else
            {
                avatar.sprite = avatarFactory.selfAvatar;
            }
        }
    }

    public void OnAvatarClick()
    {
        // OnResult is raised directly, so a subscriber must be attached before the avatar can be
        // clicked.
        OnResult(
        this, new LogicEventArgs("mod_show_self_player_profile", new object[0]));
    }

    public void Show()
    {
        // A scale of 0 hides the panel without deactivating it, so its scripts and coroutines keep
        // running.
        rectTransform.localScale = new Vector3(1, 1, 1);
    }

    public void Hide()
    {
        rectTransform.localScale = new Vector3(0, 0, 0);
    }

    public void SetBalanceEffect(params object[] args)
    {
        args = args[0] as object[];
        balanceCoins.text = (string)args[0];
        // Setting countBlink to 5 gives Blink six steps, from 5 down to 0.
        countBlink = 5;
        balanceCoins.color = balanceCoinsColor[1];
        balanceCoinsAnim.Play("BidCount_ScaleAnim");
        StartCoroutine(Blink());
    }

    private IEnumerator Blink()
    {
        // Each step is 0.1 seconds apart. Odd counts (5, 3, 1) use effectColor[1], and even counts
        // (4, 2, 0) use effectColor[0]. Once the counter drops below 0, the text colour returns to
        // balanceCoinsColor[0], and after a 0.5-second wait the loop ends.
        while (countBlink >= 0)
        {
            bool isShow = false;
            if (countBlink % 2 == 0)
            {
                isShow = true;
            }
            else
            { 
                isShow = false;
            }
            if (isShow)
            {
                balanceCoins.GetComponent<Shadow>().effectColor = effectColor[0];
            }
            else
            {
                balanceCoins.GetComponent<Shadow>().effectColor = effectColor[1];
            }
            countBlink--;
            yield return new WaitForSeconds(0.1f);
            if(countBlink < 0)
            {
                balanceCoins.color = balanceCoinsColor[0];
                yield return new WaitForSeconds(0.5f);
            }
        }
    }
}
