/// <summary>
/// The settings screen.
/// </summary>
public class SystemConfigInterface : GameLayerInterface
{
}
