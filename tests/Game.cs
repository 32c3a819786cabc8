using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

// The engine's scene and the game's managers are shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the host does, from a scene emptied as at the program's start.
/// </summary>
static class Game
{
    public static void Reset()
    {
        Engine.Clear();
        foreach (var type in typeof(GameManager).Assembly.GetTypes())
            type.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic)?.SetValue(null, null);
        typeof(Advertisement).GetField("initialized", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
    }

    // Starts the program, presses Start on the main menu and returns the player's cat.
    public static Cat StartMatch(int aiCats = 0, int farms = 0)
    {
        Reset();
        var gameManager = new GameObject("GameManager").AddComponent<GameManager>();
        gameManager.AICatCount = aiCats;
        gameManager.FarmCount = farms;
        Engine.Frame();
        Click("MainMenu/StartBtn");
        return CatsMgr.Instance.Cats.Last();
    }

    // A cat of the match that nothing controls.
    public static Cat SpawnCat(float x, float y, float exp = 0)
    {
        var cat = Object.Instantiate(Resources.Load<GameObject>("Cat")).GetComponent<Cat>();
        cat.transform.position = new Vector3(x, y, 0);
        cat.EXP = exp;
        CatsMgr.Instance.Cats.Add(cat);
        return cat;
    }

    public static Farm SpawnFarm(float x, float y)
    {
        var farm = Object.Instantiate(Resources.Load<GameObject>("Farm")).GetComponent<Farm>();
        farm.transform.position = new Vector3(x, y, 0);
        FarmsMgr.Instance.Farms.Add(farm);
        return farm;
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    public static T Find<T>(string path) => GameObject.Find(path).GetComponent<T>();

    public static void Click(string path) => Find<Button>(path).onClick.Invoke();

    public static string Text(string path) => Find<Text>(path).text;

    public static ETCJoystick Joystick => Find<ETCJoystick>("FightPanel/Joystick");

    // A private field of the game's, for the AI tests that set or read a heading.
    public static FieldInfo Field(object target, string name) => target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
}
