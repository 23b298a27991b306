/*
 * Keeps the owner's heroes keyed by unique ID. _Count holds the server-reported total, which can
 * exceed the stored entries because heroes arrive in pages. RequestHeroInfo fetches the next page
 * for a sort type and passes the response to the owner's ReadOwnedHerosInfo. AddCharacter and
 * RemoveCharacter adjust _Count and log the change with the core recorder using the hero's config
 * ID. SyncCharacter stores an entry with neither step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game.Context;
using Game.Context.DataCommunication;
using Game.Context.Item;
using Game.Data;
using Game.Extension;
using Game.Extension.Utils;
using UnityEngine;
using Game.Extension.Utils.UI;

public class Heros : Dictionary<uint, HeroDataBase>
{
    public CharacterData _Owner;

    public uint _Count { get; private set; }

    /// <summary>
    /// Number of heroes actually held here, as opposed to the total in _Count.
    /// </summary>
    public int _StoredCount { get { return Count; } }

    /// <summary>
    /// One Over flag is shared by all sort types, so ending one sort's paging stops requests for
    /// every sort.
    /// </summary>
    bool requestHeroOver;
    /// <summary>
    /// Last loaded page for each sort type, starting at -1, so sortType must be 0 or 1.
    /// </summary>
    int[] requestedHeroPage = new int[]{ -1, -1, };

    public void ReadBaseInfo(Hashtable baseInfo)
    {
        _Count = baseInfo.Get<uint>("HeroNum", _Count);
    }

    public void RequestHeroInfo(byte sortType, Action<int> onSuccess)
    {
        if (!requestHeroOver)
        {
            // For sortType 1, the first call asks for page 0; after a response with data the entry
            // becomes 0 and the next call asks for page 1.
            var page = requestedHeroPage[sortType] + 1;

            TSingleton<DataCommunicationManager>._Get.SendGetHeroInfo(
                HashParameters.Build(
                    "page", page,
                    "sortType", sortType,
                    "onSuccess", new Action<Hashtable>(
                        message =>
                        {
                            var data = message.Get<Hashtable>("data");
                            if (data != null)
                            {
                                requestHeroOver = data.Get<bool>("Over");
                                var readCount = _Owner.ReadOwnedHerosInfo(data);

                                // Advanced only when the response has data, so a failed page is
                                // asked for again.
                                requestedHeroPage[sortType]++;
                                GeneralUtils.Invoke(ref onSuccess, readCount, true);
                            }
                            else
                                GeneralUtils.Invoke(ref onSuccess, 0, true);
                        }
                    )
                )
            );
        }
        else
            GeneralUtils.Invoke(ref onSuccess, 0, true);
    }

    /// <summary>
    /// The old hero is removed first, which lowers _Count and logs the removal. A new unique ID of
    /// 0 ends there. Otherwise a new hero with 0 experience goes through the owner's AddCharacter.
    /// </summary>
    public void ReplaceCharacter(uint characterUniqueId, uint newCharacterUniqueId, uint newCharacterId)
    {
        RemoveCharacter(characterUniqueId);
        if (newCharacterUniqueId == 0)
            return;

        var newHero = new HeroDataBase();
        newHero._Owner = _Owner;
        newHero._ID = newCharacterId;
        newHero._UniqueID = newCharacterUniqueId;
        newHero._Exp = 0u;
        _Owner.AddCharacter(newCharacterUniqueId, newHero, false);
    }

    /// <summary>
    /// Fails on a duplicate or zero unique ID. On success it raises _Count, fires the hero refresh
    /// event and records the add by config ID.
    /// </summary>
    public bool AddCharacter(uint characterUniqueId, HeroDataBase hero)
    {
        if (AddCharacter_Internal(characterUniqueId, hero))
        {
            _Count++;

            InterfaceManager.DispatchEvent("Refresh.HeroFragmentNew", null);

            TSingleton<CoreContext>._Get._Recorder.Record(
                HashParameters.Build(
                    "target", RECORD_TARGET.TARGET_ITEMS,
                    "subtarget", RECORD_SUBTARGET.SUBTARGET_HERO,
                    "op", RECORD_OPERATION.ADD,
                    "unique", hero._ID
                )
            );
            return true;
        }

        return false;
    }

    /// <summary>
    /// Stores only: _Count, the event and the recorder are left alone.
    /// </summary>
    public bool SyncCharacter(uint characterUniqueId, HeroDataBase hero)
    {
        return AddCharacter_Internal(characterUniqueId, hero);
    }

    public HeroDataBase GetCharacter(uint characterUniqueId)
    {
        HeroDataBase result = null;

        TryGetValue(characterUniqueId, out result);

        return result;
    }

    public bool IsMyCharacter(ActorDataBase actorData)
    {
        // False when nothing is stored under the actor's unique ID or a different entry is.
        return GetCharacter(actorData._UniqueID) == actorData;
    }

    public bool ContainsCharacter(uint characterUniqueId)
    {
        return ContainsKey(characterUniqueId);
    }
    
    /// <summary>
    /// Linear scan by config ID; stops at the first match.
    /// </summary>
    public bool ContainsCharacterWithConfigId(uint configId)
    {
        bool bRet = false;
        foreach (var hero in Values)
        {
            if (configId == hero._ID)
            {
                bRet = true;
                break;
            }
        }

        return bRet;
    }

    public void CopyCharacters(List<HeroDataBase> result)
    {
        result.Clear();

        foreach (var item in this)
            result.Add(item.Value);
    }

    public void RemoveCharacter(uint characterUniqueId)
    {
        if (!ContainsKey(characterUniqueId))
            return;

        _Count--;

        // Recorded before removal because it reads the stored entry's config ID.
        TSingleton<CoreContext>._Get._Recorder.Record(
            HashParameters.Build(
                "target", RECORD_TARGET.TARGET_ITEMS,
                "subtarget", RECORD_SUBTARGET.SUBTARGET_HERO,
                "op", RECORD_OPERATION.REMOVE,
                "unique", this[characterUniqueId]._ID
            )
        );

        this.Remove(characterUniqueId);
    }

    bool AddCharacter_Internal(uint characterUniqueId, HeroDataBase hero)
    {
        // The duplicate check runs before the zero check, so each rejection path is handled
        // separately.
        if (ContainsKey(characterUniqueId))
        {
            Debug.LogWarning("# A character with unique id : " + characterUniqueId + " already exist!");
            return false;
        }

        if (characterUniqueId == 0)
        {
            return false;
        }
        Debug.Log("#Add character uniqueID: " + characterUniqueId + ", ID: "+ hero._ID);
        Add(characterUniqueId, hero);
        return true;
    }
}
