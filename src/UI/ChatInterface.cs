/// <summary>
/// The chat screen.
/// </summary>
public class ChatInterface : GameLayerInterface
{
}
