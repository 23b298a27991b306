using UnityEngine;

/// <summary>
/// A page of screens; it shows one tooltip at a time, in its child "Tips" (labels "Title" and "Text").
/// </summary>
public class InterfacePage : MonoExtension
{
    public bool ShowTips(TipsSource source, Transform target)
    {
        Transform tips = _CachedTransform.Find("Tips");
        tips.Find("Title").GetComponent<UILabel>().text = source._TipsTitle;
        tips.Find("Text").GetComponent<UILabel>().text = source._Tips;
        tips.position = target.position;
        tips.gameObject.SetActive(true);
        return true;
    }

    public void HideTips()
    {
        _CachedTransform.Find("Tips").gameObject.SetActive(false);
    }
}
