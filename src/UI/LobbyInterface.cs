/// <summary>
/// The lobby, the main menu screen.
/// </summary>
public class LobbyInterface : GameLayerInterface
{
}
