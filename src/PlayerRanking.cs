/// <summary>
/// Holds one player's rank, name and score for the fight panel's score row.
/// </summary>
public class PlayerRanking
{
    public int Ranking;
    public string Name;
    public float Score;

    public PlayerRanking(int rank, string name, float score)
    {
        Ranking = rank;
        Name = name;
        Score = score;
    }
}
