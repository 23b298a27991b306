using UnityEngine;

/// <summary>
/// An item of a UIGridEx: its index in the list (-1 while pooled), its grid and whether it is selected.
/// </summary>
public class UIGridItem : MonoBehaviour
{
    public int index = -1;
    public UIGridEx _ItemGrid;

    public bool _IsSelected { get; private set; }

    public void SetSelected(bool selected)
    {
        _IsSelected = selected;
    }
}
