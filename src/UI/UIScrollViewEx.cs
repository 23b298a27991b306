using System;
using UnityEngine;

/// <summary>
/// Scroll view that reports each move to _OnScroll and takes its content bounds from _OnCalcBounds.
/// </summary>
public class UIScrollViewEx : UIScrollView
{
    public Action<object> _OnScroll;
    public Func<object, Bounds> _OnCalcBounds;

    public override Bounds bounds
    {
        get { return null != _OnCalcBounds ? _OnCalcBounds(transform) : base.bounds; }
    }

    public override void MoveRelative(Vector3 relative)
    {
        base.MoveRelative(relative);
        if (null != _OnScroll)
        {
            _OnScroll(relative);
        }
    }
}
