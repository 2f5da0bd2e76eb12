/*
 * Plain holder pairing a card string with a player id.
 */
using Newtonsoft.Json;

namespace ru.evrevex.spades.models
{
	public class PlayResponse
	{
		public PlayResponse ()
		{
		}

		public string card {get;set;}
		public int playerId {get;set;}
	}
}
