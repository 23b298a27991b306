/// <summary>
/// NORMAL grids stack items of any height; FIXED grids place equal cells and recycle them as the view scrolls.
/// </summary>
public enum GRID_TYPE
{
    NORMAL,
    FIXED,
}
