using System.Collections.Generic;
using Game.Extension.Utils;

/// <summary>
/// A team's member slots, each holding a hero's unique id; 0 is an empty slot.
/// </summary>
public class Team : List<uint>
{
    public Teams _Owner { get; set; }

    public int _Index { get; set; }

    public Team() : base(new uint[Constant._Max_TeamHerosCount])
    {
    }

    public uint GetTeamMember(int index)
    {
        return this[index];
    }
}
