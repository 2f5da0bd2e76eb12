/*
 * Shows a long vertical list with a small fixed pool of item views, reusing them as the content
 * scrolls. SetCollections stores the data and calls SetData, which sizes the content at 320 units
 * per row, resets the scroll and lays the pool out over the first rows. While scrollIsActive is
 * set, Update turns the content offset into a row index. One row per step, it then moves the view
 * that has left the range to the other end and fills it with that row's data. With N pool views,
 * view v holds rows v, v + N, v + 2N and so on.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class PPCollectionsScrollController : MonoBehaviour
{
    private int Count { get; set; }

    public ItemCollectionView[] _views;
    public RectTransform _content;

    public event System.Action<int, ItemCollectionView> ItemShowed = (a, b) => { };

    private int ItemHeight = 320;
    private int ItemWidth = 852;
    private int Top = 152;
    int _oldInd = -1;
    float _y;
    RectTransform _item;
    List<ItemCollection> collections;
    public bool scrollIsActive;
    // Use this for initialization
    void Start()
    {
        scrollIsActive = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (scrollIsActive)
        {
            // Converts the content offset to the top row index: _y is the offset minus 20, floored
            // at 250, so any offset below 340 gives row 0. An offset of 700 gives _y = 680 and row
            // 2.
            _y = _content.anchoredPosition.y - ItemHeight + 300;
            if (_y < 250)   // at the top the first row is in place
                _y = 250;

            int cur_ind = Mathf.FloorToInt(_y / ItemHeight);

            if (_oldInd == cur_ind)
                return;
            // A flick past several rows in one frame moves one row at a time; Update is called
            // again below until the pool reaches the row shown.
            cur_ind = cur_ind > _oldInd ? _oldInd + 1 : _oldInd - 1;

            // When scrolling down, the view that held row cur - 1 is moved to row cur + N - 1.
            // With N = 5, stepping from 0 to 1 moves view 0 to row 5 at y = -(152 + 5 * 320) =
            // -1752.
            if (cur_ind > _oldInd)
            {
                var viewInd = cur_ind % _views.Length;
                viewInd--;
                if (viewInd < 0)
                    viewInd = _views.Length - 1;

                // Rows at or past Count are never laid out, so near the bottom of the list the
                // view stays where it was.
                var dataInd = cur_ind + _views.Length - 1;
                if (dataInd < Count)    // если кого-то сдвигать надо
                {
                    _item = _views[viewInd].GetComponent<RectTransform>();
                    var pos = _item.anchoredPosition;
                    pos.y = -(Top + (dataInd) * ItemHeight);
                    _item.anchoredPosition = pos;
                    Debug.Log(dataInd);
                    // Data is filled only for rows that exist in collections.
                    if (dataInd < collections.Count)
                        _views[viewInd].ShowCollectionData(dataInd, collections[dataInd]);           
                }
                
            }
            else
            {
                // When scrolling up, view cur % N is brought back to row cur at the top.
                var viewInd = (cur_ind) % _views.Length;
                _item = _views[viewInd].GetComponent<RectTransform>();
                var pos = _item.anchoredPosition;
                pos.y = -(Top + (cur_ind) * ItemHeight);
                _item.anchoredPosition = pos;
                Debug.Log(cur_ind);
                if (cur_ind < collections.Count)
                    _views[viewInd].ShowCollectionData(cur_ind, collections[cur_ind]);
            }
            _oldInd = cur_ind;
            // Recurses until _oldInd matches the row computed from the current offset, and each
            // call moves at most one view.
            Update();
        }
    }

    public void SetData(int count)
    {
        _oldInd = 0;    // пересчитываем по новой

        Count = count;

        // The content is exactly count rows tall, so 12 collections give 3840 units.
        float contentHeight = (ItemHeight) * count * 1f;
        _content.sizeDelta = new Vector2(_content.sizeDelta.x, contentHeight);

        var pos = _content.anchoredPosition;
        pos.y = 0f;
        _content.anchoredPosition = pos;

        bool active = false;
        int y = Top;
        
        // Pool views beyond count are deactivated, so a short list shows only as many views as it
        // has rows.
        for (int i = 0; i < _views.Length; i++)
        {
            active = i < count;
            _views[i].gameObject.SetActive(active);
            if (active)
            {
                pos = _views[i].GetComponent<RectTransform>().anchoredPosition;
                pos.y = -y;
                _views[i].GetComponent<RectTransform>().anchoredPosition = pos;

                y += ItemHeight;
                
                // collections must hold at least as many entries as there are active views;
                // SetCollections meets this by passing collections.Count.
                _views[i].ShowCollectionData(i, collections[i]);
            }
        }
    }

    public void SetCollections(List<ItemCollection> c)
    {
        Debug.Log("SET COLLECTIONS");
        collections = c;
        SetData(collections.Count);
    }
}
