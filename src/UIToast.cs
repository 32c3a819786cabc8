using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The ToastUI panel: shows a UIToastContext's Txt and hides itself after 2 s.
/// </summary>
public class UIToast : UI
{
    Text txt;

    protected override void Awake()
    {
        txt = transform.Find("Text").GetComponent<Text>();
    }

    public override void OnShow(object args)
    {
        txt.text = ((UIToastContext)args).Txt;
        StartCoroutine(HideLater());
    }

    private IEnumerator HideLater()
    {
        yield return new WaitForSeconds(2);
        UIMgr.Instance.Hide("ToastUI");
    }

    public override void OnHide(){}
}
