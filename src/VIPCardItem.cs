/// <summary>
/// Holds two public unsigned fields, _ExpireTime and _RewardTime, with no behaviour.
/// </summary>
public class VIPCardItem : Game.Extension.Base
{
	public uint _ExpireTime;

	public uint _RewardTime;
}
