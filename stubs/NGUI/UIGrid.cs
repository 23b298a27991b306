// Stand-in for NGUI's UIGrid and SpringPosition: the grid lays out its children in cells at Start and when asked again.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public delegate void OnReposition();

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool animateSmoothly = false;
    public bool hideInactive = true;
    public OnReposition onReposition;

    protected UIPanel mPanel;
    protected bool mInitDone = false;
    protected bool mReposition = false;

    /// <summary>Lays the grid out again in the next Update.</summary>
    public bool repositionNow
    {
        set
        {
            if (value)
            {
                mReposition = true;
                enabled = true;
            }
        }
    }

    protected void Init()
    {
        mInitDone = true;
        mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
    }

    protected virtual void Start()
    {
        if (!mInitDone) Init();
        Reposition();
        enabled = false;
    }

    protected virtual void Update()
    {
        if (mReposition) Reposition();
        enabled = false;
    }

    /// <summary>Places the children in transform order, maxPerLine a line (0: one line); before Start it waits for Start.</summary>
    public virtual void Reposition()
    {
        if (Application.isPlaying && !mInitDone && NGUITools.GetActive(this))
        {
            mReposition = true;
            return;
        }
        if (!mInitDone) Init();
        mReposition = false;
        int x = 0, y = 0;
        // Unlike NGUI's UIGrid, this stub has no sorting option and no keepWithinPanel constraint,
        // so children are placed only in transform order.
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (hideInactive && !t.gameObject.activeSelf) continue;
            Vector3 pos = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z)
                : new Vector3(cellWidth * y, -cellHeight * x, t.localPosition.z);
            if (animateSmoothly && Application.isPlaying) SpringPosition.Begin(t.gameObject, pos, 15f);
            else t.localPosition = pos;
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
        if (onReposition != null) onReposition();
    }
}

/// <summary>Eases the object's local position to the target, then turns itself off.</summary>
public class SpringPosition : MonoBehaviour
{
    public Vector3 target;
    public float strength = 10f;

    /// <summary>
    /// Unlike NGUI's SpringPosition, this stub has no world-space mode and no onFinished callback.
    /// </summary>
    public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPosition sp = go.GetComponent<SpringPosition>() ?? go.AddComponent<SpringPosition>();
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }

    void Update()
    {
        Vector3 p = Vector3.Lerp(transform.localPosition, target, 1f - (float)System.Math.Exp(-strength * Time.deltaTime));
        if ((p - target).magnitude < 0.01f)
        {
            p = target;
            enabled = false;
        }
        transform.localPosition = p;
    }
}
