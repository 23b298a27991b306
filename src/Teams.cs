/*
 * Holds a character's teams as an ordered list and marks one of them as the battle team, chosen by
 * index or by reference. Membership checks delegate to each Team's Contains.
 */
using System.Collections.Generic;
using Game.Extension.Utils;

public class Teams : List<Team>
{
    public Team _BattleTeam{ get; private set;}
    public CharacterData _Owner{ get; set;}
    public bool InTeam(uint characterUniqueId)
    {
        // Returns true at the first team holding the id; an empty list yields false.
        for (int i = 0; i < Count; ++i)
        {
            if (this[i].Contains(characterUniqueId))
            {
                return true;
            }
        }
        return false;
    }

    public bool InBattleTeam(uint characterUniqueId)
    {
        // SetBattleTeam must have been called before this check.
        GeneralUtils.Assert(null != _BattleTeam);
        return _BattleTeam.Contains(characterUniqueId);
    }

    //创建一个队伍，并作为最后的队伍
    public Team CreateTeam()
    {
        Team team = new Team();
        team._Owner =  this;
        // Read before Add, so the new team's index equals its list position, e.g. 0 for the first
        // team.
        team._Index = Count;
        Add(team);
        return team;
    }

    public Team GetTeam(int teamIndex)
    {
        GeneralUtils.Assert(teamIndex >= 0 && teamIndex < Count);
        return this[teamIndex];
    }

    //移除队伍
    public void RemoveTeam(Team team)
    {
        // Removing a team that is not in the list does nothing.
        if(!Contains(team))
        {
            return;
        }

        Remove(team);
    }

    public void SetBattleTeam(int index)
    {
        GeneralUtils.Assert(index >= 0 && index < Count);
        Team battleTeam = this[index];
        SetBattleTeam(battleTeam);
    }

    public void SetBattleTeam(Team battleTeam)
    {
        _BattleTeam = battleTeam;
    }
}
