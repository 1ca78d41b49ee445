/// <summary>
/// Holds one leaderboard entry that FiBPvPLeaderBoard stores as one child dictionary per user. The
/// constructor with arguments leaves rank at 0.
/// </summary>
public class PvPRankUser
{
	public string id;
	public string nickname;
	public string userId;
	public int pvpPoint = 0;

	public int stars;
	public int rank;
	public PvPBadge badge;

	public PvPRankUser() { }

	public PvPRankUser(string id, string nickname, string userId, int pvpPoint, int stars, PvPBadge badge)
	{
		this.id = id;
		this.nickname = nickname;
		this.userId = userId;
		this.pvpPoint = pvpPoint;
		this.stars = stars;
		this.badge = badge;
	}
}
