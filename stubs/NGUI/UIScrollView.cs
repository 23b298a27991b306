// Stand-in for NGUI's UIPanel, UIScrollView and UIDragScrollView: a clipped panel whose view moves over its content.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    /// <summary>Clip rectangle: centre x, centre y, width, height.</summary>
    public Vector4 baseClipRegion;
    public Vector2 clipOffset;
}

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
        Unrestricted,
    }

    public Movement movement = Movement.Horizontal;

    public UIPanel panel
    {
        get { return GetComponent<UIPanel>(); }
    }

    /// <summary>The child widgets' area in the view's space.</summary>
    public virtual Bounds bounds
    {
        get
        {
            Bounds b = new Bounds();
            foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
            {
                foreach (Vector3 c in w.worldCorners) b.Encapsulate(c - transform.position);
            }
            return b;
        }
    }

    /// <summary>Moves the panel and its clip the other way, so the content keeps its place in the panel.</summary>
    public virtual void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        panel.clipOffset -= (Vector2)relative;
    }

    /// <summary>Back to where the clip offset is zero.</summary>
    public void ResetPosition()
    {
        transform.localPosition += (Vector3)panel.clipOffset;
        panel.clipOffset = Vector2.zero;
    }

    public void UpdateScrollbars(bool recalculateBounds)
    {
        // The stand-in has no scroll bars.
    }

    /// <summary>Moves the view so the clip stays inside the content (a smaller content inside the clip); true when it moved.</summary>
    public bool RestrictWithinBounds(bool instant)
    {
        Bounds b = bounds;
        UIPanel p = panel;
        Vector4 r = p.baseClipRegion;
        float x = movement == Movement.Vertical ? 0f : Fit(b.min.x, b.max.x, r.x + p.clipOffset.x, r.z);
        float y = movement == Movement.Horizontal ? 0f : Fit(b.min.y, b.max.y, r.y + p.clipOffset.y, r.w);
        if (x == 0f && y == 0f) return false;
        MoveRelative(new Vector3(-x, -y, 0f));
        return true;
    }

    static float Fit(float min, float max, float centre, float size)
    {
        float a = min - (centre - size / 2f), b = max - (centre + size / 2f);
        return Mathf.Clamp(0f, Mathf.Min(a, b), Mathf.Max(a, b));
    }
}

/// <summary>Drags on this object scroll the scroll view above it along its movement.</summary>
public class UIDragScrollView : MonoBehaviour
{
    void OnDrag(Vector2 delta)
    {
        UIScrollView view = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (view != null)
        {
            view.MoveRelative(new Vector3(view.movement == UIScrollView.Movement.Vertical ? 0f : delta.x,
                view.movement == UIScrollView.Movement.Horizontal ? 0f : delta.y, 0f));
        }
    }
}
