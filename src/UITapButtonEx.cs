/*
 * A UIButtonEventEx that only adds a public buttonSprite reference.
 */
using UnityEngine;

[AddComponentMenu("NGUI Extension/Button/UITapButtonEx")]
public class UITapButtonEx : UIButtonEventEx
{
    public UISprite buttonSprite;
}
