using Game.Context.Friend;

/// <summary>
/// The lobby, the main menu screen; shown, it shows the skills of the battle team's first hero.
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
            SetSkillGrouper(grouper, grouper.GetComponentsInChildren<UISprite>(true), user._MyHeros.GetCharacter(user._MyTeams._BattleTeam[0])._ActorData);
        }
    }
}
