namespace BraroTo.Data
{
    /// <summary>
    /// A player's profile on the game server: progress, PvP standing, collection and clan, as shown
    /// in the friend's profile popup.
    /// </summary>
    public class UserScore
    {
        public string id { get; set; }
        public string name { get; set; }
        public int score { get; set; }
        public int wave { get; set; }
        public int level { get; set; }
        public int star { get; set; }
        public int cp { get; set; }
        public int limit { get; set; }
        public int power { get; set; }
        public int ship { get; set; }
        public float winRate { get; set; }
        public string country { get; set; }
        public int timeSpan { get; set; }
        public int pvpPoint { get; set; }
        public long listSpaceShip { get; set; }
        public long listCard { get; set; }
        public int listMiniShip { get; set; }
        public int vip { get; set; }
        public string clanName { get; set; }
        public int clanAvatar { get; set; }
        public int clanAvatarVip { get; set; }
    }
}
