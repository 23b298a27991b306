using System.Collections;
using Game.Context.Item;
using Game.Extension.Utils;

/// <summary>
/// What a player owns.
/// </summary>
public class CharacterData
{
    public Teams _MyTeams { get; private set; }
    public Heros _MyHeros { get; private set; }
    public Equipments _MyEquipments { get; private set; }
    public Fragments _MyFragments { get; private set; }

    public CharacterData()
    {
        _MyTeams = new Teams();
        _MyTeams._Owner = this;
        _MyHeros = new Heros();
        _MyHeros._Owner = this;
        _MyEquipments = new Equipments();
        _MyEquipments._Owner = this;
        _MyFragments = new Fragments();
        _MyFragments._Owner = this;
    }

    /// <summary>
    /// Reads a page of heroes, parallel lists under "HeroInfo"; returns how many were new.
    /// </summary>
    public int ReadOwnedHerosInfo(Hashtable data)
    {
        var info = data.Get<Hashtable>("HeroInfo");
        var uniqueIDs = info == null ? null : info.Get<ArrayList>("UniqueID");
        if (uniqueIDs == null)
            return 0;

        var readCount = 0;
        for (var i = 0; i < uniqueIDs.Count; ++i)
        {
            var hero = new HeroDataBase();
            hero._Owner = this;
            hero._UniqueID = uniqueIDs.Get<uint>(i);
            hero._ID = info.Get<ArrayList>("HeroID").Get<uint>(i);
            hero._Level = info.Get<ArrayList>("Level").Get<uint>(i);
            hero._Exp = info.Get<ArrayList>("Exp").Get<uint>(i);
            hero._StrengthenLevel = info.Get<ArrayList>("StrengthenLevel").Get<uint>(i);
            if (AddCharacter(hero._UniqueID, hero, true))
                readCount++;
        }
        return readCount;
    }

    /// <summary>
    /// Heroes read from a request are synced; others are added, counted and recorded.
    /// </summary>
    public bool AddCharacter(uint uniqueId, HeroDataBase hero, bool fromRequest)
    {
        return fromRequest ? _MyHeros.SyncCharacter(uniqueId, hero) : _MyHeros.AddCharacter(uniqueId, hero);
    }
}
