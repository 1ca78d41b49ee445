using System.Collections.Generic;

namespace BraroTo.Data
{
    /// <summary>
    /// A tournament round as the server reports it: how many players joined, the reward pool
    /// and the ranked results, best first.
    /// </summary>
    public class TournamentDetail
    {
        public int players;
        public int rewards;
        public List<TournamentUserScore> records;
    }
}
