using Game.Context.Item;
using Game.Data;
using UnityEngine;

/// <summary>
/// The numbers of the fight: an actor's properties from its table row, grown by the round.
/// </summary>
public static class Formula
{
    /// <summary>
    /// Each round after the first adds half the properties again.
    /// </summary>
    public const float _EndlessRoundGrowth = 0.5f;

    public static void InitActorProperty(ref PropertyComponent component, ActorDataBase data)
    {
        ActorData actorData = data._ActorData;
        component._HP = actorData.hp;
        component._Attack = actorData.attack;
    }

    /// <summary>
    /// A bounty monster takes the source hero's properties, grown by the mission's quality as by that many
    /// rounds: quality 2 doubles them.
    /// </summary>
    public static void InitBountyMonsterProperty(ref PropertyComponent component, ActorDataBase source, int quality)
    {
        InitActorProperty(ref component, source);
        ApplyEndlessProperty(ref component, quality + 1);
    }

    public static void ApplyEndlessProperty(ref PropertyComponent component, int round)
    {
        component._HP = ApplyEndless(component._HP, round);
        component._Attack = ApplyEndless(component._Attack, round);
    }

    /// <summary>
    /// The value grown by the round: round 3 doubles it.
    /// </summary>
    public static int ApplyEndless(int value, int round)
    {
        return Mathf.FloorToInt(value * (1f + _EndlessRoundGrowth * (round - 1)));
    }
}
