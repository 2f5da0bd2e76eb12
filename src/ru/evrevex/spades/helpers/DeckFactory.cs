using System.Collections.Generic;
using System.Linq;

namespace ru.evrevex.spades.helpers
{
	/// <summary>
	/// Card ids of a 52-card deck: rank then suit letter, e.g. "2c", "10d", "Qh", "As".
	/// </summary>
	public static class DeckFactory
	{
		static readonly string[] ranks = { "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K", "A" };
		static readonly string[] suits = { "c", "d", "h", "s" };

		public static List<string> CreateStringDeck()
		{
			return suits.SelectMany(s => ranks.Select(r => r + s)).ToList();
		}

		/// <summary>
		/// The others' cards are unknown in an online game: their hands are filled from this deck, which
		/// only stands for them face down.
		/// </summary>
		public static List<string> CreateOnlineStringDeck()
		{
			return CreateStringDeck();
		}
	}
}
