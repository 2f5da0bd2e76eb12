using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ru.evrevex.spades;
using ru.evrevex.spades.models;

/// <summary>
/// Achievement column of the multiplayer game-over panel: SetItem adds one AchievementItemView
/// (from itemPrefab under container, earlier items moving up by itemSpacing) and, itemShowTime
/// seconds later, raises OnItemShowed. HideItems removes every item and hides the column.
/// </summary>
public class MultiplayerGameOverAchievementView : MonoBehaviour
{
    #region PUBLIC_VARIABLES

    public RectTransform rectTransform;
    public RectTransform container;
    public GameObject itemPrefab;
    public CollectionFactory collectionFactory;
    public RingAndCupFactory ringFactory;
    public float itemSpacing = 160f;
    public float itemShowTime = 1f;

    #endregion

    #region PRIVATE_VARIABLES

    private List<AchievementItemView> items = new List<AchievementItemView>();

    #endregion

    #region EVENTS

    public event MainGameController.DChanged OnItemShowed;

    #endregion

    #region FUNCTIONS

    void Awake()
    {
        OnItemShowed += delegate (object[] a) { };
    }

    public void Show()
    {
        SetScale(1f);
    }

    public void HideItems()
    {
        StopAllCoroutines();
        foreach (AchievementItemView item in items)
        {
            if (item != null)
                Destroy(item.gameObject);
        }
        items.Clear();
        SetScale(0f);
    }

    /// <summary>
    /// Item names: "reward", "xp", "rating" (an int each), "ring" (ring id) and "collection"
    /// (item ids "collection_item" and their count).
    /// </summary>
    public void SetItem(AchievementItem item)
    {
        if (itemPrefab != null)
        {
            GameObject go = Instantiate(itemPrefab);
            go.transform.SetParent(container != null ? (Transform)container : transform, false);
            AchievementItemView view = go.GetComponent<AchievementItemView>();
            if (view != null)
            {
                // Earlier items move up to make room for the new one at the bottom.
                foreach (AchievementItemView old in items)
                {
                    if (old != null)
                        old.InitTransition(old.rectTransform.localPosition + new Vector3(0f, itemSpacing, 0f));
                }
                view.SetItem(item.Name, ItemArgs(item));
                view.Show();
                items.Add(view);
            }
        }
        StartCoroutine(ItemShowed());
    }

    private object[] ItemArgs(AchievementItem item)
    {
        object[] p = item.GetParams();
        switch (item.Name)
        {
            case "ring":
                return new object[] { ringFactory != null ? ringFactory.GetSprite((string)p[0]) : null };
            case "collection":
                string[] ids = (string[])p[0];
                Sprite[] sprites = new Sprite[ids.Length];
                for (int i = 0; i < ids.Length; i++)
                {
                    string[] parts = ids[i].Split('_');
                    if (collectionFactory != null && parts.Length > 1)
                        sprites[i] = collectionFactory.GetSprite(parts[0], parts[1]);
                }
                return new object[] { sprites, p[1] };
            default:
                return p;
        }
    }

    private IEnumerator ItemShowed()
    {
        yield return new WaitForSeconds(itemShowTime);
        if (OnItemShowed != null)
            OnItemShowed(null);
    }

    private void SetScale(float scale)
    {
        Transform target = rectTransform != null ? (Transform)rectTransform : transform;
        target.localScale = new Vector3(scale, scale, scale);
    }

    #endregion
}
