/*
 * Data holder pairing a player id with a bid value.
 */
using UnityEngine;

namespace ru.evrevex.spades.models
{
    public class DealResponse
    {
        public DealResponse()
        {

        }

        public int bid { get; set; }

        public int playerId { get; set; }
    }
}
