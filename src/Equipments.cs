/*
 * Keeps the owner's equipment keyed by unique ID, a bag count, and the list of unique IDs
 * currently placed in hero slots. Server data comes in through RequestEquipmentInfo, which pages
 * by the last requested unique ID, and through ReadEquipmentsFromOthers and ReadOneEquipmentInfo.
 * The batch readers share ReadEquipmentInfo, which builds each entry, stores it and attaches it to
 * its hero's slot. Equipping and discarding change the hero's slot array, the worn list and the
 * dictionary together. Each step of the bag count goes through AddEquipmentCount, which also logs
 * the add or remove with the core recorder.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game.Context;
using Game.Context.Friend;
using Game.Context.DataCommunication;
using Game.Context.Item;
using Game.Context.Purchase;
using Game.Data;
using Game.Extension;
using Game.Extension.Utils;
using Game.Extension.Utils.UI;
using System;
using Game.Extension.Utils.Math;

public class Equipments : Dictionary<uint, EquipmentDataBase>
{
    /// <summary>
    /// Copied onto every equipment entry built by this class.
    /// </summary>
    public CharacterData _Owner;

    /// <summary>
    /// Counts equipment in the bag, not the dictionary size: stored items worn by a hero are either
    /// never counted by ReadEquipmentsFromOthers or taken out of the count by PerformEquip.
    /// </summary>
    public uint _Count { get; private set; }

    /// <summary>
    /// Unique IDs of items sitting in a hero slot; EquipInventory adds to it and DiscardInventory
    /// removes from it.
    /// </summary>
    private List<uint> equippedEquipments = new List<uint>();

    /// <summary>
    /// Set from the server's Over flag; once true, RequestEquipmentInfo stops sending and reports
    /// 0.
    /// </summary>
    private bool requestEquipmentOver;
    /// <summary>
    /// Items received through RequestEquipmentInfo, in arrival order; the unique ID of the last one
    /// is the cursor for the next page.
    /// </summary>
    private List<EquipmentDataBase> requestedEquipments = new List<EquipmentDataBase>();

    public void ReadBaseInfo(Hashtable baseInfo)
    {
        _Count = baseInfo.Get<uint>("EquipMentInBagNum", _Count);
    }

    public void RequestEquipmentInfo(Action<int> onSuccess)
    {
        // The cursor is 0 on the first call; after a page whose last item has unique ID 120, the
        // next request sends 120. Once the server has sent Over, the callback gets 0 with no
        // request.
        if (!requestEquipmentOver)
            TSingleton<DataCommunicationManager>._Get.SendGetEquipmentInfo(
                HashParameters.Build(
                   "lastItemUID", requestedEquipments.Count > 0 ? requestedEquipments[requestedEquipments.Count - 1]._UniqueID : 0u,
                   "onSuccess", new Action<Hashtable>(
                        message =>
                        {
                            var data = message.Get<Hashtable>("data");
                            if (data != null)
                            {
                                // Over is stored before the items are read, so a final page still
                                // adds its items and the next call sends nothing.
                                requestEquipmentOver = data.Get<bool>("Over");
                                var readCount = ReadEquipmentsFromRequest(data);
                                GeneralUtils.Invoke(ref onSuccess, readCount, true);
                            }
                            else
                                GeneralUtils.Invoke(ref onSuccess, 0, true);
                        }
                    )
                )
            );
        else
            GeneralUtils.Invoke(ref onSuccess, 0, true);
    }

    /// <summary>
    /// Returns null when the unique ID or the equipment ID is 0. For a known unique ID it returns
    /// the stored entry unchanged and does not count it again. Otherwise it builds, stores and
    /// counts one new bag item. The unique ID is read as a ushort here, while the batch reader
    /// takes a uint.
    /// </summary>
    public EquipmentDataBase ReadOneEquipmentInfo(Hashtable equipmentInfo)
    {
        uint uniqueID = equipmentInfo.Get<ushort>("UniqueID");
        if (uniqueID == 0)
            return null;

        // Condition check.
        var equipmentId = equipmentInfo.Get<ushort>("EquipMentID");
        if (equipmentId == 0)
            return null;

        if (ContainsKey(uniqueID))
            return this[uniqueID];

        var equipment = new EquipmentDataBase();
        equipment._Owner = _Owner;
        equipment._UniqueID = uniqueID;
        equipment._ID = equipmentInfo.Get<ushort>("EquipMentID");
        equipment._FirstType = equipmentInfo.Get<byte>("FristType");
        equipment._Properties[0] = equipmentInfo.Get<ushort>("Property_1");
        equipment._Properties[1] = equipmentInfo.Get<ushort>("Property_2");

        AddEquipment(equipment._UniqueID, equipment);
        // No hero ID is read on this path, so the new item always counts as a bag item.
        AddEquipmentCount(equipment._UniqueID, true);

        return equipment;
    }

    /// <summary>
    /// Counts only items with hero unique ID 0 into the bag count. Items worn by a hero are still
    /// stored and attached to their slot. Returns the number of new entries.
    /// </summary>
    public int ReadEquipmentsFromOthers(Hashtable characterInfo)
    {
        var onAddOneEquipment = new Action<EquipmentDataBase>(
               equipment =>
               {
                   if (equipment._HeroUniqueID <= 0u)
                       AddEquipmentCount(equipment._UniqueID, true);
               }
        );

        var result = ReadEquipmentInfo(characterInfo, onAddOneEquipment);

        GeneralUtils.Destroy(ref onAddOneEquipment);
        return result;
    }

    /// <summary>
    /// inBag decides whether the bag count drops. The entry also leaves requestedEquipments, so the
    /// next page cursor falls back to the last remaining requested item.
    /// </summary>
    public void RemoveEquipment(uint equipmentUniqueId, bool inBag)
    {
        if (!ContainsKey(equipmentUniqueId))
            return;

        if (inBag)
            AddEquipmentCount(equipmentUniqueId, false);

        // Runs before the dictionary removal because this[] needs the entry to still be present.
        requestedEquipments.Remove(this[equipmentUniqueId]);
        this.Remove(equipmentUniqueId);
    }

    /// <summary>
    /// Hero ID 0 is ignored. EquipInventory fails only when the hero is not found; on success the
    /// item leaves the bag count because it now sits on a hero.
    /// </summary>
    public void PerformEquip(uint heroUniqueID, EquipmentDataBase equipment)
    {
        if (heroUniqueID <= 0)
            return;

        if (EquipInventory(heroUniqueID, equipment))
            AddEquipmentCount(equipment._UniqueID, false);
    }

    /// <summary>
    /// Clears the caller's list and fills it with every stored entry, in dictionary enumeration
    /// order.
    /// </summary>
    public void CopyEquipments(List<EquipmentDataBase> result)
    {
        result.Clear();

        foreach (var item in this)
            result.Add(item.Value);
    }

    /// <summary>
    /// True only when the suite has at least one part and the hero wears each part in its slot, as
    /// judged by IsInventoryEquipped. A null or empty part list gives false.
    /// </summary>
    public bool IsSuiteFired(HeroDataBase hero, ref EquipSuiteData suite)
    {
        if (suite.suitePartList == null ||
            suite.suitePartList.Count <= 0)
            return false;

        if (hero == null)
            return false;

        for (var i = 0; i < suite.suitePartList.Count; i++)
        {
            var equipData = TSingleton<DataManager>._Get.GetEquipData(suite.suitePartList[i]);

            if (!IsInventoryEquipped(hero, ref equipData))
                return false;
        }

        return true;
    }

    public bool ContainsInventory(uint heroUniqueId, EQUIP_SLOT_TYPE equipPos)
    {
        var hero = GlobalMonoSingleton<FriendManager>._Get.GetMyCharacterData(heroUniqueId);
        if (hero == null)
        {
            Debug.Log("# Equip target is null!");
            return false;
        }

        // Slot values are one-based: slot value 3 reads index 2. Only the upper bound is checked.
        var equipIndex = (int)equipPos - 1;

        if (equipIndex >= hero._Equipments.Length)
        {
            Debug.LogError("# Equip pos is invalid!");
            return false;
        }

        return hero._Equipments[equipIndex] != 0;
    }

    /// <summary>
    /// Linear search of the worn list.
    /// </summary>
    public bool IsInventoryEquipped(uint equipUniqueID)
    {
        return equippedEquipments.Contains(equipUniqueID);
    }

    /// <summary>
    /// Looks up the item in the hero's slot for this equipment's slot type, then compares its
    /// config ID with equipment.id. An empty slot holds 0, and 0 is never stored as a key, so it
    /// yields false. An unset _Owner also yields false.
    /// </summary>
    public bool IsInventoryEquipped(HeroDataBase hero, ref EquipData equipment)
    {
        if (hero == null || _Owner == null)
            return false;

        var equipType = equipment.slotType;
        var equipIndex = (int)equipType - 1;

        if (equipIndex >= hero._Equipments.Length)
        {
            Debug.LogError("# Equip pos is invalid!");
            return false;
        }

        var currentEquipUniqueID = hero._Equipments[equipIndex];

        var equippedEquipment = GetEquipment(currentEquipUniqueID);

        if (equippedEquipment == null)
            return false;

        return equippedEquipment._ID == equipment.id;
    }

    public EquipmentDataBase GetEquipment(uint equipmentUniqueId)
    {
        EquipmentDataBase result = null;
        TryGetValue(equipmentUniqueId, out result);
        return result;
    }

    /// <summary>
    /// Finds the hero and takes the slot index from the item's config slot type. It discards the
    /// current occupant with inBag false, which drops it from the worn list and the dictionary
    /// without changing the bag count. Then it puts the new item in the slot.
    /// </summary>
    bool EquipInventory(uint heroUniqueId, EquipmentDataBase equipment)
    {
        var hero = GlobalMonoSingleton<FriendManager>._Get.GetMyCharacterData(heroUniqueId);
        if (hero == null)
        {
            Debug.Log("# Equip target is null!");
            return false;
        }

        var newEquip = TSingleton<DataManager>._Get.GetEquipData(equipment._ID);
        var equipType = newEquip.slotType;
        var equipIndex = (int)equipType - 1;

        var currentEquip = hero._Equipments[equipIndex];

        // An empty slot holds 0, and DiscardInventory returns at once for 0.
        DiscardInventory(currentEquip, false);

        equippedEquipments.Add(equipment._UniqueID);

        hero._Equipments[equipIndex] = equipment._UniqueID;
        return true;
    }

    /// <summary>
    /// The default inBag true also lowers the bag count. EquipInventory passes false for the item
    /// being displaced from a slot.
    /// </summary>
    public void DiscardInventory(uint equipmentUniqueID, bool inBag = true)
    {
        if (equipmentUniqueID <= 0)
            return;

        equippedEquipments.Remove(equipmentUniqueID);
        RemoveEquipment(equipmentUniqueID, inBag);
    }

    /// <summary>
    /// Used during batch reads: hero ID 0 means the item stays in the bag. Unlike PerformEquip, it
    /// never changes the bag count.
    /// </summary>
    void AttachEquipment(uint heroUniqueID, EquipmentDataBase equipment)
    {
        if (heroUniqueID <= 0)
            return;

        EquipInventory(heroUniqueID, equipment);
    }

    int ReadEquipmentsFromRequest(Hashtable characterInfo)
    {
        // Appends each new item before it is stored, so the last one becomes the next request's
        // cursor.
        var onAddOneEquipment = new Action<EquipmentDataBase>(equipment => requestedEquipments.Add(equipment));

        var result = ReadEquipmentInfo(characterInfo, onAddOneEquipment);

        GeneralUtils.Destroy(ref onAddOneEquipment);

        return result;
    }

    /// <summary>
    /// Reads parallel arrays by index i. Zero and already stored unique IDs are skipped and not
    /// counted. Only the UniqueID array is null-checked. Returns the number of new entries.
    /// </summary>
    int ReadEquipmentInfo(Hashtable characterInfo, Action<EquipmentDataBase> onAddOneEquipment)
    {
        var equipmentInfo = characterInfo.Get<Hashtable>("EquipMentInfo");
        if (equipmentInfo == null)
            return 0;

        var uniqueIDs = equipmentInfo.Get<ArrayList>("UniqueID");
        if (uniqueIDs == null)
            return 0;

        var heroUniqueIDs = equipmentInfo.Get<ArrayList>("BUID");
        var equipmentIDs = equipmentInfo.Get<ArrayList>("EquipMentID");
        var types = equipmentInfo.Get<ArrayList>("FristType");
        var property_1s = equipmentInfo.Get<ArrayList>("Property_1");
        var property_2s = equipmentInfo.Get<ArrayList>("Property_2");

        var newCount = 0;

        for (var i = 0; i < uniqueIDs.Count; ++i)
        {
            var uniqueID = uniqueIDs.Get<uint>(i);

            if (uniqueID == 0)
                continue;
            if (this.ContainsKey(uniqueID))
                continue;

            ++newCount;

            var equipment = new EquipmentDataBase();
            equipment._Owner = _Owner;
            equipment._UniqueID = uniqueID;
            equipment._HeroUniqueID = heroUniqueIDs.Get<uint>(i);
            equipment._ID = equipmentIDs.Get<uint>(i);
            equipment._FirstType = types.Get<byte>(i);
            equipment._Properties[0] = property_1s.Get<ushort>(i);
            equipment._Properties[1] = property_2s.Get<ushort>(i);

            // The callback sees the entry before it is stored and before it is attached to a hero.
            if (onAddOneEquipment != null)
                onAddOneEquipment(equipment);

            AddEquipment(equipment._UniqueID, equipment);

            // Attaching happens after storing, so the slot's previous occupant is discarded from
            // the dictionary while the new entry stays.
            AttachEquipment(equipment._HeroUniqueID, equipment);
        }

        return newCount;
    }

    /// <summary>
    /// A duplicate unique ID keeps the existing entry and only logs a warning.
    /// </summary>
    void AddEquipment(uint equipmentUniqueId, EquipmentDataBase equipment)
    {
        if (ContainsKey(equipmentUniqueId))
        {
            Debug.LogWarning("# An equipment with unique id : " + equipmentUniqueId + " already exist!");
            return;
        }

        Add(equipmentUniqueId, equipment);
    }

    void AddEquipmentCount(uint uniqueID, bool add)
    {
        if (add)
            _Count++;
        else
            _Count--;

        // Records the change under items and equipments, keyed by the equipment's unique ID.
        TSingleton<CoreContext>._Get._Recorder.Record(
            HashParameters.Build(
                "target", RECORD_TARGET.TARGET_ITEMS,
                "subtarget", RECORD_SUBTARGET.SUBTARGET_EQUIPMENTS,
                "op", add ? RECORD_OPERATION.ADD : RECORD_OPERATION.REMOVE,
                "unique", uniqueID
            )
        );
    }
}
