namespace ru.evrevex.spades.models
{
	/// <summary>
	/// A card by its id: the rank (2..10, J, Q, K, A) then the suit letter (c, d, h, s), e.g. "10d".
	/// Two cards with the same id are equal.
	/// </summary>
	public class Card
	{
		public Card(string cardId)
		{
			CardId = cardId;
			Suit = cardId.Substring(cardId.Length - 1);

			switch (cardId.Substring(0, cardId.Length - 1))
			{
				case "J": Rank = 11; break;
				case "Q": Rank = 12; break;
				case "K": Rank = 13; break;
				case "A": Rank = 14; break;
				default: Rank = int.Parse(cardId.Substring(0, cardId.Length - 1)); break;
			}
		}

		public string CardId { get; private set; }

		[Newtonsoft.Json.JsonIgnore]
		public string Suit { get; private set; }

		[Newtonsoft.Json.JsonIgnore]
		public int Rank { get; private set; }

		public override string ToString()
		{
			return CardId;
		}

		public override bool Equals(object obj)
		{
			Card card = obj as Card;
			return card != null && card.CardId == CardId;
		}

		public override int GetHashCode()
		{
			return CardId.GetHashCode();
		}
	}
}
