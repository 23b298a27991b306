/// <summary>
/// The level's boss. Its AI is a stand-in: it keeps its target, and its skills (BossController's
/// Callout, WideAttack and CreateGimmick) are called by whoever drives it.
/// </summary>
public class Boss : Actor
{
    public Actor _Target { get; private set; }

    public void SetTarget(Actor target)
    {
        _Target = target;
    }

    public override bool IsWorldBoss()
    {
        return true;
    }
}
