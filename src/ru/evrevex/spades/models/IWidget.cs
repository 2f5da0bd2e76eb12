namespace ru.evrevex.spades.models
{
	/// <summary>
	/// A part of a player's profile; its name is the one its type has.
	/// </summary>
	public interface IWidget
	{
		string Name { get; }

		void Do(params object[] args);
	}

	public enum WidgetTypes
	{
		BALANCE_COINS,
		BALANCE_DIAMONDS,
		LEVEL,
		TOP_RING,
		STATISTICS_LOCAL,
		STATISTICS_ONLINE,
		MY_GIFTS,
		SEND_GIFTS,
		ITEM_COLLECTIONS,
		REWARD_RINGS,
		REWARD_CUPS,
		ADD_FRIEND
	}
}
