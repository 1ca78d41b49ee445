namespace BraroTo.Data
{
    /// <summary>
    /// A player's result in a tournament round: best wave and the time it took (mm:ss).
    /// </summary>
    public class TournamentUserScore
    {
        public string id;
        public string nickname;
        public int wave;
        public string maTime;
    }
}
