/*
 * Runs a three-reel bonus spin whose outcome is decided before spinning: Show receives the win
 * amount and multiplier and gives each reel a sprite strip with a matching symbol planted. Spin
 * starts all reels; each reel's OnSpinEnd feeds HandleOnSpinEnd, which after the third stop either
 * blinks the reels and counts the total up or just adds the amount, then raises
 * end_dailybonus_spin. totalWinCoins accumulates across spins until Hide resets it, and
 * startSymbols carries each reel's stop symbol into the next Show.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using ru.evrevex.logic;

public class SlotMachineController : GameComponentBase, IGameComponent
{
    public ReelView[] reels;

    public Sprite[] symbolSprites;

    public Text spinCount;
    public Text totalWinText;

    public GameObject multiplierObj;

    /// <summary>
    /// Win multiplier from Show; above 1 it shows multiplierObj and scales the count-up.
    /// </summary>
    private int multiple = 1;

    public AudioSource reelStartSound;

    List<string> symbols = new List<string> { "Ace_C",
                                              "Ace_D", "Ace_S",
                                              "King_C", "King_D", "King_H",
                                              "King_C", "King_D", "King_H",
                                              "Queen_C", "Queen_D", "Queen_S",
                                              "Queen_C", "Queen_D", "Queen_S",
                                              "Queen_C", "Queen_D", "Queen_S",
                                              "Jack_D", "Jack_H", "Jack_S",
                                              "Jack_D", "Jack_H", "Jack_S",
                                              "Jack_D", "Jack_H", "Jack_S",
                                              "Jack_D", "Jack_H", "Jack_S"

    };

    /// <summary>
    /// Fixed per-reel strips; SetSpecialSymbol edits copies, so these lists keep their contents
    /// between shows.
    /// </summary>
    List<string> firstReelSymbols = new List<string>
    {
        "King_H", "Jack_D", "Jack_H", "Jack_H", "Jack_D", "Ace_C", "King_H","Queen_C", "Jack_H", "Queen_S",
        "Ace_S","Jack_S", "Queen_D", "Jack_S", "Jack_H", "Ace_D", "Queen_S", "Jack_S", "Queen_D", "King_C"
    };

    List<string> secondReelSymbols = new List<string>
    {
        "Queen_D", "Queen_D", "Jack_H", "King_D", "King_C",
        "Jack_S", "Jack_H", "King_D", "Ace_C","Ace_S","Queen_C", "Jack_S", "Jack_D", "Jack_D", "Jack_H", "Jack_D",
        "Queen_C", "Queen_S", "Queen_C", "Queen_S", "King_C",
        "Jack_H","Ace_D"
    };

    List<string> thirdReelSymbols = new List<string>
    {
        "Jack_S", "Jack_H", "Ace_C",
        "Jack_D", "Queen_C", "King_H", "Queen_S", "Jack_D", "King_D", "Jack_S", "Jack_H", "King_H", "Queen_D",
        "Queen_S", "Jack_D", "Ace_D", "Queen_D", "Jack_S", "King_C",
        "Jack_D", "King_C", "Queen_S", "Ace_S", "Queen_C", "King_D", "Queen_C"

    };

    /// <summary>
    /// Per-reel symbol placed at index 1 of the next strip; SetSpecialSymbol updates it through
    /// ref.
    /// </summary>
    string[] startSymbols = new string[3] { "Ace_S", "Ace_S", "Ace_S" };

    int countSpinEnd = 0;
    int currentWinCoins = 0;
    int totalWinCoins = 0;

    /// <summary>
    /// True when the current result pays, set in Show.
    /// </summary>
    bool rewardBlink;
    Dictionary<int, string[]> dict;
    // Use this for initialization
    void Start()
    {
        dict = new Dictionary<int, string[]>();
        // Payout keys 100, 200, 500 and 1000 each map to one rank in three suits, which
        // SetSpecialSymbol picks from.
        dict.Add(100, new string[] { "Jack_D", "Jack_H", "Jack_S" });
        dict.Add(200, new string[] { "Queen_C", "Queen_D", "Queen_S" });
        dict.Add(500, new string[] { "King_C", "King_D", "King_H" });
        dict.Add(1000, new string[] { "Ace_C", "Ace_D", "Ace_S" });

        // All three reels report to one handler, which counts the stops.
        reels[0].OnSpinEnd += HandleOnSpinEnd;
        reels[1].OnSpinEnd += HandleOnSpinEnd;
        reels[2].OnSpinEnd += HandleOnSpinEnd;
        totalWinText.text = string.Empty;
    }

    public override event DLogicEvent OnResult;
    private void HandleOnSpinEnd(params object[] args)
    {
        countSpinEnd++;
        // Acts only on the third stop; Spin resets the counter.
        if (countSpinEnd == 3)
        {
            if (rewardBlink)
            {
                reels[0].RewardBlink();
                reels[1].RewardBlink();
                reels[2].RewardBlink();
                RecalculateTotalWin();
                // The event waits one second so the blink shows; the count-up, ten steps of 0.05
                // seconds, runs alongside.
                StartCoroutine(Pause());
            }
            else
            {
                // On this path currentWinCoins is zero or less, so no win is added to the total.
                totalWinCoins += currentWinCoins;
                totalWinText.text = "$" + totalWinCoins;
                OnResult.Invoke(this, new LogicEventArgs("end_dailybonus_spin"));
            }
        }
    }
    private IEnumerator Pause()
    {
        yield return new WaitForSeconds(1f);
        OnResult.Invoke(this, new LogicEventArgs("end_dailybonus_spin"));
    }

    public override void Show(params object[] args)
    {
        // The payload arrives wrapped: the inner array holds the win amount and the multiplier.
        args = args[0] as object[];
        currentWinCoins = (int)args[0];
        multiple = (int)args[1];

        if (currentWinCoins > 0)
        {
            rewardBlink = true;
        }
        else
        {
            rewardBlink = false;
        }

        if (multiple > 1)
        {
            multiplierObj.SetActive(true);
        }
        else
        {
            multiplierObj.SetActive(false);
        }

        // Each reel gets a strip built from its own list; a nonzero win must be one of the dict
        // keys.
        reels[0].InitIdle(GetSymbols(SetSpecialSymbol(firstReelSymbols, currentWinCoins, ref startSymbols[0])));
        reels[1].InitIdle(GetSymbols(SetSpecialSymbol(secondReelSymbols, currentWinCoins, ref startSymbols[1])));
        reels[2].InitIdle(GetSymbols(SetSpecialSymbol(thirdReelSymbols, currentWinCoins, ref startSymbols[2])));
    }

    public override void Hide(params object[] args)
    {
        // Clearing the running total makes the next session start from zero.
        totalWinText.text = string.Empty;
        totalWinCoins = 0;
    }

    public void Spin(params object[] args)
    {
        args = args[0] as object[];
        reelStartSound.Play();
        // The counter label changes half a second after the reels start.
        StartCoroutine(SetSpinCount((string)args[0]));
        // Reset before the reels spin so the three stop callbacks count from zero.
        countSpinEnd = 0;
        reels[0].Spin();
        reels[1].Spin();
        reels[2].Spin();
    }

    private IEnumerator SetSpinCount(string count)
    {
        yield return new WaitForSeconds(0.5f);
        spinCount.text = count;
    }

    public void RefreshSpinCount(params object[] args)
    {
        args = args[0] as object[];
        spinCount.text = (string)args[0];
    }



    List<Sprite> GetSymbols(List<string> _symbols)
    {
        List<Sprite> spriteList = new List<Sprite>();

        for (int i = 0; i < _symbols.Count; i++)
        {
            Sprite spr = GetSprite(_symbols[i]);
            Debug.Log(spr);
            // Names without a sprite are dropped, so the strip shortens and later symbols shift up
            // one place.
            if (spr != null)
            {
                spriteList.Add(spr);
            }
        }
        Debug.Log(spriteList.Count);
        return spriteList;
    }

    Sprite GetSprite(string name)
    {
        for (int i = 0; i < symbolSprites.Length; i++)
        {
            // Matches on the sprite asset name; the first match wins.
            if (symbolSprites[i].name == name)
            {
                return symbolSprites[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Works on a copy of the per-reel list, so a loss stops on the strip's own symbol. A win puts
    /// a symbol of the matching rank second from the end of the strip, which is where the spin
    /// stops.
    /// </summary>
    List<string> SetSpecialSymbol(List<string> _symbols, int dictKey, ref string startSpecSymbol)
    {
        _symbols = new List<string>(_symbols);
        // Index 1 gets the symbol this reel's stop position held last time, Ace_S on the first
        // show.
        _symbols[1] = startSpecSymbol;
        if (dictKey == 0)
        {
            // With no win the strip's own symbol at the stop position is kept and remembered.
            startSpecSymbol = _symbols[_symbols.Count - 2];
            return _symbols;
        }
        // Random.Range with int bounds excludes 3, so one of the three suits is picked; a key
        // missing from dict throws.
        string sym = dict[dictKey][Random.Range(0, 3)];
        _symbols[_symbols.Count - 2] = sym;
        startSpecSymbol = sym;
        return _symbols;
    }

    void RecalculateTotalWin()
    {
        // Each step is a tenth of the scaled win, so the count-up lands exactly on the target in
        // ten steps. Example: win 200 with multiple 2 raises the total by 400 in steps of 40.
        var tw = totalWinCoins + currentWinCoins * multiple;
        var count = 0;

        switch (currentWinCoins)
        {
            case 100:
                count = 10 * multiple;
                break;
            case 200:
                count = 20 * multiple;
                break;
            case 500:
                count = 50 * multiple;
                break;
            case 1000:
                count = 100 * multiple;
                break;
        }

        StartCoroutine(Recalculate(tw, count));
    }

    private IEnumerator Recalculate(int tw, int count)
    {
        // Adds one step every 0.05 seconds until the total reaches the target.
        while (tw > totalWinCoins)
        {
            yield return new WaitForSeconds(0.05f);
            totalWinCoins += count;
            totalWinText.text = "$" + totalWinCoins;
        }
    }
}
