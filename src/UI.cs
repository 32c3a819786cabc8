using UnityEngine;

/// <summary>
/// A panel that UIMgr loads by its name, shows and hides.
/// </summary>
public abstract class UI : MonoBehaviour
{
    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
    }

    public abstract void OnShow(object args);

    public abstract void OnHide();
}
