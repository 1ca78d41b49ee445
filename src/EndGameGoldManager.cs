using System.Collections;

/// <summary>
/// The gold a match pays. A campaign level is worth 1000 gold plus 100 for every level after the
/// first, 25% more each difficulty step (the amount the difficulty screen shows); a divisor cuts it
/// down (10 for a replay of a passed difficulty, a wave's share on a loss). Boss levels, every
/// fourth, pay boss gold on top, and each VIP level adds 5%.
/// </summary>
public class EndGameGoldManager
{
    /// <summary>
    /// Gold of a cleared endless wave, for each wave reached.
    /// </summary>
    private const int ENDLESS_GOLD_PER_WAVE = 50;

    public int LevelToGoldReward(int level, int difficulty = 0, int divisor = 10)
    {
        int gold = (int)((1000 + 100 * (level - 1)) * (1 + difficulty * 0.25f));
        return gold / divisor;
    }

    public int CampainGoldBossReward(int level, int difficulty, int divisor, int vip)
    {
        int gold = (int)(50 * level * (1 + difficulty * 0.25f)) / divisor;
        return VipBonus(gold, vip);
    }

    public int TotalCampainGoldReward(int level, int difficulty, int divisor, int vip)
    {
        int gold = VipBonus(LevelToGoldReward(level, difficulty, divisor), vip);
        if (level % 4 == 0)
        {
            gold += CampainGoldBossReward(level, difficulty, divisor, vip);
        }
        return gold;
    }

    /// <summary>
    /// The gold of an endless run: the waves before the one reached, plus the bosses beaten.
    /// </summary>
    public int TotalEndlessGoldReward(int wave, ArrayList passedBosses)
    {
        int gold = ENDLESS_GOLD_PER_WAVE * (wave - 1);
        if (gold < 0)
        {
            gold = 0;
        }
        return gold + EndlessGoldBossReward(passedBosses);
    }

    /// <summary>
    /// Each beaten endless boss (its campaign level) pays the boss gold of that level.
    /// </summary>
    public int EndlessGoldBossReward(ArrayList passedBosses)
    {
        int gold = 0;
        if (passedBosses == null)
        {
            return gold;
        }
        foreach (object boss in passedBosses)
        {
            gold += CampainGoldBossReward((int)boss, 0, 1, 0);
        }
        return gold;
    }

    private int VipBonus(int gold, int vip)
    {
        return gold * (100 + 5 * vip) / 100;
    }
}
