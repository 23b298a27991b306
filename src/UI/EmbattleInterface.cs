/// <summary>
/// The screen setting up teams.
/// </summary>
public class EmbattleInterface : GameLayerInterface
{
}
