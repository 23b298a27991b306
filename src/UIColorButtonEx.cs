/*
 * Tints a sprite by button state: normalColor or hoverColor while enabled, pressColor while held,
 * and a fixed deactiveColor while the collider is off.
 */
using UnityEngine;

[AddComponentMenu("NGUI Extension/Button/UIColorButtonEx")]
public class UIColorButtonEx : UIButtonEventEx
{
    public UISprite buttonSprite = null;

    public Color normalColor = Color.white;
    public Color hoverColor = Color.white;
    public Color pressColor = Color.white;
    private Color deactiveColor = new Color(0f, 1f, 1f, 1f);

    protected virtual void OnHover(bool isOver)
    {
        if (_IsEnable && null != buttonSprite)
        {
            buttonSprite.color = isOver ? hoverColor : normalColor;
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        if (null == buttonSprite)
        {
            // Falls back to the first UISprite among the children when none is assigned.
            buttonSprite = GetComponentInChildren<UISprite>();
        }
        UpdateColor();
    }

    protected override void OnPress(bool isPressed)
    {
        base.OnPress(isPressed);
        if (isPressed && null != buttonSprite)
        {
            buttonSprite.color = pressColor;
            buttonSprite.MakePixelPerfect();
        }
        else
        {
            // A release, or a press with no sprite, restores the hover or normal tint through
            // UpdateColor.
            UpdateColor();
        }
    }

    protected override bool SetEnable(bool isEnable)
    {
        if (base.SetEnable(isEnable))
        {
            UpdateColor();
            return true;
        }
        return false;
    }

    private void UpdateColor()
    {
        if (null != buttonSprite)
        {
            if (_IsEnable)
            {
                // Asks UICamera whether the pointer is still over this object, so releasing over
                // the button shows hoverColor.
                buttonSprite.color = UICamera.IsHighlighted(gameObject) ? hoverColor : normalColor;
            }
            else
            {
                buttonSprite.color = deactiveColor;
            }
        }
    }
}
