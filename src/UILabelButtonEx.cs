/*
 * Adds an optional text label, set through SetTextContent, and a frame animation reference to the
 * button.
 */
using UnityEngine;

[AddComponentMenu("NGUI Extension/Button/UILabelButtonEx")]
public class UILabelButtonEx : UIButtonEventEx
{
    public UILabel textLabel = null;
    public UISpriteAnimationEx frameSprite = null;

    public void SetTextContent(string s)
    {
        if (null != textLabel)
        {
            textLabel.text = s;
        }
    }
}
