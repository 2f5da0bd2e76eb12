/*
 * Shows an instant-buy offer (an icon, a reward and a price) and raises OnClick with null when its
 * buy button is pressed. The buy label is localized once in Start.
 */
using UnityEngine;
using ru.evrevex.spades;
using UnityEngine.UI;

public class SystemMessageInstantBuy : MonoBehaviour {

    #region public fields

    public Image icon;

    public Text reward;
    public Text price;
    public Text buyText;

    public Sprite[] iconSpr;

    #endregion

    #region delegates

    public event MainGameController.DChanged OnClick;

    #endregion

    #region protected methods

    void Start()
    {
        // The label's own GameObject name is used as the TextManager key.
        buyText.text = TextManager.GetString(buyText.name);

        // The empty handler keeps OnClick non-null, so OnBuyClick can invoke it directly.
        OnClick += delegate (object[] a)
        {

        };
    }


    #endregion

    #region public methods

    /// <summary>
    /// Заполняет данные в объекты.
    /// </summary>
    /// <param name="_reward">_reward.</param>
    /// <param name="_price">_price.</param>
    public void SetInstantBuy(int _index, string _reward, string _price)
    {
        // _index selects the icon from iconSpr. _reward and _price are shown exactly as given,
        // without localization.
        icon.sprite = iconSpr[_index];
        reward.text = _reward;
        price.text = _price;
    }


    public void OnBuyClick()
    {
        OnClick(null);
    }

    #endregion
}
