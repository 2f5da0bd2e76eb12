/*
 * Detects quick swipes on objects tagged MyHand and, for an upward swipe, has the object's
 * CardView handle it. OnBeginDrag records the start point and resets the timer, Update adds time
 * while dragging, and OnEndDrag classifies the gesture. Left, right and down swipes are only
 * logged.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SwipeCardController : MonoBehaviour,
    IEventSystemHandler,
    IBeginDragHandler,
    IEndDragHandler,
    IDragHandler
{
    Vector2 fp, lp;
    float dragDistance;
    float dragTime;

    bool dragging;


    // Use this for initialization
    void Start()
    {
        dragDistance = Screen.height * 15 / 100; //dragDistance is 15% height of the screen
    }

    // Update is called once per frame
    void Update()
    {
        if (dragging)
        {
            dragTime += Time.deltaTime;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {

    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (gameObject.tag == "MyHand")
        {
            Debug.Log("OnBeginDrag " + gameObject.name);
            fp = eventData.position;
            dragTime = 0;
            dragging = true;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (gameObject.tag == "MyHand")
        {
            Debug.Log("OnEndDrag " + gameObject.name);
            dragging = false;
            lp = eventData.position;

            // The drag must pass dragDistance on either axis within half a second, and the larger
            // axis picks the direction. On a 1080-pixel-high screen the threshold is 162 pixels,
            // from integer arithmetic in Start.
            if (Mathf.Abs(lp.x - fp.x) > dragDistance || Mathf.Abs(lp.y - fp.y) > dragDistance)
            {
                if (dragTime < 0.5)
                {
                    if (Mathf.Abs(lp.x - fp.x) > Mathf.Abs(lp.y - fp.y))
                    {
                        if (lp.x > fp.x)
                        {
                            Debug.Log("Right Swipe");
                        }
                        else
                        {
                            Debug.Log("Left Swipe");
                        }
                    }
                    else
                    {
                        if (lp.y > fp.y)
                        {
                            Debug.Log("Up Swipe");
                            // Needs a CardView on the same object.
                            GetComponent<CardView>().CardSwipe();
                        }
                        else
                        {
                            Debug.Log("Down Swipe");
                        }
                    }
                }
            }
        }
    }
}
