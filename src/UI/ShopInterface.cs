/// <summary>
/// The shop screen.
/// </summary>
public class ShopInterface : GameLayerInterface
{
}
