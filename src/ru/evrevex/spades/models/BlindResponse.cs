/*
 * Data holder pairing a player id with that player's blind choice.
 */
using UnityEngine;

namespace ru.evrevex.spades.models
{
    public class BlindResponse
    {
        public BlindResponse()
        {

        }

        public bool blind { get; set; }

        public int playerId { get; set; }
    }
}
