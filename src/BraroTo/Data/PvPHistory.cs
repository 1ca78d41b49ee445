namespace BraroTo.Data
{
    /// <summary>
    /// A 1v1 result as the server stores it to check the stakes played (the opponent, the stake
    /// and who won).
    /// </summary>
    public class PvPHistory
    {
        public string id { get; set; }
        public string opponentId { get; set; }
        public BetType betType { get; set; }
        public int bet { get; set; }
        public bool win { get; set; }

        public static PvPHistory Parse(string opponentId, BetType betType, int bet, bool win)
        {
            string id = string.Empty;
            FiBPvPLeaderBoard.GetOrRandomUserId(ref id);
            PvPHistory history = new PvPHistory();
            history.id = id;
            history.opponentId = opponentId;
            history.betType = betType;
            history.bet = bet;
            history.win = win;
            return history;
        }
    }
}
