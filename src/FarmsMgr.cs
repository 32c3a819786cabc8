/*
 * A shared list of farms, created on first use and filled by GameManager.StartGame; farmed ones
 * are deactivated but stay listed.
 */
using System.Collections.Generic;
using UnityEngine;

public class FarmsMgr
{
    private static FarmsMgr instance;
    public static FarmsMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new FarmsMgr();
            }
            return instance;
        }
    }

    public List<Farm> Farms = new List<Farm>();

    // The nearest farm not yet farmed, or null.
    public Farm GetNearestFarm(Vector3 position)
    {
        Farm nearest = null;
        foreach (var farm in Farms)
        {
            // On equal distances the earlier farm is kept; only x and y count, since
            // Vector2.Distance drops z.
            if (farm.gameObject.activeSelf && (nearest == null || Vector2.Distance(farm.transform.position, position) < Vector2.Distance(nearest.transform.position, position)))
            {
                nearest = farm;
            }
        }
        return nearest;
    }
}
