/*
 * Builds the help page for one category from a HelpCollection, creating one prefab instance per
 * matching entry and moving existing entries between a visible and a hidden container. Init has to
 * store the collection before Show can generate anything. Show with isShow true only re-sorts the
 * views that already exist. Show with false hides views of other categories and starts a coroutine
 * that creates the matching entries, one per frame. shownCategory is shared with CreateItem, so an
 * entry that finishes generating after the category has changed is hidden. Hide destroys every
 * view.
 */
using ru.evrevex.spades;
using ru.evrevex.spades.models;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HelpController : GameComponentBase
{
    public GameObject     content;
    public GameObject     contentToHide;

    public GameObject     headerPrefab;
    public GameObject     textPrefab;
    public GameObject     simpleTextPrefab;
    public GameObject     markerTextPrefab;
    public GameObject     rewardPrefab;
    public GameObject     tablePrefab;
    public GameObject     bottomPrefab;
    public GameObject     spacingPrefab;

    /// <summary>
    /// Views in creation order; CreateItem also uses the count to name new items.
    /// </summary>
    private List<IGameComponent>         views;
    private HelpCollection               collection;
    private CategoryTypes                shownCategory;

    // Use this for initialization
    void Start ()
    {
        // Show and Hide use this list, so Start must have run before they are called.
        views = new List<IGameComponent>();
    }

    public void Init(params object[] args)
    {
        // The real arguments arrive wrapped as an object[] in the first slot, so they are unpacked
        // before the collection is read.
        args = args[0] as object[];
        collection = (HelpCollection)args[0];
    }

    public override void Show(params object[] args)
    {
        // Expects args[0] to be an object[] of { bool isShow, int category }; the category arrives
        // as a boxed int and is unboxed before the enum cast.
        args = args[0] as object[];
        bool isShow       = (bool)args[0];
        CategoryTypes category = (CategoryTypes)(int)args[1];
        shownCategory = category;

        if (isShow)
        {
            for (int i = 0; i < views.Count; i++)
            {
                if (((HelpView)views[i]).model.Category == category)
                {
                    views[i].Show(content.transform);
                    continue;
                }

                views[i].Hide(contentToHide.transform);
            }

            return;
        }

        // This path hides views of other categories but does not move matching ones, then
        // generates entries of the category on top of whatever exists.
        for (int i = 0; i < views.Count; i++)
        {
            if (((HelpView)views[i]).model.Category != category)
            {
                views[i].Hide(contentToHide.transform);
                continue;
            }
        }

        StartCoroutine(GenerationRules(category));
    }

    public override void Hide(params object[] args)
    {
        // Views are taken from the front, and each gets Do("Destroy") before it leaves the list,
        // so the list is empty afterwards.
        while (views.Count > 0)
        {
            views[0].Do("Destroy");
            views.RemoveAt(0);
        }
    }

    /// <summary>
    /// Walks the collection in order and waits one frame only after creating an entry; non-matching
    /// entries are skipped in the same frame. Example: categories A, B, A with A requested give two
    /// items over two frames.
    /// </summary>
    private IEnumerator GenerationRules(CategoryTypes category)
    {
        // create list of rules
        int i = 0;

        while (i < collection.items.Count)
        {
            if (collection.items[i].Category == category)
            {
                CreateItem(collection.items[i]);
                yield return new WaitForEndOfFrame();
            }

            i++;
        }
    }

    private void CreateItem(IHelp item)
    {
        GameObject prefab = null;

        // An item type with no case here leaves prefab null.
        switch (item.Type)
        {
            case HelpTypes.HEADER:
                prefab = headerPrefab;
                break;

            case HelpTypes.TEXT:
                prefab = textPrefab;
                break;

            case HelpTypes.SIMPLE_TEXT:
                prefab = simpleTextPrefab;
                break;

            case HelpTypes.MARKER_TEXT:
                prefab = markerTextPrefab;
                break;

            case HelpTypes.REWARD:
                prefab = rewardPrefab;
                break;

            case HelpTypes.TABLE:
                prefab = tablePrefab;
                break;

            case HelpTypes.BOTTOM:
                prefab = bottomPrefab;
                break;

            case HelpTypes.SPACING:
                prefab = spacingPrefab;
                break;
        }

        GameObject go = Instantiate(prefab);
        // The name uses the count before the add, so the first item is "item_0".
        go.name = "item_" + views.Count;
        // Passing false keeps the prefab's local layout under content instead of preserving its
        // world position.
        go.transform.SetParent(content.transform, false);

        var view = go.GetComponent<IGameComponent>();
        view.Do("Init", item);
        // An entry still generated for a category no longer shown is hidden with the others.
        if (item.Category != shownCategory)
            view.Hide(contentToHide.transform);

        views.Add(view);
    }
}
