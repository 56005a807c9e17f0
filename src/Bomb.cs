/// <summary>
/// Nitori's deep water bomb: an ally with 1 life that follows her moves.
/// </summary>
public class Bomb : Ally
{
    private Nitori nitori;
    public bool _moved;

    public Bomb(Space space, string direction, Nitori nitori) : base(space)
    {
        spriteName = "bomb";
        maxHealth = 1;
        health = 1;
        momentum = direction;
        this.nitori = nitori;
    }

    public string GetMomentum()
    {
        return momentum;
    }

    // Under Nitori's optical camouflage every attack is grazed.
    public override void HitBy(Enemy enemy)
    {
        if (nitori.EStatus != 0)
        {
            Graze(enemy);
        }
        else
        {
            base.HitBy(enemy);
        }
    }

    // Nitori's passive: the graze explodes the attacker.
    public override void Graze(Enemy enemy)
    {
        base.Graze(enemy);
        foreach (Space space in enemy.GetSpace().GetNeighbors())
        {
            space.Destroy();
        }
    }

    /// <summary>
    /// Same rule as Nitori's: a bomb ahead has to move on first; a wall, an enemy or any other unit
    /// blocks.
    /// </summary>
    public bool CanMove(string direction)
    {
        Space target = space.Next(direction);
        if (target == null)
        {
            return false;
        }
        if (target.GetUnit() == null)
        {
            return true;
        }
        else if (target.GetUnit() is Bomb)
        {
            return ((Bomb)target.GetUnit()).CanMove(direction);
        }
        return false;
    }

    public bool OrderedMove(string direction)
    {
        Space target = space.Next(direction);
        if (target == null)
        {
            return false;
        }
        if (target.GetUnit() is Bomb)
        {
            ((Bomb)target.GetUnit()).OrderedMove(direction);
        }
        if (target.GetUnit() == null)
        {
            Move(target);
            _moved = true;
            momentum = direction;
            return true;
        }
        return false;
    }
}
