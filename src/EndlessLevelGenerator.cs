using System.Collections;
using UnityEngine;

/// <summary>
/// Builds the waves of endless mode. Endless is played in stages (milestones, counted from 1): a
/// stage is a run of campaign waves with a boss every fifth wave, and reaching its target wave
/// pays the stage reward and opens the next stage. After the last stage the stages start over.
/// The stage, the highest wave reached in it and a saved run (wave index and beaten bosses) are
/// kept in PlayerPrefs.
/// </summary>
public class EndlessLevelGenerator : Singleton<EndlessLevelGenerator>
{
    public const int MAX_MILESTONE = 20;
    private const int BOSS_DURATION = 5;
    private const string KEY_MILESTONE = "EndlessMileStone";
    private const string KEY_HIGHEST_WAVE = "EndlessHighestWave";
    private const string KEY_WAVE_INDEX = "EndlessWaveIndex";
    private const string KEY_PASSED_BOSSES = "EndlessPassedBosses";
    private const string KEY_RESET_FINAL = "EndlessResetFinal";

    public ArrayList levels = new ArrayList();

    private ArrayList passedBosses = new ArrayList();
    private int waveIndex;
    private int currentWave;
    private bool isLevelCreated;

    /// <summary>
    /// The stage being played, from 1.
    /// </summary>
    public static int GetSaveMileStone
    {
        get { return PlayerPrefs.GetInt(KEY_MILESTONE, 1); }
    }

    /// <summary>
    /// The wave a generated run starts from: 0, or the saved wave of a resumed run.
    /// </summary>
    public int WaveIndex
    {
        get { return waveIndex; }
    }

    /// <summary>
    /// The campaign levels of the bosses beaten in this run.
    /// </summary>
    public ArrayList PassedBosses
    {
        get { return passedBosses; }
    }

    /// <summary>
    /// The waves of a stage: 10, and 5 more each stage after.
    /// </summary>
    public int GetTargetMileStone(int milestone)
    {
        return 10 + 5 * (Mathf.Clamp(milestone, 1, MAX_MILESTONE) - 1);
    }

    public float GetStageProgress(int milestone)
    {
        return Mathf.Clamp01((float)GetHighestWave() / GetTargetMileStone(milestone));
    }

    /// <summary>
    /// The endless points: the waves of the stages passed plus the highest wave of this one.
    /// </summary>
    public int GetTotalPoints(int milestone)
    {
        int points = GetHighestWave();
        for (int i = 1; i < milestone; i++)
        {
            points += GetTargetMileStone(i);
        }
        return points;
    }

    /// <summary>
    /// The reward of a stage, by stage - 1: gold, a normal chest and an epic chest in turn, more
    /// every round of three.
    /// </summary>
    public EndlessRewardInfo GetRewardInfo(int index)
    {
        EndlessRewardInfo info = new EndlessRewardInfo();
        int round = index / 3 + 1;
        switch (index % 3)
        {
            case 0:
                info.type = EndlessRewardType.Gold;
                info.quality = 5000 * round;
                break;
            case 1:
                info.type = EndlessRewardType.NormalChest;
                info.quality = round;
                break;
            default:
                info.type = EndlessRewardType.EpicChest;
                info.quality = round;
                break;
        }
        return info;
    }

    /// <summary>
    /// Generates the waves of the given stage (from 0) once; EnableGenerateLevel allows the next.
    /// The same stage always gets the same waves, so a resumed run continues where it was saved.
    /// </summary>
    public void GenerateLevel(int stage, bool fromLastSave)
    {
        if (isLevelCreated)
        {
            return;
        }
        isLevelCreated = true;
        levels.Clear();
        passedBosses.Clear();
        waveIndex = 0;
        if (fromLastSave)
        {
            waveIndex = PlayerPrefs.GetInt(KEY_WAVE_INDEX, 0);
            foreach (string boss in PlayerPrefs.GetString(KEY_PASSED_BOSSES, string.Empty).Split(','))
            {
                int level;
                if (int.TryParse(boss, out level))
                {
                    passedBosses.Add(level);
                }
            }
        }
        currentWave = waveIndex;
        System.Random random = new System.Random(1000 + stage);
        int target = GetTargetMileStone(stage + 1);
        int maxLevel = Mathf.Min(8 + 8 * stage, SyncDataUtil.MAX_LEVEL);
        for (int i = 0; i < target; i++)
        {
            EndlessWave wave = new EndlessWave();
            if ((i + 1) % BOSS_DURATION == 0)
            {
                // The bosses go up by one with each boss of the stage, from the stage's first.
                wave.ParseBossWave(Mathf.Min(1 + stage + i / BOSS_DURATION, SyncDataUtil.MAX_LEVEL / 4));
            }
            else
            {
                wave.level = random.Next(1, maxLevel + 1);
                wave.wave = random.Next(1, 10);
            }
            levels.Add(wave);
        }
    }

