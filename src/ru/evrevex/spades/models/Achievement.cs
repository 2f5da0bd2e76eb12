/*
 * Defines the achievement entries. The base item holds a name and returns null from GetParams, and
 * each subclass stores its own values and returns them as an object array. LevelAchievementItem
 * works out the level before and after an XP gain through MyXpController and prepares the progress
 * steps that GetParams returns. LevelInfo holds the XP within a level, the level and the XP it
 * needs.
 */
using UnityEngine;

namespace ru.evrevex.spades.models
{
    public class AchievementItem : IAchievementItem
    {
        string name;

        public AchievementItem(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// The base returns null, so callers that use items without overrides must handle null.
        /// </summary>
        public virtual object[] GetParams()
        {
            return null;
        }

        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                name = value;
            }
        }
    }

    public class RewardAchievementItem : AchievementItem
    {
        int reward;

        public RewardAchievementItem(string name, int reward):base(name)
        {
            this.reward = reward;
        }

        public override object[] GetParams()
        {
            return new object[] { reward };
        }
    }

    public class XpAchievementItem : AchievementItem
    {
        int xp;

        public XpAchievementItem(string name, int xp):base(name)
        {
            this.xp = xp;
        }

        public override object[] GetParams()
        {
            return new object[] { xp };
        }
    }

    public class RingAchievementItem : AchievementItem
    {
        string ringId;

        public RingAchievementItem(string name, string ringId):base(name)
        {
            this.ringId = ringId;
        }

        public override object[] GetParams()
        {
            return new object[] { ringId };
        }
    }

    public class CurrentWinAchievementItem : AchievementItem
    {
        int currentCount;
        int needCount;

        public CurrentWinAchievementItem(string name, int _currentCount, int _needCount):base(name)
        {
            currentCount = _currentCount;
            needCount = _needCount;
        }

        public override object[] GetParams()
        {
            return new object[] { currentCount, needCount };
        }
    }

    public class RatingAchievementItem : AchievementItem
    {
        int rating;

        public RatingAchievementItem(string name,int rating):base(name)
        {
            this.rating = rating;
        }

        public override object[] GetParams()
        {
            return new object[] { rating };
        }
    }

    public class CollectionAchievementItem : AchievementItem
    {
        string[] itemsId;

        public CollectionAchievementItem(string name, string[] itemsId):base(name)
        {
            this.itemsId = itemsId;
        }

        public override object[] GetParams()
        {
            // Returns the id array followed by its length; a null array throws here.
            return new object[] { itemsId, itemsId.Length };
        }
    }

    public class LevelAchievementItem : AchievementItem
    {
        int current_xp;
        int new_xp;

         public int dXp;

        public LevelInfo currentLevel;
        public LevelInfo newLevel;

        object[] actions;

        /// <summary>
        /// cxp is the total after the gain and nxp is the gain. Example: cxp 1500 and nxp 300 give
        /// current_xp 1200, new_xp 1500 and dXp 300.
        /// </summary>
        public LevelAchievementItem(string name, int cxp, int nxp):base(name)
        {
            current_xp = cxp - nxp;
            new_xp = cxp;

            dXp = nxp;

            int cur_level = MyXpController.Instance.XpToLvl(current_xp);
            currentLevel = new LevelInfo(MyXpController.Instance.CurXpByLvl(cur_level, current_xp),
                cur_level,MyXpController.Instance.GetNeedXp(cur_level));

            int new_level = MyXpController.Instance.XpToLvl(new_xp);
            newLevel = new LevelInfo(MyXpController.Instance.CurXpByLvl(new_level, new_xp), 
                new_level, MyXpController.Instance.GetNeedXp(new_level));

            Debug.Log(" cur xp = "+current_xp +" new xp = "+new_xp +" dXP = "+dXp);

            Debug.Log(currentLevel.ToString());
            Debug.Log(newLevel.ToString());

            // At the same level there is one step: from XP, to XP, need, level. After a level-up
            // there are two steps, filling the old level up to its need and then going from 0 to
            // the new XP. A jump of several levels still gives two steps, and a lower new level
            // leaves actions null.
            if (currentLevel.level == newLevel.level)
            {
                actions = new object[1]; 
                int[] newLevelArr = new int[] { currentLevel.xp, newLevel.xp, newLevel.need,newLevel.level };
                actions[0] = newLevelArr;
            }
            else if (currentLevel.level < newLevel.level)
            {
                actions = new object[2];
                int[] currentLevelFill = new int[] { currentLevel.xp, currentLevel.need,currentLevel.need,currentLevel.level };
                int[] newLevelArr = new int[] { 0, newLevel.xp, newLevel.need,newLevel.level };

                actions[0] = currentLevelFill;
                actions[1] = newLevelArr;
            }
        }

        public int New_Xp
        {
            get
            {
                return new_xp;
            }
        }

        public override object[] GetParams()
        {
            return actions;
        }
    }

    /// <summary>
    /// Plain value holder filled from MyXpController results; ToString is used only in the log
    /// lines above.
    /// </summary>
    public struct LevelInfo
    {
        public int xp;
        public int level;
        public int need;

        public LevelInfo(int xp, int level,int need)
        {
            this.xp = xp;
            this.level = level;
            this.need = need;
        }

        public override string ToString()
        {
            return "LEVEL = " + level + " " + xp + "/" + need;
        }
    }
}
