/*
 * Forwards NGUI input messages (click, double click, press, drag and drop) to subscribed
 * listeners, passing the shared param object with each one. Awake guarantees a BoxCollider, and
 * enabling or disabling the component turns that collider on or off, so _IsEnable reflects whether
 * the button can take input. Subclasses override SetEnable and the handlers to update their
 * visuals.
 */
using UnityEngine;

using System;

[AddComponentMenu("NGUI Extension/Button/UIButtonEventEx")]
public class UIButtonEventEx : MonoBehaviour
{
    /// <summary>
    /// Handed unchanged to every listener, so one handler can tell buttons apart.
    /// </summary>
    public object param = null;

    private event Action<object> clickEvent = null;
    public event Action<object> _ClickListener
    {
        add { clickEvent += value; }
        remove { clickEvent -= value; }
    }

    private event Action<object> doubleClickEvent = null;
    public event Action<object> _DoubleClickListener
    {
        add { doubleClickEvent += value; }
        remove { doubleClickEvent -= value; }
    }

    private event Action<bool, object> pressEvent = null;
    public event Action<bool, object> _PressListener
    {
        add { pressEvent += value; }
        remove { pressEvent -= value; }
    }

    private event Action<Vector2, object> dragEvent = null;
    public event Action<Vector2, object> _DragListener
    {
        add { dragEvent += value; }
        remove { dragEvent -= value; }
    }

    private event Action<GameObject, object> dropEvent = null;
    public event Action<GameObject, object> _DropListener
    {
        add { dropEvent += value; }
        remove { dropEvent -= value; }
    }

    public BoxCollider _CachedBoxCollider { get; private set; }

    /// <summary>
    /// Reads the collider's state; setting it goes through the overridable SetEnable.
    /// </summary>
    public bool _IsEnable
    {
        get { return (null != _CachedBoxCollider && _CachedBoxCollider.enabled); }
        set { SetEnable(value); }
    }

    protected virtual void Awake()
    {
        _CachedBoxCollider = GetComponent<BoxCollider>();
        // Adds a collider when none exists, so the cached collider is never null after Awake.
        if(null == _CachedBoxCollider)
        {
            _CachedBoxCollider = gameObject.AddComponent<BoxCollider>();
        }
    }

    protected virtual void OnEnable()
    {
        _IsEnable = true;
    }

    protected virtual void OnDisable()
    {
        _IsEnable = false;
    }

    protected virtual void OnDestroy()
    {
        // Drops listener references so subscribers are not kept reachable through this destroyed
        // component.
        param = null;
        clickEvent = null;
        doubleClickEvent = null;
        pressEvent = null;
        dragEvent = null;
        dropEvent = null;
    }

    /// <summary>
    /// Returns false when there is no collider to toggle, which lets overrides skip their visual
    /// refresh in that case.
    /// </summary>
    protected virtual bool SetEnable(bool isEnable)
    {
        if (null != _CachedBoxCollider)
        {
            _CachedBoxCollider.enabled = isEnable;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Each handler invokes its event only when something has subscribed.
    /// </summary>
    protected virtual void OnClick()
    {
        if (null != clickEvent)
        {
            clickEvent(param);
        }
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (null != pressEvent)
        {
            pressEvent(isPressed, param);
        }
    }

    protected virtual void OnDoubleClick()
    {
        if (null != doubleClickEvent)
        {
            doubleClickEvent(param);
        }
    }
    
    protected virtual void OnDrag(Vector2 delta)
    {
        if (null != dragEvent)
        {
            dragEvent(delta, param);
        }
    }
    
    protected virtual void OnDrop(GameObject go)
    {
        if (null != dropEvent)
        {
            dropEvent(go, param);
        }
    }
}
