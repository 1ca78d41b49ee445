using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The score of the match: killed enemies and rocks add their points. A campaign score above the
/// level's best is kept as its high score ("HighScore" + level), which the end screen shows.
/// </summary>
public class Score : MonoBehaviour
{
    public Text txtScore;
    public int score;

    public void AddScore(int point)
    {
        score += point;
        if (txtScore != null)
        {
            txtScore.text = score.ToString("n0");
        }
        if (GameManager.Instance != null && GameManager.Instance.GetGameMode() == GamePlayMode.Campaign
            && score > PlayerPrefs.GetInt("HighScore" + GameManager.levelScene, 0))
        {
            PlayerPrefs.SetInt("HighScore" + GameManager.levelScene, score);
        }
    }
}
