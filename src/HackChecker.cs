using UnityEngine;

/// <summary>
/// Checks a tournament result before it is sent: a run cannot reach more waves than its play time
/// allows (a wave takes at least MIN_SECONDS_PER_WAVE with its banner). A result that does is
/// marked as a hack and not sent.
/// </summary>
public class HackChecker
{
    private const int MIN_SECONDS_PER_WAVE = 3;

    public static readonly HackChecker instance = new HackChecker();

    public static bool isHacker;

    public void CheckTournamentResult(int wave)
    {
        int seconds = Singleton<TimeController>.Instance.timebonus;
        isHacker = wave > 1 + seconds / MIN_SECONDS_PER_WAVE;
        if (isHacker)
        {
            Debug.LogWarning("Tournament result refused: wave " + wave + " after " + seconds + " s");
        }
    }
}
