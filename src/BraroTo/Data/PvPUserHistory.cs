using System.Collections.Generic;

namespace BraroTo.Data
{
    /// <summary>
    /// One PvP match in a player's history: the stake, the result, the points it moved and the
    /// opponents (the lists run in parallel, one entry an opponent).
    /// </summary>
    public class PvPUserHistory
    {
        public string id { get; set; }
        public string name { get; set; }
        public string countryCode { get; set; }
        public int cp { get; set; }
        public int bestSpaceShip { get; set; }

        /// <summary>Id of the match, the same in every participant's entry.</summary>
        public string pvpId { get; set; }
        public PVPType pvpType { get; set; }
        public int bet { get; set; }
        public BetType betType { get; set; }
        public bool win { get; set; }
        /// <summary>PvP points won (positive) or lost (negative).</summary>
        public int change { get; set; }
        /// <summary>Seconds the match lasted.</summary>
        public int playTime { get; set; }

        public List<string> opIds { get; set; }
        public List<string> opNames { get; set; }
        public List<string> opCountryCode { get; set; }
        public List<int> opCp { get; set; }
        public List<int> opBestSpaceShip { get; set; }
    }
}
