using System.Collections.Generic;

namespace ru.evrevex.spades.models
{
	/// <summary>
	/// What one seat knows in a round: its hand and the bids around the table.
	/// </summary>
	public class LogicContainer
	{
		public LogicContainer(List<Card> handCards)
		{
			HandCards = handCards;
		}

		public int PlayerId { get; set; }
		public List<Card> HandCards { get; set; }

		public int PlayerBid { get; set; }
		public int PartnerBid { get; set; }
		public int LeftBid { get; set; }
		public int RightBid { get; set; }
	}
}
