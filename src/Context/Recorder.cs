using System.Collections.Generic;

namespace Game.Context
{
    public enum RECORD_TARGET
    {
        TARGET_ITEMS,
    }

    public enum RECORD_SUBTARGET
    {
        SUBTARGET_HERO,
        SUBTARGET_EQUIPMENTS,
        SUBTARGET_FRAGMENTS,
    }

    public enum RECORD_OPERATION
    {
        ADD,
        REMOVE,
    }

    /// <summary>
    /// Keeps what changed in the player's belongings, in order: target, subtarget, op and unique.
    /// </summary>
    public class Recorder
    {
        public List<HashParameters> _Records = new List<HashParameters>();

        public void Record(HashParameters parameters)
        {
            _Records.Add(parameters);
        }
    }
}
