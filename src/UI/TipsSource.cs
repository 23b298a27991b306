/// <summary>
/// A widget that shows a tooltip when clicked.
/// </summary>
public class TipsSource : MonoExtension
{
    public string _TipsTitle;
    public string _Tips;
}
