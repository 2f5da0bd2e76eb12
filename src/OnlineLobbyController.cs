/*
 * Runs a horizontal carousel of lobby views. While active, each frame scales every view by its
 * distance from a reference point, and when no drag is in progress it eases the scroll panel until
 * the nearest view settles in place. StartDrag and EndDrag must be called from outside, and
 * snapping resumes 0.2 seconds after EndDrag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OnlineLobbyController : MonoBehaviour {
    public RectTransform scrollPanel;
    public RectTransform[] views;
    public RectTransform centerToCompare;

    float[] distance;
    bool dragging = false;

    int viewDistance;
    int minViewNum;

    bool isUpdate = false;

	// Use this for initialization
	void Start () {
        distance = new float[views.Length];
        // Spacing is measured from the first two views only, so at least two are needed, and the
        // snap target treats every pair of neighbouring views as this far apart.
        viewDistance = (int)Mathf.Abs(views[1].anchoredPosition.x - views[0].anchoredPosition.x);
    }
	
	// Update is called once per frame
	void Update () {
        if(isUpdate)
        {
            for (int i = 0; i < views.Length; i++)
            {
                distance[i] = Mathf.Abs(centerToCompare.transform.position.x - views[i].transform.position.x);
                // A view farther than 1150 units stays at the minimum scale of 0.8. A closer view
                // grows by 0.0002 per unit, capped at 1. At distance 650 the scale is 0.8 + 500 *
                // 0.0002 = 0.9, and any view within 150 units reaches 1.
                if (distance[i] > 1150)
                {
                    views[i].transform.localScale = new Vector3(0.8f, 0.8f, 1);
                }
                else
                {
                    float tscale = (1150 - distance[i]) * 0.0002f + 0.8f;
                    if (tscale > 1)
                        tscale = 1;
                    views[i].transform.localScale = new Vector3(tscale, tscale, 1);
                }
            }
            float minDistance = Mathf.Min(distance);
            // When two distances are equal the later index wins, because the loop keeps
            // overwriting minViewNum.
            for (int i = 0; i < views.Length; i++)
            {
                if (minDistance == distance[i])
                {
                    minViewNum = i;
                }
            }

            if (!dragging)
            {
                LerpToView(minViewNum * -viewDistance);
            }
        }
        
    }

    void LerpToView(int position)
    {
        // Each frame the panel moves a frame-time-scaled fraction of the remaining gap, so it
        // eases in instead of jumping. The target has a further -192 offset applied.
        float newX = Mathf.Lerp(scrollPanel.anchoredPosition.x, position - 192, Time.deltaTime * 10f);
        Vector2 newPosition = new Vector2(newX, scrollPanel.anchoredPosition.y);

        scrollPanel.anchoredPosition = newPosition;
    }

    public void SetScrollActive(bool isActive)
    {
        isUpdate = isActive;
    }

    public void StartDrag()
    {
        // Cancels a pending DoLerp, so a quick re-grab does not switch snapping back on in the
        // middle of a drag.
        StopAllCoroutines();
        dragging = true;
    }
    public void EndDrag()
    {
        StartCoroutine(DoLerp());
    }

    IEnumerator DoLerp()
    {
        yield return new WaitForSeconds(0.2f);

        dragging = false;
    }
}
