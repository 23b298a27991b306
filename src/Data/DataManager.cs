using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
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
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        Dictionary<uint, ActorData> actors = LoadTable<ActorData>("Actor", row => row.id);
        Dictionary<uint, EquipData> equips = LoadTable<EquipData>("Equip", row => row.id);
        Dictionary<uint, EquipSuiteData> equipSuites = LoadTable<EquipSuiteData>("EquipSuite", row => row.id);
        Dictionary<uint, EquipStatusData> equipStatuses = LoadTable<EquipStatusData>("EquipStatus", row => row.id);
        Dictionary<uint, SkillData> skills = LoadTable<SkillData>("Skill", row => row.id);
        Dictionary<uint, RoleExpData> roleExps = LoadTable<RoleExpData>("RoleExp", row => row.id);
        Dictionary<uint, FragmentData> fragments = LoadTable<FragmentData>("Fragment", row => FragmentDataBase.CompactUniqueID(row.type, row.id));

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
            return Find(roleExps, (uint)expId).maxExp[level - 1];
        }

        public FragmentData GetFragmentData(uint uniqueID)
        {
            return Find(fragments, uniqueID);
        }

        static T Find<T>(Dictionary<uint, T> table, uint id)
        {
            T row;
            table.TryGetValue(id, out row);
            return row;
        }

        static Dictionary<uint, T> LoadTable<T>(string name, Func<T, uint> key)
        {
            var text = Resources.Load<TextAsset>("Data/" + name).text;
            return JsonSerializer.Deserialize<List<T>>(text, options).ToDictionary(key);
        }
    }
}
