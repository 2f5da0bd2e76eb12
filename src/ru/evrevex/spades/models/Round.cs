/*
 * One round's record: the leader and each of four players' bid and tricks taken; bids are nullable
 * so a bid can be absent.
 */
using System;

namespace ru.evrevex.spades.models
{
	public class Round
	{
		public int leader { get; set; }
		public Nullable<int> player1_bid { get; set; }
		public int player1_taken { get; set; }
		public Nullable<int> player2_bid { get; set; }
		public int player2_taken { get; set; }
		public Nullable<int> player3_bid { get; set; }
		public int player3_taken { get; set; }
		public Nullable<int> player4_bid { get; set; }
		public int player4_taken { get; set; }
	}
}
