/// <summary>
/// NORMAL grids stack items of any height and recycle them as the view scrolls; FIXED grids place equal cells.
/// </summary>
public enum GRID_TYPE
{
    NORMAL,
    FIXED,
}
