using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One leaderboard line: a cat's name and EXP.
/// </summary>
public class ScoreItem : MonoBehaviour
{
    public void Refresh(Cat cat)
    {
        GetComponent<Text>().text = cat.name + " " + (int)cat.EXP;
    }
}
