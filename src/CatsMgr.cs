/*
 * A shared list of the match's cats, created on first use; GameManager adds each cat it spawns,
 * and Cat.Attack and the leaderboard read it. Dead cats stay in the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class CatsMgr
{
    private static CatsMgr instance;
    public static CatsMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new CatsMgr();
            }
            return instance;
        }
    }

    public List<Cat> Cats = new List<Cat>();

    // The nearest other cat that is not Dead, or null.
    public Cat GetNearestCat(Cat cat)
    {
        Cat nearest = null;
        foreach (var other in Cats)
        {
            // On equal distances the earlier cat in the list is kept, since only a strictly
            // smaller distance replaces it.
            if (other != cat && other.CatState != CatState.Dead && (nearest == null || Vector2.Distance(other.transform.position, cat.transform.position) < Vector2.Distance(nearest.transform.position, cat.transform.position)))
            {
                nearest = other;
            }
        }
        return nearest;
    }
}
