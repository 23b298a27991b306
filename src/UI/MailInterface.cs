/// <summary>
/// The mail screen.
/// </summary>
public class MailInterface : GameLayerInterface
{
}
