/// <summary>
/// What a player owns.
/// </summary>
public class CharacterData
{
    public Teams _MyTeams { get; private set; }

    public CharacterData()
    {
        _MyTeams = new Teams();
        _MyTeams._Owner = this;
    }
}
