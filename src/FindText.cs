/*
 * At start, logs how many Text components sit under obj, then logs the name of each one that has
 * best fit, raycast target or rich text enabled. These logs appear only when Debug.isDebugBuild is
 * set.
 */
using UnityEngine;
using UnityEngine.UI;

public class FindText : MonoBehaviour
{

    public GameObject obj;
    // Use this for initialization
    void Start()
    {
        Text[] texts = obj.GetComponentsInChildren<Text>();
        
        Debug.LogError(texts.Length);
        for (int i = 0; i < texts.Length; i++)
        {
            if (texts[i].resizeTextForBestFit || texts[i].raycastTarget || texts[i].supportRichText)
            {
                Debug.LogError(texts[i].name);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
