/*
 * Loads every data table from JSON text assets under Resources/Data when a DataManager is built,
 * and serves rows by id. Each field initializer deserializes one file into a list of rows; most
 * lists are then indexed into a dictionary by a key, while boss areas, spawn points and shop items
 * stay as lists that are filtered on each query. Lookups go through Find, which gives the default
 * value instead of throwing for an unknown id, so callers must allow for a missing row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using Game.Context.Item;
using Game.Extension.Utils;
using UnityEngine;

namespace Game.Data
{
    /// <summary>
    /// The game's data tables, each read from a JSON list of rows in Resources/Data.
    /// </summary>
    public class DataManager : TSingleton<DataManager>
    {
        /// <summary>
        /// IncludeFields lets the serializer fill the row classes' public fields, which
        /// System.Text.Json skips by default; the enum converter accepts enum columns written as
        /// names such as "SHIP".
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };

        /// <summary>
        /// These initializers run in declaration order when a DataManager is constructed, so a
        /// failure in any one table stops the construction.
        /// </summary>
        Dictionary<uint, ActorData> actors = LoadTable<ActorData>("Actor", row => row.id);
        Dictionary<uint, EquipData> equips = LoadTable<EquipData>("Equip", row => row.id);
        Dictionary<uint, EquipSuiteData> equipSuites = LoadTable<EquipSuiteData>("EquipSuite", row => row.id);
        Dictionary<uint, EquipStatusData> equipStatuses = LoadTable<EquipStatusData>("EquipStatus", row => row.id);
        Dictionary<uint, SkillData> skills = LoadTable<SkillData>("Skill", row => row.id);
        Dictionary<uint, RoleExpData> roleExps = LoadTable<RoleExpData>("RoleExp", row => row.id);
        /// <summary>
        /// Fragment rows are keyed by their compact unique id, e.g. type HERO (1) and id 5 give (1
        /// &lt;&lt; 15) | 5 = 32773, the same value that FragmentDataBase._UniqueID extracts from a
        /// held fragment.
        /// </summary>
        Dictionary<uint, FragmentData> fragments = LoadTable<FragmentData>("Fragment", row => FragmentDataBase.CompactUniqueID(row.type, row.id));

        Dictionary<uint, LevelData> levels = LoadTable<LevelData>("Level", row => row.id);
        /// <summary>
        /// Keyed by boss category, so the table may hold only one row for each BOSS_TYPE.
        /// </summary>
        Dictionary<uint, BossLevelData> bossLevels = LoadTable<BossLevelData>("BossLevel", row => (uint)row.category);
        List<BossArea> bossAreas = LoadRows<BossArea>("BossArea");
        List<BossAreaPoint> bossAreaPoints = LoadRows<BossAreaPoint>("BossAreaPoint");
        Dictionary<uint, CameraData> cameras = LoadTable<CameraData>("Camera", row => row.id);
        Dictionary<uint, BossCalloutDataList> bossCallouts = LoadTable<BossCalloutDataList>("BossCallout", row => row.id);
        Dictionary<uint, BossCalloutAcList> bossCalloutActors = LoadTable<BossCalloutAcList>("BossCalloutAc", row => row.id);
        Dictionary<uint, GimmickData> gimmicks = LoadTable<GimmickData>("Gimmick", row => row.id);
        Dictionary<uint, BossAreaAttackData> bossAreaAttacks = LoadTable<BossAreaAttackData>("BossAreaAttack", row => row.id);
        Dictionary<uint, BossAreaGroup> bossAreaGroups = LoadTable<BossAreaGroup>("BossAreaGroup", row => row.id);
        Dictionary<uint, BossAreaList> bossAreaLists = LoadTable<BossAreaList>("BossAreaList", row => row.id);
        Dictionary<uint, FxData> fxs = LoadTable<FxData>("Fx", row => row.id);
        Dictionary<uint, HitData> hits = LoadTable<HitData>("Hit", row => row.id);
        Dictionary<uint, ActorPreloadData> actorPreloads = LoadTable<ActorPreloadData>("ActorPreload", row => row.id);
        Dictionary<uint, DungeonData> dungeons = LoadTable<DungeonData>("Dungeon", row => row.id);
        Dictionary<uint, ChestData> chests = LoadTable<ChestData>("Chest", row => (uint)row.id);
        List<ShopItemData> shopItems = LoadRows<ShopItemData>("Shop");
        public ActorData GetActorData(uint id)
        {
            return Find(actors, id);
        }

        public EquipData GetEquipData(uint id)
        {
            return Find(equips, id);
        }

        public EquipSuiteData GetEquipSuiteData(uint id)
        {
            return Find(equipSuites, id);
        }

        public EquipStatusData GetEquipStatusData(uint id)
        {
            return Find(equipStatuses, id);
        }

        public SkillData GetSkillData(uint id)
        {
            return Find(skills, id);
        }

        /// <summary>
        /// The total experience that ends the level in the experience table expId.
        /// </summary>
        public int GetMaxExpByLevel(int expId, int level)
        {
            // Levels count from 1: level 1 reads maxExp[0]. An unknown expId gives a null row and
            // fails here, and so does a level of 0 or one past the table's end.
            return Find(roleExps, (uint)expId).maxExp[level - 1];
        }

        public FragmentData GetFragmentData(uint uniqueID)
        {
            return Find(fragments, uniqueID);
        }

        public LevelData GetLevelData(uint id)
        {
            return Find(levels, id);
        }

        public ICollection<LevelData> GetLevelDatas()
        {
            // Hands out the dictionary's live value collection, whose order is not guaranteed to
            // follow the file.
            return levels.Values;
        }

        public BossLevelData GetBossLevelDataFromCategory(BOSS_TYPE type)
        {
            return Find(bossLevels, (uint)type);
        }

        public DataSet_BossArea GetBossArea(BOSS_TYPE type)
        {
            // A new list is built on every call, so changes to the list do not reach the table,
            // though the rows inside it are shared.
            return new DataSet_BossArea(bossAreas.FindAll(row => row.type == type));
        }

        public DataSet_BossAreaPoint GetBossAreaPoint(BOSS_TYPE type)
        {
            return new DataSet_BossAreaPoint(bossAreaPoints.FindAll(row => row.type == type));
        }

        /// <summary>
        /// The int id is cast to the uint key without a check, e.g. -1 becomes 4294967295 and finds
        /// no row; the other int getters below work the same way.
        /// </summary>
        public CameraData GetCameraData(int id)
        {
            return Find(cameras, (uint)id);
        }

        public BossCalloutDataList GetBossCalloutList(string id)
        {
            return Find(bossCallouts, (uint)id.ToInt());
        }

        public BossCalloutAcList GetBossCalloutActorList(uint id)
        {
            return Find(bossCalloutActors, id);
        }

        public GimmickData GetGimmickData(int id)
        {
            return Find(gimmicks, (uint)id);
        }

        public BossAreaAttackData GetBossAreaAttackData(int id)
        {
            return Find(bossAreaAttacks, (uint)id);
        }

        public BossAreaGroup GetBossAreaGroup(int id)
        {
            return Find(bossAreaGroups, (uint)id);
        }

        public BossAreaList GetBossAreaList(int id)
        {
            return Find(bossAreaLists, (uint)id);
        }

        public FxData GetFxData(int id)
        {
            return Find(fxs, (uint)id);
        }

        public HitData GetHitData(int id)
        {
            return Find(hits, (uint)id);
        }

        public DungeonData GetDungeonData(uint id)
        {
            return Find(dungeons, id);
        }

        public ChestData GetChestData(int id)
        {
            return Find(chests, (uint)id);
        }

        /// <summary>
        /// The shop's items of the category, in the table's order.
        /// </summary>
        public List<ShopItemData> GetShopItems(SHOP_ITEM_CATEGORY category)
        {
            // FindAll keeps the table's order and returns a new list on each call.
            return shopItems.FindAll(row => row.category == category);
        }

        /// <summary>
        /// The assets to load before the actor is made; none when the table has no row for it.
        /// </summary>
        public List<string> GetActorPreloadList(uint id)
        {
            ActorPreloadData row = Find(actorPreloads, id);
            // A miss makes a fresh empty list each time, while a hit returns the row's own list,
            // so changes made to that list stay in the table.
            return null == row ? new List<string>() : row.assets;
        }

        static T Find<T>(Dictionary<uint, T> table, uint id)
        {
            T row;
            // On a miss TryGetValue leaves row at its default, so an unknown id gives null for a
            // class row instead of an exception.
            table.TryGetValue(id, out row);
            return row;
        }

        static Dictionary<uint, T> LoadTable<T>(string name, Func<T, uint> key)
        {
            // ToDictionary throws when two rows share a key, so each keyed table needs unique
            // keys.
            return LoadRows<T>(name).ToDictionary(key);
        }

        static List<T> LoadRows<T>(string name)
        {
            // A missing asset makes Resources.Load return null and .text fails on it; JSON that
            // does not fit the row type throws from Deserialize.
            return JsonSerializer.Deserialize<List<T>>(Resources.Load<TextAsset>("Data/" + name).text, options);
        }
    }
}
