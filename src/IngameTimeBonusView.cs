/*
 * Counts down toward a time bonus and runs its collect flow. Ready supplies the seconds left, the
 * full period and the reward. StartTimer then either runs the countdown or goes straight to the
 * collect state. Update ticks the digits once per accumulated second and drains the bar every
 * frame. In the collect state it replays the coin animation every 3 seconds, and it hides the
 * reward info 3 seconds after it opens. A click during the countdown opens the reward info; a
 * click in the collect state spawns ten flying coins and raises mod_get_time_bonus. Show, Hide and
 * Init reset all timers and lock the collect button.
 */
using System.Collections;
using System.Collections.Generic;
using ru.evrevex.logic;
using UnityEngine;
using UnityEngine.UI;

public class IngameTimeBonusView : GameComponentBase, IGameComponent
{
	public RectTransform rectTransform;
	public Image timerBar;
	public Text timerDigits;
	public Text reward;
	public GameObject rewardInfoObj;
	public Button collectButton;
	public GameObject coin;
	public RectTransform coinStartPosition;
	public RectTransform coinEndPosition;
	public Text keepOnPlayingTitle;
	public Animation coinAnimation;
	public RectTransform parent;
	
	/// <summary>
	/// Coins in flight, kept so they can all be destroyed after they land.
	/// </summary>
	private List<ParabolaTransition> coins;
	private int currentCoinsCount;
	/// <summary>
	/// Counts coins that finished their flight; DestroyCoins starts when it reaches ten.
	/// </summary>
	private int endTransitionCoinsCount;
	
	private int mainSeconds;
	private int currentSeconds;
	/// <summary>
	/// Fraction of the full period already elapsed when the timer started; it shifts the bar's
	/// starting point.
	/// </summary>
	private float extraSeconds;
	private bool timerUpdate;
	/// <summary>
	/// Time accumulated toward the next one-second tick.
	/// </summary>
	private float dUpdate;
	/// <summary>
	/// Fraction of the bar drained since the timer started.
	/// </summary>
	private float dAmount;
	private bool timerAnim;
	private float dAnim;
	private bool timerInfo;
	private float dInfo;
	
	public override event DLogicEvent OnResult;
	
	private void Start()
	{
		Init();
		Localization();
	}
	
	private void Update()
	{
		if(timerUpdate)
		{
			dUpdate += Time.deltaTime;
			// The time past one second is discarded on reset, so the digits can fall slightly
			// behind real time.
			if(dUpdate >= 1)
			{
				dUpdate = 0;
				currentSeconds--;
				RefreshTimer(currentSeconds);
			}
			
			// The bar is drained every frame, separately from the once-per-second digits.
			FillAmount();
		}
		
		if(timerAnim)
		{
			dAnim += Time.deltaTime;
			// While the bonus waits to be collected, the coin animation replays every 3 seconds.
			if(dAnim >= 3)
			{
				dAnim = 0;
				coinAnimation.Play();
			}
		}
		
		if(timerInfo)
		{
			ShowInfo();
		}
	}
	
	public override void Show (params object[] args)
	{
		Init();
		
		rectTransform.localScale = new Vector3(1, 1, 1);
	}
	
	public override void Hide (params object[] args)
	{
		Init();
		
		rectTransform.localScale = new Vector3(0, 0, 0);
	}
	
	public void Init()
	{
		timerUpdate = false;
		timerAnim = false;
		timerInfo = false;
		
		dInfo = 0;
		dUpdate = 0;
		dAnim = 0;
		dAmount = 0;
		
		timerBar.fillAmount = 1.0f;
		
		timerDigits.text = "05:00";
		timerDigits.fontSize = 55;
		
		collectButton.interactable = false;
	}
	
	public void Ready(params object[] args)
	{
		// The inner array holds the seconds left, the full period in seconds and the reward
		// amount.
		args = args[0] as object[];
		
		Debug.LogError(" >>> start ingame safe");
		
		// A full period of -1 means paused: PAUSE is shown, the collect button stays locked and no
		// values are stored.
		if((int) args[1] == -1)
		{
			Pause();
			return;
		}

		currentSeconds = (int) args[0];
		mainSeconds = (int) args[1];
		reward.text = "+" + (int) args[2];
		
		StartTimer();
		
		collectButton.interactable = true;
	}
	
	public void Pause(params object[] args)
	{
		Debug.LogError(" >>> pause ingame safe");
		
		timerUpdate = false;
		timerAnim = false;
		
		coinAnimation.Rewind();
		
		collectButton.interactable = false;
		timerDigits.text = TextManager.GetString("PAUSE");
		timerDigits.fontSize = 42;
	}
	
