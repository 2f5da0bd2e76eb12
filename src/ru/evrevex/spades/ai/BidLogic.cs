/*
 * Computes a bid number for a hand. Bid scores the "c", "d" and "h" suits with ProcessSuit, giving
 * each suit the count of "s" cards not yet claimed by earlier suits' shortness credit. It then
 * skips that many of the lowest "s" cards and scores the rest with no trump.
 */
using System.Linq;
using System.Collections.Generic;

namespace ru.evrevex.spades.ai {

	public class BidLogic {
				
		public BidLogic() {}

		public int Bid(List<ru.evrevex.spades.models.Card> hand) {
			int spades = hand.Count(x => x.Suit == "s");

			decimal points = 0;

			var clubsCount = ProcessSuit(hand.Where(x => x.Suit == "c").ToList(), spades);
			// ProcessSuit returns "points_backup", and the backup part accumulates here to lower
			// the trump count for later suits. Example: 3 "s" cards, "c" holding rank 14 plus two
			// others, one "d" card, six "h" cards. Clubs give "1_0", diamonds with trump 3 give
			// "1.66_1.66", hearts with trump 2 give "0_0", and the "s" cards skip 1 and score 0.
			// The total 2.66 plus 0.1 rounds to 3.
			points += decimal.Parse(clubsCount.Split('_')[1]);
			var diamondsCount = ProcessSuit(hand.Where(x => x.Suit == "d").ToList(), spades - ((int) points));
			points += decimal.Parse(diamondsCount.Split('_')[1]);

			var heartsCount = ProcessSuit(hand.Where(x => x.Suit == "h").ToList(), spades - ((int) points));
			points += decimal.Parse(heartsCount.Split('_')[1]);
			var spadesCount = ProcessSuit(hand.Where(x => x.Suit == "s").OrderBy(x => x.Rank).Skip((int) points).Take(13).ToList(), 0);

			decimal totalPoints = decimal.Parse(clubsCount.Split('_')[0]) + decimal.Parse(diamondsCount.Split('_')[0]) + decimal.Parse(heartsCount.Split('_')[0]) + decimal.Parse(spadesCount.Split('_')[0]);

			if(totalPoints < (decimal) 1.5) {
				if(!hand.Any(x => x.Rank > 11) && spades < 3)
					return 0;
			}
			
			if(hand.Count(x => x.Rank > 9 && x.Suit == "s") > 2)
				totalPoints += (decimal) 0.33;

			totalPoints += (decimal) 0.1;

			return System.Convert.ToInt32(System.Math.Round(totalPoints, System.MidpointRounding.AwayFromZero));
		}

		/// <summary>
		/// High ranks score by suit length, and a suit of 0 to 2 cards earns a credit that grows
		/// with trump. That credit is also returned as the second part.
		/// </summary>
		string ProcessSuit(List<ru.evrevex.spades.models.Card> cards, int trump) {
			decimal points = 0;
			decimal backup = 0;
						
			if(cards.Any(x => x.Rank == 14)) {
				if(cards.Count < 6)
					points += (decimal) 1.0;
				else if(cards.Count < 7)
					points += (decimal) 0.5;
			}

			if(cards.Any(x => x.Rank == 13)) {
				if(cards.Count < 4 && cards.Count > 1)
					points += (decimal) 1;
				else if(cards.Count < 5 && cards.Count > 1)
					points += (decimal) 0.5;
				else if(cards.Count < 6 && cards.Count > 1)
					points += (decimal) 0.33;
			}

			if(cards.Count == 2) {
				if(trump > 2) {
					points += (decimal) 1.0;
					backup += (decimal) 1;
				} else if(trump > 1) {
					points += (decimal) 0.66;
					backup += (decimal) 0.66;
				}
			}

			if(cards.Count == 1) {
				if(trump > 2) {
					points += (decimal) 1.66;
					backup += (decimal) 1.66;
				} else if(trump > 1) {
					points += (decimal) 1;
					backup += (decimal) 1;
				}
			}

			if(cards.Count == 0) {
				if(trump > 2) {
					points += (decimal) 2.33;
					backup += (decimal) 2.33;
				} else if(trump > 1) {
					points += (decimal) 1.66;
					backup += (decimal) 1.66;
				} else if(trump == 1) {
					points += (decimal) 1;
					backup += (decimal) 1;
				}
			}

			
			return string.Format("{0}_{1}", points, backup);
		}
	}
}
