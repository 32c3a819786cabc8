/*
 * Groups a skin name, punch name and punch colour into one value type.
 */
using UnityEngine;

public struct LevelValue
{
    public string SkinName;
    public string PunchName;
    public Color PunchColor;
    
    public LevelValue(string skinname, string punchname, Color punchcolor)
    {
        this.SkinName = skinname;
        this.PunchName = punchname;
        this.PunchColor = punchcolor;
    }
}
