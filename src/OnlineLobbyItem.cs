/*
 * Describes one online game room tile: its bet, limits, blind-nil flag, live player and victory
 * counters, ring rewards and two leaderboards. Refresh updates one counter and raises OnRefresh
 * with only the name of that field, so listeners read the new value from the item itself.
 */
using System;
using ru.evrevex.spades;

/// <summary>
/// Элемент плитки онлайн-игр
/// </summary>
public class OnlineLobbyItem
{
	public string Id;
	public int Bet;
	public int Minlimit;
    public int Maxlimit;
	public bool Blindnil;
	public int PlayersCount;
	public int CurrentVictories;
	public int RequiredVictories;
	public String[] RingRewards;

	public LeaderboardItemCollection TopLeaderboardCollection;
	public LeaderboardItemCollection FriendsLeaderboardCollection;

	public string Prize {
        get
        {
            // This is 90% of twice the bet, with one space before the last three digits. For
            // example, a bet of 1000 gives 1800, shown as "1 800", and a bet of 100 gives "180".
            string prize = (Bet * 2 * 0.9f).ToString();

		    if (prize.Length > 3)
		    {
			    prize = prize.Insert(prize.Length - 3, " ");
		    }

            return prize;
        }
	}

	public event MainGameController.DChanged OnRefresh;

	/// <summary>
	/// Фиктивный конструктор
	/// </summary>
	public OnlineLobbyItem()
	{
        // The empty handler lets OnRefresh be invoked without a null check when nobody subscribes.
        // This constructor leaves RingRewards and both leaderboards null.
        OnRefresh += delegate(object[] a) { };
	}

	/// <summary>
	/// Конструктор с пополнением
	/// </summary>
	public OnlineLobbyItem(string _id, int _bet, int _minlimit, int _maxlimit, bool _blindnil, int _playersCount, int _currentVictories, int _requiredVictories, string[] _ringRewards)
	{
		Id = _id;
		Bet = _bet;
		Minlimit = _minlimit;
        Maxlimit = _maxlimit;
		Blindnil = _blindnil;
		PlayersCount = _playersCount;
		CurrentVictories = _currentVictories;
		RequiredVictories = _requiredVictories;
		RingRewards = _ringRewards;

		OnRefresh += delegate(object[] a) { };

		TopLeaderboardCollection = new LeaderboardItemCollection();
		FriendsLeaderboardCollection = new LeaderboardItemCollection();
	}


	/// <summary>
    	/// Обновить виджет
    	/// </summary>
	public void Refresh(string paramName, int value)
	{
		// Unknown parameter names change nothing and raise no event.
		switch (paramName)
		{
			case "playersCount":
			{
				PlayersCount = value;
				OnRefresh(new object[] { "playersCount" });
			}
			break;

			case "currentVictories":
			{
				CurrentVictories = value;
				OnRefresh(new object[] { "currentVictories" });
			}
			break;

			case "requiredVictories":
			{
				RequiredVictories = value;
				OnRefresh(new object[] { "requiredVictories" });
			}
			break;
		}
	}
}
