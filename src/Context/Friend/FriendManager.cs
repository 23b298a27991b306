using Game.Context.Item;
using Game.Extension.Utils;

namespace Game.Context.Friend
{
    public class FriendManager : GlobalMonoSingleton<FriendManager>
    {
        public UserData userData = new UserData();

        public HeroDataBase GetMyCharacterData(uint uniqueId)
        {
            return userData._MyHeros.GetCharacter(uniqueId);
        }

        /// <summary>
        /// The hero in the battle team's slot (1-based), or null for an empty slot or no battle team.
        /// </summary>
        public HeroDataBase GetMyCharacterDataBySlotIndex(int slotIndex)
        {
            var team = userData._MyTeams._BattleTeam;
            return team == null ? null : GetMyCharacterData(team.GetTeamMember(slotIndex - 1));
        }
    }
}
