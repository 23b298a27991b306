/*
 * Tracks the owner's fragments in a dictionary keyed by an ID built with
 * FragmentDataBase.CompactUniqueID, plus equipment and hero lists for access by index.
 * ReadFragments decodes each 16-bit ID from a message into a type bit and a 15-bit ID. It adds or
 * updates the fragment when its count is positive and removes it when the count is zero.
 * RequestFragments fetches the full set once. New fragments not coming from that request, and
 * every removal, are logged with the core recorder.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game.Context;
using Game.Context.Friend;
using Game.Context.Item;
using Game.Context.DataCommunication;
using Game.Extension;
using Game.Extension.Utils;
using System;

public class Fragments : Base
{
    public int _EquipFragmentsCount { get { return equipFragments.Count; } }
    public int _HeroFragmentsCount { get { return heroFragments.Count; } }

    public CharacterData _Owner;

    /// <summary>
    /// Set only when a response's data holds fragment info; otherwise the next RequestFragments
    /// call sends again.
    /// </summary>
    bool isRequested;

    /// <summary>
    /// Holds every fragment; equipFragments and heroFragments hold the same instances split by type
    /// and are changed alongside it.
    /// </summary>
    Dictionary<uint, FragmentDataBase> fragments = new Dictionary<uint, FragmentDataBase>();

    List<FragmentDataBase> equipFragments = new List<FragmentDataBase>();
    List<FragmentDataBase> heroFragments = new List<FragmentDataBase>();

    public bool CanExchange(FRAGMENT_TYPE fragmentType, uint ID)
    {
        var fragment = GetFragment(fragmentType, ID);
        if (fragment == null)
            return false;

        return fragment._CanExchange;
    }

    public void RequestFragments(Action onSuccess)
    {
        // The callback runs right away when the fragments are already loaded. Otherwise it runs
        // only when the response carries data.
        if (!isRequested)
        {
            TSingleton<DataCommunicationManager>._Get.SendGetInfo(
             HashParameters.Build(
                "infoType", 16,
                "onSuccess", new Action<Hashtable>(
                    message =>
                    {
                        var data = message.Get<Hashtable>("data");
                        if (data != null)
                        {
                            // Stays unset when the data lacks ItemPiece, yet the callback still
                            // runs.
                            if (ReadFragments(data, true))
                                isRequested = true;

                            GeneralUtils.Invoke(ref onSuccess, true);
                        }
                    }
                )
            ));
        }
        else
            GeneralUtils.Invoke(ref onSuccess, true);
    }

    public FragmentDataBase GetFragment(FRAGMENT_TYPE fragmentType, uint ID)
    {
        var uniqueID = FragmentDataBase.CompactUniqueID(fragmentType, ID);
        FragmentDataBase result = null;
        fragments.TryGetValue(uniqueID, out result);
        return result;
    }

    /// <summary>
    /// Indexes the type's list in insertion order. An index out of range throws
    /// ArgumentOutOfRangeException, and other types give null.
    /// </summary>
    public FragmentDataBase GetFragmentByIndex(FRAGMENT_TYPE fragmentType, int index)
    {
        switch (fragmentType)
        {
            case FRAGMENT_TYPE.EQUIPMENT:
                return equipFragments[index];

            case FRAGMENT_TYPE.HERO:
                return heroFragments[index];

            default:
                return null;
        }
    }

    public void AddFragment(FRAGMENT_TYPE fragmentType, uint ID, uint count, bool fromRequest)
    {
        // Packs type, ID and count into one value and passes it to the private overload.
        AddFragment(FragmentDataBase.CompactFragment(fragmentType, ID, count), fromRequest);
    }

    /// <summary>
    /// A missing fragment only logs. Otherwise the entry leaves the dictionary and its type list,
    /// and the removal is recorded.
    /// </summary>
    public void RemoveFragment(FRAGMENT_TYPE fragmentType, uint ID)
    {
        var fragment = GetFragment(fragmentType, ID);
        if (fragment == null)
        {
            Debug.Log("#No fragment type: " + fragmentType.ToString() + ", ID: " + ID.ToString() + " exist");
            return;
        }

        fragments.Remove(fragment._UniqueID);

        TSingleton<CoreContext>._Get._Recorder.Record(
            HashParameters.Build(
                "target", RECORD_TARGET.TARGET_ITEMS,
                "subtarget", RECORD_SUBTARGET.SUBTARGET_FRAGMENTS,
                "op", RECORD_OPERATION.REMOVE,
                "unique", fragment._UniqueID
            )
        );

        switch (fragmentType)
        {
            case FRAGMENT_TYPE.EQUIPMENT:
                equipFragments.Remove(fragment);
                break;

            case FRAGMENT_TYPE.HERO:
                heroFragments.Remove(fragment);
                break;
        }
    }

    public bool ReadFragments(Hashtable messageData, bool fromRequest = false)
    {
        var fragmentInfo = messageData.Get<Hashtable>("ItemPiece");
        if (fragmentInfo == null)
            return false;

        // ID and Num are parallel arrays read by the same index.
        var IDs = fragmentInfo.Get<ArrayList>("ID");
        var Nums = fragmentInfo.Get<ArrayList>("Num");

        if (IDs == null)
            return false;

        for (var i = 0; i < IDs.Count; ++i)
        {
            // We read only the compacted ID, it's smaller than the entire infomation.
            var ID = IDs.Get<ushort>(i);
            var count = Nums.Get<ushort>(i);

            // The top bit picks the type and the low 15 bits are the ID: 0x8005 gives type 1 and
            // ID 5, and 0x0005 gives type 0 and ID 5.
            var type = (FRAGMENT_TYPE)(((ID & 0x8000) >> 15));
            var uniqueID = ID & 0x7FFFu;

            // A zero count deletes the fragment instead of storing an empty one.
            if (count > 0)
                AddFragment(type, uniqueID, count, fromRequest);
            else
                RemoveFragment(type, uniqueID);
        }

        return true;
    }

    /// <summary>
    /// A new fragment stores the packed value as _ID and joins the dictionary and its type list. It
    /// is recorded only when it does not come from the full request. For a known fragment, only the
    /// count from the packed value is written.
    /// </summary>
    void AddFragment(uint fragment, bool fromRequest)
    {
        FragmentDataBase instance = null;

        var uniqueID = FragmentDataBase.ExtractUniqueID(fragment);
        if (!fragments.ContainsKey(uniqueID))
        {
            instance = new FragmentDataBase();
            instance._ID = fragment;

            // Cache the identifer of this fragment.
            fragments.Add(uniqueID, instance);
            var type = FragmentDataBase.ExtractType(fragment);

            if (!fromRequest)
            {
                TSingleton<CoreContext>._Get._Recorder.Record(
                    HashParameters.Build(
                        "target", RECORD_TARGET.TARGET_ITEMS,
                        "subtarget", RECORD_SUBTARGET.SUBTARGET_FRAGMENTS,
                        "op", RECORD_OPERATION.ADD,
                        "unique", instance._UniqueID
                    )
                );
            }

            // A type other than equipment or hero is kept only in the dictionary.
            switch (type)
            {
                case FRAGMENT_TYPE.EQUIPMENT:
                    equipFragments.Add(instance);
                    break;

                case FRAGMENT_TYPE.HERO:
                    heroFragments.Add(instance);
                    break;
            }
        }
        else
        {
            instance = fragments[uniqueID];
            var count = FragmentDataBase.ExtractCount(fragment);
            instance._Count = count;
        }
    }
}
