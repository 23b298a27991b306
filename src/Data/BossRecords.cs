using System.Collections.Generic;

namespace Game.Data
{
    public enum BOSS_TYPE
    {
        SHIP,
    }

    /// <summary>
    /// A level id and the type name of the controller that runs it.
    /// </summary>
    public class LevelData
    {
        public uint id;
        public string controller;
    }

    public class BossLevelData
    {
        public BOSS_TYPE category;
        public string levelBundle;
        public int levelNameIndex;
        public string bgm;
        public uint bossId;
        public string startPoint;
        public string bossMoveStart;
        public string bossMoveEnd;
        public int cameraId;
        /// <summary>The boss's skills, used in turn one interval apart: its wide attack, its helper wave and its hazard.</summary>
        public string wideAttackId, calloutId, gimmickId;
        public float skillInterval;
    }

    /// <summary>
    /// A rectangle of the boss's ground, as offsets from the camera's area root.
    /// </summary>
    public class BossArea
    {
        public BOSS_TYPE type;
        public int id;
        public float xMin, zMin, xMax, zMax;
    }

    public class DataSet_BossArea : List<BossArea>
    {
        public DataSet_BossArea(IEnumerable<BossArea> rows) : base(rows)
        {
        }
    }

    /// <summary>
    /// A spawn point in an area, as an offset from the camera's area root.
    /// </summary>
    public class BossAreaPoint
    {
        public BOSS_TYPE type;
        public int area;
        public float x, z;
    }

    public class DataSet_BossAreaPoint : List<BossAreaPoint>
    {
        public DataSet_BossAreaPoint(IEnumerable<BossAreaPoint> rows) : base(rows)
        {
        }

        public BossAreaPoint[] GetData(int areaIndex)
        {
            return FindAll(p => p.area == areaIndex).ToArray();
        }
    }

    public class CameraData
    {
        public uint id;
        public string AreaName;
        public float x_min, x_max, z_min, z_max;
        public float followFOV, angel, distance;
        public UnityEngine.Vector3 lookdir;
    }

    public class BossCalloutDataList
    {
        public uint id;
        public List<uint> calloutIdList;
    }

    public class BossCalloutAcList
    {
        public uint id;
        public int count;
        public List<uint> acIdList;
    }

    /// <summary>
    /// A hazard: how long it lasts, and the damage it does within its radius.
    /// </summary>
    public class GimmickData
    {
        public uint id;
        public float lifeTime;
        public int damage;
        public float radius;
    }

    public class BossAreaAttackData
    {
        public uint id;
        public int areaListId, areaEfxId, hitData;
        public float lifeTime, delayTime;
    }

    public class BossAreaGroup
    {
        public uint id;
        public int num;
        public int[] areaListId;
    }

    public class BossAreaList
    {
        public uint id;
        public int num;
        public int[] areaId;
        public float deltaTime;
    }

    public class FxData
    {
        public uint id;
        public string assetBundleName, assetName;
    }

    /// <summary>
    /// How hard a strike is, as a rate of the striker's attack.
    /// </summary>
    public class HitData
    {
        public uint id;
        public float rate;
    }

    public class ActorPreloadData
    {
        public uint id;
        public List<string> assets;
    }
}
