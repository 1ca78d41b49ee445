using UnityEngine;

/// <summary>
/// The total gold of the end screen counting up when the gold is doubled: by a rewarded video
/// (RunDouble, from the gold of the match to twice it) or by the x2 gold pack, whose total first
/// shows half (AutoRunDouble, from half to the whole).
/// </summary>
public class GoldDoubleView : Singleton<GoldDoubleView>
{
    public RollNumber rollTotal;
    public GameObject fxDouble;
    public float timeRoll = 1f;

    public void RunDouble()
    {
        Roll(GameManager.goldMake, GameManager.goldMake * 2);
    }

    public void AutoRunDouble()
    {
        Roll(GameManager.goldMake / 2, GameManager.goldMake);
    }

    private void Roll(int from, int to)
    {
        if (fxDouble != null)
        {
            fxDouble.SetActive(true);
        }
        if (rollTotal != null)
        {
            rollTotal.Roll(from, to, timeRoll);
        }
    }
}
