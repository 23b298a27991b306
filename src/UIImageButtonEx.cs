/*
 * Swaps a sprite's name by button state, using normalSprite, hoverSprite and pressedSprite while
 * enabled. When disabled it either tints the sprite with deactiveColor or switches to
 * disabledSprite, depending on greyWhenDisabled. Every change resizes the sprite with
 * MakePixelPerfect.
 */
using UnityEngine;

[AddComponentMenu("NGUI Extension/Button/UIImageButtonEx")]
public class UIImageButtonEx : UIButtonEventEx
{
    public UISprite buttonSprite = null;
    public bool greyWhenDisabled = false;
    public string normalSprite = string.Empty;
    public string hoverSprite = string.Empty;
    public string pressedSprite = string.Empty;
    public string disabledSprite = string.Empty;
    private Color deactiveColor = new Color(0f, 1f, 1f, 1f);

    protected override void OnEnable()
    {
        base.OnEnable();
        if (null == buttonSprite)
        {
            // Uses the first child UISprite when none is assigned in the inspector.
            buttonSprite = GetComponentInChildren<UISprite>();
        }
        UpdateImage();
    }

    protected override void OnPress(bool isPressed)
    {
        base.OnPress(isPressed);
        if (isPressed && null != buttonSprite)
        {
            buttonSprite.spriteName = pressedSprite;
            buttonSprite.MakePixelPerfect();
        }
        else
        {
            // A release redraws from the current state instead of jumping straight to
            // normalSprite.
            UpdateImage();
        }
    }

    protected override bool SetEnable(bool isEnable)
    {
        if (base.SetEnable(isEnable))
        {
            UpdateImage();
            return true;
        }
        return false;
    }

    protected virtual void OnHover(bool isOver)
    {
        if (_IsEnable && null != buttonSprite)
        {
            buttonSprite.spriteName = isOver ? hoverSprite : normalSprite;
            buttonSprite.MakePixelPerfect();
        }
    }

    private void UpdateImage()
    {
        if (null != buttonSprite)
        {
            if (_IsEnable)
            {
                buttonSprite.spriteName = UICamera.IsHighlighted(gameObject) ? hoverSprite : normalSprite;
                // Restores the white tint that the greyed disabled state may have left.
                if(greyWhenDisabled) buttonSprite.color = Color.white;
            }
            else
            {
                // With greyWhenDisabled the current sprite name stays and only the tint changes.
                if (greyWhenDisabled) buttonSprite.color = deactiveColor;
                else buttonSprite.spriteName = disabledSprite; 
            }
            buttonSprite.MakePixelPerfect();
        }
    }
}
