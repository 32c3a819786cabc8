using UnityEngine;

/// <summary>
/// A farm in the arena: a punch takes its EXP and leaves it inactive.
/// </summary>
public class Farm : MonoBehaviour
{
    public float EXP = 30;
}
