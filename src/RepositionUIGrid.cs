/*
 * Repositions the sibling UIGrid on every enable, edit mode included.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RepositionUIGrid : MonoBehaviour
{
    void OnEnable()
    {
        UIGrid grid = GetComponent<UIGrid>();
        grid.Reposition();
    }
}
