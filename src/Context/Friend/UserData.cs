namespace Game.Context.Friend
{
    /// <summary>
    /// What the signed-in player owns.
    /// </summary>
    public class UserData : CharacterData
    {
        public uint _ClientTime;
        public BountyHunters _BountyHunters = new BountyHunters();
    }
}
