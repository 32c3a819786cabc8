/*
 * Shows and hides panels by name, creating each panel on its first request and reusing it
 * afterwards. Show activates the panel's object before calling OnShow with the argument, so the
 * panel is already active when OnShow starts a coroutine. Hide calls OnHide first and deactivates
 * afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIMgr
{
    private static UIMgr instance;
    public static UIMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIMgr();
            }
            return instance;
        }
    }

    readonly Dictionary<string, UI> panels = new Dictionary<string, UI>();

    public UI Show(string name, object args = null)
    {
        var panel = GetPanel(name);
        panel.gameObject.SetActive(true);
        panel.OnShow(args);
        return panel;
    }

    public void Hide(string name)
    {
        var panel = GetPanel(name);
        panel.OnHide();
        panel.gameObject.SetActive(false);
    }

    // A panel's view is loaded once, from Resources "UI/<name>".
    UI GetPanel(string name)
    {
        if (!panels.TryGetValue(name, out var panel))
        {
            panel = Object.Instantiate(Resources.Load<GameObject>("UI/" + name)).GetComponent<UI>();
            panels[name] = panel;
        }
        return panel;
    }
}
