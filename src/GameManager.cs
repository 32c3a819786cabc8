using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: sets up the ads and the main menu, then builds a match in the arena when Start is
/// pressed and hands the fight panel its leaderboard every second.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    // The arena runs from -ArenaSize to ArenaSize on both axes.
    public float ArenaSize = 40;
    public int AICatCount = 14;
    public int FarmCount = 30;

    Cat playerCat;
    UIFightPanel fightPanel;

    void Awake()
    {
        Instance = this;
        AdsMgr.Instance.Init();
    }

    void Start()
    {
        UIMgr.Instance.Show("MainMenu");
    }

    public void StartGame()
    {
        var farmView = Resources.Load<GameObject>("Farm");
        for (int i = 0; i < FarmCount; i++)
        {
            var farm = Instantiate(farmView).GetComponent<Farm>();
            farm.transform.position = RandomPosition();
            FarmsMgr.Instance.Farms.Add(farm);
        }

        for (int i = 1; i <= AICatCount; i++)
        {
            SpawnCat("Cat" + i, RandomPosition()).gameObject.AddComponent<AIController>();
        }

        playerCat = SpawnCat("Player", Vector3.zero);
        playerCat.gameObject.AddComponent<PlayerController>();
        fightPanel = (UIFightPanel)UIMgr.Instance.Show("FightPanel", playerCat);
        StartCoroutine(RefreshScore());
    }

    Cat SpawnCat(string name, Vector3 position)
    {
        var cat = Instantiate(Resources.Load<GameObject>("Cat")).GetComponent<Cat>();
        cat.name = name;
        cat.transform.position = position;
        CatsMgr.Instance.Cats.Add(cat);
        return cat;
    }

    Vector3 RandomPosition()
    {
        return new Vector3(Random.Range(-ArenaSize, ArenaSize), Random.Range(-ArenaSize, ArenaSize), 0);
    }

    private IEnumerator RefreshScore()
    {
        var wait = new WaitForSeconds(1);
        while (true)
        {
            var cats = CatsMgr.Instance.Cats.OrderByDescending(cat => cat.EXP).ToList();
            fightPanel.RefreshScore(cats, new PlayerRanking(cats.IndexOf(playerCat) + 1, playerCat.name, playerCat.EXP));
            yield return wait;
        }
    }
}
