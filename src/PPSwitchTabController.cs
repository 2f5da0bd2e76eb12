/*
 * Keeps one tab of a row highlighted and reports tab clicks to listeners as an object array
 * holding the tab index.
 */
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.spades;

public class PPSwitchTabController : MonoBehaviour {
    public int countTabs;
    public SwitchTabItemView[] tabs;

    int currentTab;

    bool firstUpdate = true;

    public event MainGameController.DChanged OnRefreshContent;

	// Use this for initialization
	void Start () {
        // Adding an empty subscriber lets OnRefreshContent be invoked even when nothing else
        // listens.
        OnRefreshContent += delegate { };

        SetActiveTab(0);
    }

    void Update()
    {
        // Click handlers are attached once, on the first frame, and only the first countTabs
        // entries of tabs are used.
        if (firstUpdate)
        {
            firstUpdate = false;
            for(int i=0; i<countTabs; i++)
            {
                tabs[i].OnTabClick += HandleOnTabClick;
            }
        }
    }
    public void SetActiveTab(int index)
    {
        for (int i = 0; i < countTabs; i++)
        {
            if(i != index)
            {
                tabs[i].SetActive(false);
            }
            else
            {
                tabs[i].SetActive(true);
            }
        }
    }
	void HandleOnTabClick(params object[] args)
    {
        Debug.Log("HandleOnTabClick " + (int)args[0]);
        // A click only reports the index; the highlighted tab changes only when SetActiveTab is
        // called.
        OnRefreshContent(new object[] { (int)args[0] });
    }

    public void SetInteractableTab(int index, bool isInteractable)
    {
        tabs[index].SetInteractable(isInteractable);
    }
}
