using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unread-count badge on a lobby button (mail, friends, collections): shows the count, hides itself
/// (scale 0) at zero, and pulses on DoAnim.
/// </summary>
public class MfgNotificationView : MonoBehaviour
{
    public RectTransform rectTransform;
    public Text counter;

    private int count;
    private bool animating;

    public int Count
    {
        get { return count; }
    }

    public void SetCount(int count)
    {
        this.count = count;
        if (counter != null)
            counter.text = count.ToString();
        SetScale(count > 0 ? 1f : 0f);
    }

    /// <summary>
    /// One pulse: the badge grows to 1.2 and back to 1 over 0.3 s. Ignored while hidden or while a
    /// pulse runs.
    /// </summary>
    public void DoAnim()
    {
        if (count <= 0 || animating)
            return;
        StartCoroutine(Pulse());
    }

    private IEnumerator Pulse()
    {
        animating = true;
        float t = 0f;
        const float duration = 0.3f;
        while (t < duration)
        {
            t += Time.deltaTime;
            float f = Mathf.Clamp01(t / duration);
            // Up during the first half, down during the second.
            float scale = 1f + 0.2f * (f < 0.5f ? f * 2f : (1f - f) * 2f);
            if (count > 0)
                SetScale(scale);
            yield return null;
        }
        SetScale(count > 0 ? 1f : 0f);
        animating = false;
    }

    private void SetScale(float scale)
    {
        Transform target = rectTransform != null ? (Transform)rectTransform : transform;
        target.localScale = new Vector3(scale, scale, scale);
    }
}
