using Game.Context.Friend;

/// <summary>
/// The lobby, the main menu screen; shown, it shows the skills of the first hero the battle team holds, none without one.
/// </summary>
public class LobbyInterface : GameLayerInterface
{
    public override void Show(bool show)
    {
        base.Show(show);
        UserData user = FriendManager._Get.userData;
        // While a sign-in reads the player, the battle team is not set yet.
        if (show && null != user._MyTeams._BattleTeam)
        {
            ImageGrouper grouper = _CachedTransform.Find("Skills").GetComponent<ImageGrouper>();
            uint leader = user._MyTeams._BattleTeam.Find(uniqueId => 0u != uniqueId);
            if (0u == leader)
            {
                grouper.SetEnabledCount(0);
            }
            else
            {
                SetSkillGrouper(grouper, grouper.GetComponentsInChildren<UISprite>(true), user._MyHeros.GetCharacter(leader)._ActorData);
            }
        }
    }
}
