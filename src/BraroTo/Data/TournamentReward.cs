using System.Collections.Generic;

namespace BraroTo.Data
{
    /// <summary>
    /// What one rank of a tournament pays: a share of the pool, a chest or crystals, and score.
    /// </summary>
    public class TournamentReward
    {
        public List<Reward> rewards;
    }
}