    public void EnableGenerateLevel()
    {
        isLevelCreated = false;
    }

    /// <summary>
    /// The wave to show next; reaching it means the one before is beaten.
    /// </summary>
    public EndlessWave GetNextWave(int index)
    {
        if (index > 0 && index - 1 < levels.Count)
        {
            EndlessWave last = (EndlessWave)levels[index - 1];
            if (last.IsBossWave && index > currentWave && !passedBosses.Contains(last.level))
            {
                passedBosses.Add(last.level);
            }
        }
        currentWave = index;
        return (EndlessWave)levels[Mathf.Min(index, levels.Count - 1)];
    }

    /// <summary>
    /// The stage is won once the waves reached make its target; its last wave (a boss) is then
    /// beaten too.
    /// </summary>
    public bool IsReachMileStone(int stage)
    {
        int wave = SingletonGame<LevelManager>.Instance.GetWave();
        if (wave < GetTargetMileStone(stage + 1))
        {
            return false;
        }
        GetNextWave(wave);
        return true;
    }

    public bool IsReachAllMileStone()
    {
        return GetSaveMileStone > MAX_MILESTONE;
    }

    /// <summary>
    /// Saves the run so StartLastEndless can go on from the wave being played.
    /// </summary>
    public void SaveEndless()
    {
        PlayerPrefs.SetInt(KEY_WAVE_INDEX, currentWave);
        string bosses = string.Empty;
        foreach (object boss in passedBosses)
        {
            bosses += (bosses.Length > 0 ? "," : string.Empty) + boss;
        }
        PlayerPrefs.SetString(KEY_PASSED_BOSSES, bosses);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Pays the reward of the stage just reached and opens the next stage.
    /// </summary>
    public static void SaveMileStone()
    {
        int milestone = GetSaveMileStone;
        EndlessRewardInfo reward = Instance.GetRewardInfo(milestone - 1);
        switch (reward.type)
        {
            case EndlessRewardType.Gold:
                Singleton<GoldInapp>.Instance.UpdateGold(reward.quality, CollectGold.Endless);
                break;
            case EndlessRewardType.NormalChest:
                Singleton<ItemManager>.Instance.AddNormalChest(reward.quality);
                break;
            case EndlessRewardType.EpicChest:
                Singleton<ItemManager>.Instance.AddEpicChest(reward.quality);
                break;
        }
        PlayerPrefs.SetInt(KEY_MILESTONE, milestone + 1);
        PlayerPrefs.SetInt(KEY_RESET_FINAL, 0);
    }

    /// <summary>
    /// After the last stage endless starts over from stage 1, marked as a replay.
    /// </summary>
    public static void ResetFinalMileStone()
    {
        PlayerPrefs.SetInt(KEY_MILESTONE, 1);
        PlayerPrefs.SetInt(KEY_RESET_FINAL, 1);
    }

    public static bool IsResetFinalMilstone()
    {
        return PlayerPrefs.GetInt(KEY_RESET_FINAL, 0) == 1;
    }

    /// <summary>
    /// Keeps the highest wave reached in the current stage.
    /// </summary>
    public static void SaveHighestWave(int wave)
    {
        if (wave > GetHighestWave())
        {
            PlayerPrefs.SetInt(KEY_HIGHEST_WAVE, wave);
        }
    }

    public static int GetHighestWave()
    {
        return PlayerPrefs.GetInt(KEY_HIGHEST_WAVE, 0);
    }

    public static void ResetHighestWave()
    {
        PlayerPrefs.SetInt(KEY_HIGHEST_WAVE, 0);
    }

    public static void ResetWaveIndex()
    {
        PlayerPrefs.SetInt(KEY_WAVE_INDEX, 0);
        PlayerPrefs.SetString(KEY_PASSED_BOSSES, string.Empty);
    }
}
