/*
 * Builds the list of gifts received in the player profile. SetItems makes one prefab view for each
 * gift whose sprite the factory finds, and subscribes to the item clicks and to the widget's
 * refresh. A widget refresh deletes the view whose gift id matches. An item click is sent on
 * through OnLatestGiftsClick with "mygifts" in front. ClearCollection detaches the widget and
 * destroys all views.
 */
using System.Collections.Generic;
using ru.evrevex.spades;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// В ПРОФИЛЕ ИГРОКА, представление МОИ ПОДАРКИ 
/// </summary>
public class PPMyGiftsView : PlayerProfileComponentBase, IGameComponent
{
    public GiftFactory giftFactory;

    public GameObject myGiftPrefab;
    public Transform container;
    public Text infoText;

    //созданная коллекция
    private List<LatestGiftItemView> items;
    /// <summary>
    /// Stored so that ClearCollection can detach Widget_OnRefreshed.
    /// </summary>
    private MyGiftsWidget widget;

    public override event MainGameController.DChanged OnButtonClick;
    public event MainGameController.DChanged OnLatestGiftsClick;

    void Start()
    {
        Localization();
        items = new List<LatestGiftItemView>();

        // OnLatestGiftsClick gets no default handler, so it needs a subscriber before any item
        // click; PPMainPanelView.Start adds one.
        OnButtonClick += delegate(object[] args) { };
    }
    //обработка событий от интерфейса
    public void OnClick(string name)
    {
        switch (name)
        {
            case "close":
                Hide();
                OnButtonClick("btn_close_mygifts");
                break;
        }
    }
    /// <summary>
    /// Задаем список подарков из модели
    /// </summary>
    /// <param name="itemsModel">Items model.</param>
    /// <param name="w">The widget.</param>
    public void SetItems(List<MyGiftsItem> itemsModel, MyGiftsWidget w)
    {
        widget = w;
        widget.OnRefreshed += Widget_OnRefreshed;
        for (int i = 0; i < itemsModel.Count; i++)
        {
            // Gifts with no sprite get no view but are still counted. For example, 5 gifts with
            // one sprite missing give 4 views and the text "GIFTS TOTAL:5.".
            Sprite sprite = giftFactory.GetGiftSprite(itemsModel[i].name);
            if (sprite != null)
            {
                GameObject itemGO = Instantiate(myGiftPrefab);
                // Passing false keeps the prefab's local position and scale under the container
                // instead of keeping its world position.
                itemGO.transform.SetParent(container, false);
                items.Add(itemGO.GetComponent<LatestGiftItemView>());
                items[items.Count - 1].SetItem(sprite, itemsModel[i]);

                items[items.Count - 1].OnItemClick += HandleOnItemClick;
            }
        }
        RefreshInfoGiftCount(itemsModel.Count);
    }

    private void RefreshInfoGiftCount(int count)
    {
        if (count > 0)
        {
            infoText.text = TextManager.GetString("GIFTS TOTAL:") + count + ".";
        }
        else
        {
            infoText.text = TextManager.GetString("NO GIFTS YET.");
        }
    }

    private void Widget_OnRefreshed(object[] args)
    {
        // args[0] is the gift that was removed. The first view with the same id is destroyed after
        // 0.1 seconds, and the count text is not updated.
        int id = ((MyGiftsItem)args[0]).id;
        LatestGiftItemView itemView = null;
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].model.id == id)
            {
                itemView = items[i];
                break;
            }
        }
        if (itemView != null)
        {
            Destroy(itemView.gameObject, 0.1f);
            items.Remove(itemView);
        }
    }

    private void HandleOnItemClick (object[] args)
    {
        Debug.Log("HandleOnItemClick");

        // The item's args are [0] name, [1] model and [2] sprite, and they are sent on in that
        // order after "mygifts".
        OnLatestGiftsClick("mygifts", (string) args[0], (MyGiftsItem) args[1], (Sprite) args[2]);
    }


    public void ClearCollection()
    {
        // Needs SetItems to have run first; otherwise widget is null and this throws.
        widget.OnRefreshed -= Widget_OnRefreshed;
        while (items.Count > 0)
        {
            Destroy(items[0].gameObject, 0.1f);
            items.RemoveAt(0);
        }
    }
}
