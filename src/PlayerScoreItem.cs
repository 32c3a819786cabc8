using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's leaderboard line: rank, name and score.
/// </summary>
public class PlayerScoreItem : MonoBehaviour
{
    public void Refresh(PlayerRanking playerRanking)
    {
        GetComponent<Text>().text = playerRanking.Ranking + ". " + playerRanking.Name + " " + (int)playerRanking.Score;
    }
}
