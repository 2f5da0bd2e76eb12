namespace ru.evrevex.spades.models
{
	/// <summary>
	/// One trick: the seat that led it, the card of each seat and the winning seat.
	/// </summary>
	public class Book
	{
		public int leader { get; set; }
		public string player1_card { get; set; }
		public string player2_card { get; set; }
		public string player3_card { get; set; }
		public string player4_card { get; set; }
		public int winner { get; set; }
	}
}
