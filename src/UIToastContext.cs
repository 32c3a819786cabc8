/// <summary>
/// The argument UIToast.OnShow expects: the text the toast displays.
/// </summary>
public class UIToastContext
{
    public string Txt;
}
