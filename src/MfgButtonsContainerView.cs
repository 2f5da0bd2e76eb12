/*
 * Holds the mail, friends and collections notification badges and periodically animates the ones
 * that have something to show. Refresh sets the three counts and switches a timer on when any
 * count is positive. Update accumulates time and, every 5 seconds, starts a coroutine that plays
 * each non-empty badge's animation in turn. Show and Hide scale the container.
 */
using UnityEngine;
using System.Collections;
using ru.evrevex.spades;
using ru.evrevex.spades.models;

public class MfgButtonsContainerView : GameComponentBase, IGameComponent {

    public RectTransform rectTransform;
    public MfgNotificationView mailNotification;
    public MfgNotificationView friendsNotification;
    public MfgNotificationView collectionsNotification;
    private bool timerAnim;
    private float dAnim;

    // Use this for initialization
    void Start () {
        this.timerAnim = false;
        this.dAnim = 0;
    }
    
    // Update is called once per frame
    void Update () {
        if (this.timerAnim)
        {
            this.dAnim += Time.deltaTime;
            if (this.dAnim >= 5)
            {
                // The timer resets to 0 rather than subtracting 5, so a long frame does not carry
                // its excess into the next cycle.
                this.dAnim = 0;
                StartCoroutine(DoAnim());
            }
        }
    }

    private IEnumerator DoAnim()
    {
        // Badges play in the order friends, collections, mail, each after a 0.5-second wait. With
        // all three non-empty, the last one plays 1.5 seconds in.
        if (this.friendsNotification.Count > 0)
        {
            yield return new WaitForSeconds(0.5f);
            this.friendsNotification.DoAnim();
        }
        if (this.collectionsNotification.Count > 0)
        {
            yield return new WaitForSeconds(0.5f);
            this.collectionsNotification.DoAnim();
        }
        if (this.mailNotification.Count > 0)
        {
            yield return new WaitForSeconds(0.5f);
            this.mailNotification.DoAnim();
        }
    }

	public override void Show(params object[] args)
	{
		rectTransform.localScale = new Vector3(1, 1, 1);
	}

	public override void Hide(params object[] args)
	{
		rectTransform.localScale = new Vector3(0,0,0);
	}

    public void Refresh(params object[] args)
    {
        // args[0] holds three ints: the mail, friends and collections counts.
        args = args[0] as object[];
        this.mailNotification.SetCount((int)args[0]);
        this.friendsNotification.SetCount((int)args[1]);
        this.collectionsNotification.SetCount((int)args[2]);
        // Resetting the timer on each refresh means the next animation comes a full 5 seconds
        // later.
        dAnim = 0;
        if ((int)args[0] > 0 || (int)args[1] > 0 || (int)args[2] > 0)
        {
            this.timerAnim = true;
        }else
        {
            this.timerAnim = false; 
        }
    }
}
