/// <summary>
/// The screen choosing a PVP mode.
/// </summary>
public class PVPSelectionInterface : GameLayerInterface
{
}