	private void StartTimer()
	{
		dUpdate = 0;
		dAmount = 0;
		
		if(currentSeconds > 0)
		{
			SetTimerInfo(currentSeconds);
			
			// Example: 120 seconds left of 300 gives a fill of 1 - 0.4 = 0.6 and extraSeconds =
			// 0.6. On the next frame FillAmount replaces the fill with 0.9 - 0.75 * 0.6 = 0.45.
			timerBar.fillAmount = 1.0f - (currentSeconds * 1.0f) / (mainSeconds * 1.0f);
			extraSeconds = (((mainSeconds - currentSeconds) * 1.0f) / mainSeconds) * 1.0f;
			
			timerUpdate = true;
			timerAnim = false;
			
			coinAnimation.Rewind();
			
			timerDigits.fontSize = 55;
		}
		else
		{
			// With no time left, the countdown is skipped and the collect state starts at once.
			timerUpdate = false;
			timerAnim = true;
			
			timerDigits.text = TextManager.GetString("COLLECT!");
			timerDigits.fontSize = 42;
			
			timerBar.fillAmount = 0;
		}
	}
	
	private void RefreshTimer(int sec)
	{
		SetTimerInfo(sec);
		
		// When the count reaches zero, ticking stops and the view switches to the collect state.
		if(sec <= 0)
		{
			dUpdate = 0;
			timerUpdate = false;
			timerAnim = true;
			
			timerDigits.text = TextManager.GetString("COLLECT!");
			timerDigits.fontSize = 42;
			
			timerBar.fillAmount = 0;
		}
	}
	
	private void SetTimerInfo(int sec)
	{
		// Minutes wrap at 60, so 3725 seconds shows as 02:05.
		timerDigits.text = string.Format("{0:00}:{1:00}", (sec / 60)%60, sec%60);
	}
	
	private void FillAmount()
	{
		// dAmount reaches 1 after 1.375 times the full period. With 300 seconds, that takes 412.5
		// seconds.
		dAmount += (Time.deltaTime) / (mainSeconds + mainSeconds * 0.375f);
		if(dAmount < 1)
		{
			// The bar starts at 0.9 minus 0.75 of the elapsed fraction and shrinks from there.
			// Image clamps any value below zero.
			timerBar.fillAmount = 0.9f - dAmount - 0.75f * extraSeconds;
		}
		else
		{
			timerBar.fillAmount = 0;
		}
	}
	
	public void OnClick()
	{
		// During the countdown, a click shows the reward info for 3 seconds. Clicks while it is
		// showing do not restart that time.
		if(timerUpdate)
		{
			if(!timerInfo)
			{
				dInfo = 0;
				timerInfo = true;
				rewardInfoObj.SetActive(true);
			}
		}
		else if(timerAnim)
		{
			// Locking the button first keeps one collect from raising the bonus request twice.
			collectButton.interactable = false;
			
			CoinsGenerate();
			
			OnResult(this, new LogicEventArgs("mod_get_time_bonus"));
		}
	}
	
	private void ShowInfo()
	{
		dInfo += Time.deltaTime;
		if(dInfo > 3)
		{
			dInfo = 0;
			timerInfo = false;
			rewardInfoObj.SetActive(false);
		}
	}
	
	public void CoinsGenerate()
	{
		// The counters are reset here, so each collect waits for its own ten coins.
		coins = new List<ParabolaTransition>();
		currentCoinsCount = 0;
		endTransitionCoinsCount = 0;
		
		StartCoroutine (AutoGenerationCoins());
	}
	
	private IEnumerator AutoGenerationCoins()
	{
		// Ten coins spawn 0.02 seconds apart. Each starts at coinStartPosition and flies toward
		// coinEndPosition.
		while (currentCoinsCount < 10)
		{
			GameObject newCoins = Instantiate(coin);
			newCoins.transform.SetParent(parent, false);
			
			newCoins.transform.localPosition = coinStartPosition.localPosition;
			
			ParabolaTransition tmp = newCoins.GetComponent<ParabolaTransition>();
			coins.Add(tmp);
			currentCoinsCount++;
			
			tmp.OnEndTransition += HandleOnEndTransition;
			tmp.InitTransition(coinEndPosition.localPosition);
			
			yield return new WaitForSeconds(0.02f);
		}
	}
	
	private void HandleOnEndTransition (object[] args)
	{
		endTransitionCoinsCount++;
		
		// Once all ten report the end of their flight, they are removed half a second later.
		if (endTransitionCoinsCount >= 10)
		{
			StartCoroutine (DestroyCoins());
		}
	}
	
	private IEnumerator DestroyCoins ()
	{
		yield return new WaitForSeconds(0.5f);
		
		while (coins.Count > 0)
		{
			GameObject go = coins[0].gameObject;
			coins.RemoveAt(0);
			
			Destroy(go);
		}
	}
	
	/// <summary>
	/// Only the title is localized here. The PAUSE and COLLECT! strings are fetched when those
	/// states are entered.
	/// </summary>
	public void Localization(params object[] args)
	{
		keepOnPlayingTitle.text = TextManager.GetString("KEEP ON PLAYING");
	}
}
