/// <summary>
/// A cat's state: only Normal cats can be punched, and Dead ones ignore Run, Attack and
/// ReleaseSkill.
/// </summary>
public enum CatState { Normal, Invisible, Dead }
