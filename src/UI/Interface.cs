using System.Reflection;
using UnityEngine;

/// <summary>
/// A screen. InterfaceManager makes it from its placeholder prefab and hands it the UI notifications while it is shown.
/// </summary>
public class Interface : MonoExtension
{
    public bool isModal;

    /// <summary>
    /// The page the screen resides in: the nearest InterfacePage on its object or above it.
    /// </summary>
    public InterfacePage _ResidesPage
    {
        get { return GetComponentInParent<InterfacePage>(); }
    }

    /// <summary>
    /// Shows the sprite of the atlas loaded by name from GUI/Atlas.
    /// </summary>
    public static void ChangeSprite(UISprite sprite, string atlasName, string spriteName)
    {
        sprite.atlas = Resources.Load<UIAtlas>("GUI/Atlas/" + atlasName);
        ChangeSprite(sprite, spriteName);
    }

    public static void ChangeSprite(UISprite sprite, string spriteName)
    {
        sprite.spriteName = spriteName;
    }

    public virtual void Show(bool show)
    {
        _CachedGameObject.SetActive(show);
    }

    /// <summary>
    /// A click on an object of this screen calls the screen's method named after the object, if it has one.
    /// </summary>
    public virtual bool HandleNotifyEvent(GameObject go, string funcName, object obj)
    {
        if (funcName != "OnClick" || go == null || !go.transform.IsChildOf(_CachedTransform))
        {
            return false;
        }
        MethodInfo method = GetType().GetMethod(go.name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (method == null || method.GetParameters().Length > 1)
        {
            return false;
        }
        method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { obj });
        return true;
    }
}
