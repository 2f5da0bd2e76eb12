/*
 * Converts a player's total experience into a level and into progress within that level, using a
 * fixed table of 50 levels. Each row's xpLvlUp is the experience needed to reach that level from
 * the one below, so level n begins at the sum of the first n entries. The methods rebuild these
 * running sums on every call instead of storing them. The table lives in a singleton created on
 * first use of Instance. Level 50 is the cap, and the per-level queries return -1 for it.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using ru.evrevex.logic;

/// <summary>
/// Holds one table row: a level number, the experience step up from the previous level, and a coin
/// amount kept alongside it.
/// </summary>
class GameLevel
{
    public int level;
    public int xpLvlUp;
    public int coinsReward;

    public GameLevel(int lvl, int xp, int coins)
    {
        level = lvl;
        xpLvlUp = xp;
        coinsReward = coins;
    }
}
public class MyXpController
{
    List<GameLevel> levels;
    int maxLvl;

    private MyXpController()
    {
        levels = new List<GameLevel>();
        // Level 1 has a zero step so that 0 xp maps to level 1. Rows must stay in ascending level
        // order because every method indexes the list by position.
        levels.Add(new GameLevel(1, 0, 0));
        levels.Add(new GameLevel(2, 200, 25));
        levels.Add(new GameLevel(3, 500, 50));
        levels.Add(new GameLevel(4, 1000, 100));
        levels.Add(new GameLevel(5, 2000, 150));
        levels.Add(new GameLevel(6, 4000, 200));
        levels.Add(new GameLevel(7, 7000, 250));
        levels.Add(new GameLevel(8, 11000, 350));
        levels.Add(new GameLevel(9, 16000, 500));
        levels.Add(new GameLevel(10, 22000, 700));
        levels.Add(new GameLevel(11, 29000, 950));
        levels.Add(new GameLevel(12, 37000, 1250));
        levels.Add(new GameLevel(13, 46000, 1500));
        levels.Add(new GameLevel(14, 56000, 1750));
        levels.Add(new GameLevel(15, 67500, 2000));
        levels.Add(new GameLevel(16, 79000, 2250));
        levels.Add(new GameLevel(17, 92000, 2500));
        levels.Add(new GameLevel(18, 107000, 3000));
        levels.Add(new GameLevel(19, 125000, 3500));
        levels.Add(new GameLevel(20, 145000, 4000));
        levels.Add(new GameLevel(21, 170000, 4500));
        levels.Add(new GameLevel(22, 205000, 5000));
        levels.Add(new GameLevel(23, 240000, 5500));
        levels.Add(new GameLevel(24, 280000, 6000));
        levels.Add(new GameLevel(25, 325000, 6500));
        levels.Add(new GameLevel(26, 375000, 7000));
        levels.Add(new GameLevel(27, 435000, 7500));
        levels.Add(new GameLevel(28, 505000, 8000));
        levels.Add(new GameLevel(29, 585000, 8500));
        levels.Add(new GameLevel(30, 675000, 9000));
        levels.Add(new GameLevel(31, 775000, 9500));
        levels.Add(new GameLevel(32, 885000, 10000));
        levels.Add(new GameLevel(33, 995000, 11000));
        levels.Add(new GameLevel(34, 1115000, 12000));
        levels.Add(new GameLevel(35, 1245000, 13000));
        levels.Add(new GameLevel(36, 1385000, 14000));
        levels.Add(new GameLevel(37, 1535000, 15000));
        levels.Add(new GameLevel(38, 1695000, 16000));
        levels.Add(new GameLevel(39, 1865000, 17000));
        levels.Add(new GameLevel(40, 2045000, 18000));
        levels.Add(new GameLevel(41, 2300000, 19000));
        levels.Add(new GameLevel(42, 2600000, 20000));
        levels.Add(new GameLevel(43, 2950000, 25000));
        levels.Add(new GameLevel(44, 3350000, 30000));
        levels.Add(new GameLevel(45, 3800000, 35000));
        levels.Add(new GameLevel(46, 4300000, 40000));
        levels.Add(new GameLevel(47, 4900000, 45000));
        levels.Add(new GameLevel(48, 5600000, 50000));
        levels.Add(new GameLevel(49, 6400000, 55000));
        levels.Add(new GameLevel(50, 7300000, 60000));

        // maxLvl comes out as 50 for this table, and CurXpByLvl and GetNeedXp compare against it
        // to detect the top level.
        maxLvl = levels.Max(l => l.level);

        var summ = 0;
        for (int i = 0; i < levels.Count; i++)
        {
            summ += levels[i].xpLvlUp;
        }
    }

    private static MyXpController instance;
    /// <summary>
    /// The instance is created on first access, and the private constructor makes this the only way
    /// to reach the table.
    /// </summary>
    public static MyXpController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new MyXpController();
            }
            return instance;
        }
    }

    /// <summary>
    /// Walks the running sum until it first exceeds xp, then steps back one row. For xp = 250 the
    /// sums are 0, 200 and 700; 700 &gt; 250 stops at i = 2, giving levels[1].level = 2. Any xp at
    /// or above the full sum leaves i at Count and yields level 50. xp is expected to be
    /// non-negative, because a negative value stops at i = 0 and the index becomes -1.
    /// </summary>
    public int XpToLvl(int xp)
    {
        var summ = 0;
        int i = 0;
        for (i = 0; i < levels.Count; i++)
        {
            summ += levels[i].xpLvlUp;
            if (summ > xp)
                break;
        }
        i--;
        return levels[i].level;
    }

    /// <summary>
    /// Subtracts the sum of the first lvl steps, which is where level lvl starts, to give the xp
    /// earned inside that level. For lvl 2 and myxp 250 the result is 250 - 200 = 50.
    /// </summary>
    public int CurXpByLvl(int lvl, int myxp)
    {
        if (lvl == maxLvl)
            return -1;

        var summ = 0;
        for (int i = 0; i < lvl; i++)
        {
            summ += levels[i].xpLvlUp;
        }
        return myxp - summ;
    }

    public int GetNeedXp(int lvl)
    {
        if (lvl == maxLvl)
            return -1;

        // Index lvl holds the step into level lvl + 1, which is the xp needed to go from the start
        // of lvl to the next level. For lvl 2 it returns 500, the gap from 200 to 700.
        return levels[lvl].xpLvlUp;
    }
}
