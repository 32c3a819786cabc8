using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The PausePanel: the game stands still while it shows; its button hides it and resumes.
/// </summary>
public class UIPausePanel : UI
{
    protected override void Awake()
    {
        transform.Find("ResumeBtn").GetComponent<Button>().onClick.AddListener(() => UIMgr.Instance.Hide("PausePanel"));
    }

    public override void OnShow(object args)
    {
        Time.timeScale = 0;
    }

    public override void OnHide()
    {
        Time.timeScale = 1;
    }
}
