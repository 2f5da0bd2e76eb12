/*
 * Holds dealt card-id lists keyed by an int.
 */
using System.Collections.Generic;

namespace ru.evrevex.spades.models
{
    public class DrawResponse
    {
        public DrawResponse()
        {

        }

        public Dictionary<int, List<string>> deck { get; set; }
    }
}
